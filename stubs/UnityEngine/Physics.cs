// Stand-in for Unity (UnityEngine): physics types; Physics and Physics2D cast rays at the box and sphere colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics
	{
		// Every layer but Ignore Raycast, as Unity's default.
		internal const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			foreach (var h in RaycastAll(ray, maxDistance, layerMask))
				if (hit.collider == null || h.distance < hit.distance)
					hit = h;
			return hit.collider != null;
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }

		// Each enabled collider of an active object that the ray enters within maxDistance; a ray starting inside one misses it.
		static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			float distance;
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Hit(ray, out distance) && distance >= 0f && distance <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance });
			return hits.ToArray();
		}

		// Where a ray enters a box of the given centre and size (its first axes only) in t's frame: negative when it starts inside.
		internal static bool Box(Transform t, Vector3 center, Vector3 size, int axes, Vector3 origin, Vector3 direction, out float near)
		{
			var o = Quaternion.Inverse(t.rotation) * (origin - t.position);
			var d = Quaternion.Inverse(t.rotation) * direction;
			var scale = t.lossyScale;
			float far = Mathf.Infinity;
			near = -Mathf.Infinity;
			for (int i = 0; i < axes; i++)
			{
				float c = center[i] * scale[i], h = Mathf.Abs(size[i] * scale[i]) / 2f;
				if (d[i] == 0f)
				{
					if (Mathf.Abs(o[i] - c) > h)
						return false;
					continue;
				}
				float t1 = (c - h - o[i]) / d[i], t2 = (c + h - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far && far >= 0f;
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity); }
		// The nearest enabled 2D box of an active object along the ray; one the ray starts in is hit where it starts.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			var hit = new RaycastHit2D();
			float near;
			direction = direction.normalized;
			foreach (var c in Object.FindObjectsOfType<BoxCollider2D>())
				if (c.enabled && (Physics.DefaultRaycastLayers & 1 << c.gameObject.layer) != 0 && Physics.Box(c.transform, Vector3.zero, c.size, 2, origin, direction, out near) && Mathf.Max(near, 0f) <= distance)
				{
					distance = Mathf.Max(near, 0f);
					hit = new RaycastHit2D { collider = c, point = origin + direction * distance };
				}
			return hit;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// Bounds here always has zero size and sits at the object's position, unlike Unity, which
		/// gives the world box that the collider's shape fills.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		// How far along the ray it enters this collider; a collider of no shape known here is never hit.
		internal virtual bool Hit(Ray ray, out float distance) { distance = 0f; return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		internal override bool Hit(Ray ray, out float distance) { return Physics.Box(transform, center, size, 3, ray.origin, ray.direction, out distance); }
	}
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override bool Hit(Ray ray, out float distance)
		{
			var s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			var o = ray.origin - transform.position;
			float b = Vector3.Dot(o, ray.direction), disc = b * b - o.sqrMagnitude + r * r;
			distance = -b - Mathf.Sqrt(disc);
			return disc >= 0f;
		}
	}
	/// <summary>
	/// No Hit override, so rays never hit a mesh collider in this stub, unlike Unity, which tests
	/// against its mesh.
	/// </summary>
	public class MeshCollider : Collider { }
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

	public class Collision
	{
		public GameObject gameObject { get; set; }
		public Collider collider { get; set; }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once. Unity applies force at the next physics step. Acceleration
		/// mode is divided by mass here, while Unity ignores mass for Acceleration.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime / mass; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}
}
