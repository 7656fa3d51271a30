// Stand-in for Unity's 2D physics: colliders with bounds, rigidbody fields and queries over them; no simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name) { return Array.IndexOf(Host.Layers, name); }
		public static int GetMask(params string[] names)
		{
			int mask = 0;
			foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic, fixedAngle;
		public float gravityScale = 1f;
		public Vector2 velocity;
		/// <summary>
		/// Does nothing here, since nothing is simulated; in Unity it wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		protected virtual Vector2 LocalSize { get { return Vector2.zero; } }

		// The axis-aligned box around the collider's rotated, scaled shape.
		public Bounds bounds
		{
			get
			{
				Vector2 half = LocalSize / 2;
				var b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
				for (int i = 0; i < 4; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3(offset.x + (i % 2 == 0 ? -half.x : half.x), offset.y + (i < 2 ? -half.y : half.y), 0)));
				var c = b.center; c.z = transform.position.z; b.center = c;
				return b;
			}
		}
		/// <summary>
		/// Tests only the axis-aligned bounds, so a rotated box or any polygon answers for its
		/// whole enclosing box, unlike Unity, which tests the collider's actual shape.
		/// </summary>
		public bool OverlapPoint(Vector2 point)
		{
			var b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		protected override Vector2 LocalSize { get { return size; } }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		protected override Vector2 LocalSize
		{
			get { return new Vector2(points.Max(p => Mathf.Abs(p.x)) * 2, points.Max(p => Mathf.Abs(p.y)) * 2); }
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collision2D
	{
		public Collider2D collider, otherCollider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> ignored = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		/// <summary>
		/// Every query below tests these colliders through their bounds, so overlaps and raycasts
		/// here hit the enclosing box, where Unity tests each collider's shape.
		/// </summary>
		static IEnumerable<Collider2D> Colliders(int mask)
		{
			foreach (var go in Engine.Objects.ToArray())
				if (go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
					foreach (var c in go.GetComponents<Collider2D>()) if (c.enabled) yield return c;
		}

		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
		{
			var key = new KeyValuePair<Collider2D, Collider2D>(a, b);
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return OverlapPointAll(point, layerMask).FirstOrDefault(); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) { return Colliders(layerMask).Where(c => c.OverlapPoint(point)).ToArray(); }

		public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers)
		{
			Vector2 min = Vector2.Min(a, b), max = Vector2.Max(a, b);
			return Colliders(layerMask).Where(c => { var bb = c.bounds; return bb.min.x <= max.x && bb.max.x >= min.x && bb.min.y <= max.y && bb.max.y >= min.y; }).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Colliders(layerMask).Where(c =>
			{
				var b = c.bounds;
				float dx = Mathf.Max(b.min.x - point.x, 0, point.x - b.max.x), dy = Mathf.Max(b.min.y - point.y, 0, point.y - b.max.y);
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
		}

		// Slab test against each collider's box; a zero direction finds the colliders at the origin.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			foreach (var c in Colliders(layerMask))
			{
				var b = c.bounds;
				float tMin = 0, tMax = distance;
				bool miss = false;
				for (int axis = 0; axis < 2 && !miss; axis++)
				{
					float o = origin[axis], d = dir[axis], lo = b.min[axis], hi = b.max[axis];
					if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
					tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
					if (tMin > tMax) miss = true;
				}
				if (!miss) hits.Add(new RaycastHit2D { collider = c, point = origin + dir * tMin, distance = tMin });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
