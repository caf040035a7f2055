// Stand-in for the Unity engine (UnityEngine), written for this game's scripts: an orthographic camera, raycasts and rigidbodies.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The active, enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		/// <summary>
		/// This and ScreenPointToRay always project orthographically from orthographicSize; a Unity
		/// camera can also be perspective, which this stub has no mode for.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + local.x * pixelsPerUnit, Screen.height / 2f + local.y * pixelsPerUnit, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit, (position.y - Screen.height / 2f) / pixelsPerUnit, 0);
			return new Ray(transform.position + transform.rotation * local, transform.forward);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public Collider collider;
	}

	public abstract class Collider : Component
	{
		/// <summary>Distance along the ray to the surface; a ray that starts inside does not hit, as in Unity.</summary>
		internal abstract bool Hit(Vector3 origin, Vector3 direction, out float distance);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Hit(Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 s = transform.localScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = origin - transform.position;
			float b = Vector3.Dot(oc, direction), c = Vector3.Dot(oc, oc) - r * r;
			distance = -b - (float)Math.Sqrt(Math.Max(0, b * b - c));
			return c > 0 && b * b - c >= 0 && distance >= 0;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override bool Hit(Vector3 origin, Vector3 direction, out float distance)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - transform.position), d = inverse * direction, s = transform.localScale;
			float[] from = { o.x, o.y, o.z }, along = { d.x, d.y, d.z };
			float[] half = { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(along[i]) < 1e-9f)
				{
					if (Math.Abs(from[i]) > half[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (-half[i] - from[i]) / along[i], t2 = (half[i] - from[i]) / along[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near >= 0 && near <= far;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }

		/// <summary>The nearest active collider along the ray.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			direction = direction.normalized;
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (var c in Engine.Active<Collider>())
			{
				float d;
				if (c.Hit(origin, direction, out d) && d < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
			}
			return hitInfo.collider != null;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>Units a second; a non-kinematic body moves by it each fixed step.</summary>
		public Vector3 velocity;
		public bool isKinematic;
	}
}
