// Stand-in for the Unity engine (UnityEngine), written for this game's scripts: the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		internal void SetParent(Transform value, bool keepWorld)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if ((object)parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if ((object)value != null) value.children.Add(this);
			if (keepWorld) { position = p; rotation = r; }
		}

		public Vector3 position
		{
			// Parent scale is left out: Unity's world position also scales localPosition by the
			// parents' scale, while this only rotates and offsets it.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Searches direct children by exact name only; Unity's Find also takes a '/'-separated
		/// path.
		/// </summary>
		public Transform Find(string name) { return children.Find(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.magnitude > 1e-6f) rotation = Quaternion.LookRotation(direction);
		}
	}
}
