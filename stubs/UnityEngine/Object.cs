// Stand-in for the Unity engine (UnityEngine), written for this game's scripts: objects, components and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Copies the whole hierarchy with copies of its components; references inside it point at the copies.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here: the cast throws for a component, while Unity
			// accepts a component by copying its whole object and returning the copied component.
			var copy = CloneTree(((GameObject)original).transform, null, map);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
			copy.WakeUp();
			return copy;
		}

		static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.gameObject.name) { tag = src.gameObject.tag, activeSelf = src.gameObject.activeSelf };
			map[src.gameObject] = go;
			map[src] = go.transform;
			go.transform.localPosition = src.localPosition;
			go.transform.localRotation = src.localRotation;
			go.transform.localScale = src.localScale;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (var c in src.gameObject.components.Where(c => !(c is Transform)))
			{
				// The copy is shallow, so a list or array field is shared with the original,
				// whereas Unity's copy gives the clone its own serialized collections.
				var n = (Component)c.MemberwiseClone();
				n.gameObject = go;
				n.awoken = n.started = false;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var child in src.children.ToArray()) CloneTree(child, go.transform, map);
			return go;
		}

		/// <summary>Takes effect at the end of the frame in which the delay runs out.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj) Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Engine.now + t));
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			destroyed = true;
			if (this is Component) { ((Component)this).gameObject.components.Remove((Component)this); return; }
			var go = (GameObject)this;
			foreach (var child in go.transform.children.ToArray()) child.gameObject.DestroyNow();
			foreach (var comp in go.components) comp.destroyed = true;
			go.transform.SetParent(null, false);
			Engine.objects.Remove(go);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) WakeUp();
		}

		internal void WakeUp()
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray()) Engine.Awake(c);
			foreach (var child in transform.children.ToArray()) child.gameObject.WakeUp();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c;
			Engine.constructing = true;
			try { c = new T(); } finally { Engine.constructing = false; }
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			if (activeInHierarchy) found.AddRange(components.OfType<T>());
			foreach (var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToArray()) received |= Engine.Send(c, methodName, value);
			// A missing receiver is only written with Debug.Log, where Unity reports it as an
			// error.
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Matches the whole name only; Unity also reads a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; here any
		/// string works as a tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag); }

		// The Unity 4 shortcuts.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine that can be yielded on or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StartCoroutine(string methodName) { Engine.StartCoroutine(this, (IEnumerator)Engine.FindMessage(GetType(), methodName).Invoke(this, null)); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
