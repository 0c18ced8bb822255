// Stand-in for the Unity engine: overlap detection for box, sphere and capsule colliders (no forces, no penetration resolved), trigger and collision callbacks, raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		/// <summary>
		/// Velocity and gravity are never applied in this stub, whereas Unity moves the body by
		/// them.
		/// </summary>
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal bool Live { get { return enabled && !mDestroyed && gameObject.activeInHierarchy; } }
		/// Closest point on the collider's surface or inside it, in world space.
		internal virtual Vector3 Closest(Vector3 p) { return transform.position; }
		internal virtual float Radius { get { return 0; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal Vector3 Half { get { return Vector3.Scale(size * 0.5f, transform.lossyScale); } }
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal override Vector3 Closest(Vector3 p)
		{
			var q = transform.rotation;
			var d = Quaternion.Inverse(q) * (p - WorldCenter);
			var h = Half;
			h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
			var c = new Vector3(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y), Mathf.Clamp(d.z, -h.z, h.z));
			return WorldCenter + q * c;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override float Radius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override Vector3 Closest(Vector3 p) { var c = transform.TransformPoint(center); var d = p - c; return d.magnitude <= Radius ? p : c + d.normalized * Radius; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		internal override float Radius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)); } }
		/// The capsule's core segment (Y axis) in world space; a capsule no taller than 2r is a sphere.
		internal void Segment(out Vector3 a, out Vector3 b)
		{
			float half = Mathf.Max(0, height * 0.5f - radius);
			a = transform.TransformPoint(center + Vector3.up * half);
			b = transform.TransformPoint(center - Vector3.up * half);
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.GetComponentInParent<Rigidbody>(); } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders()
		{
			foreach (var g in EngineHost.Objects()) if (g.activeInHierarchy) foreach (var c in g.mComponents) if (c is Collider k && k.enabled) yield return k;
		}

		/// <summary>
		/// Only Enter callbacks are sent, on the step in which a pair first overlaps; Unity also
		/// sends Stay and Exit callbacks.
		/// </summary>
		internal static void Step()
		{
			var all = Colliders().ToList();
			var tNew = new List<(Collider, Collider)>();
			var tNow = new HashSet<(Collider, Collider)>();
			foreach (var rb in all.Select(c => c.GetComponentInParent<Rigidbody>()).Where(r => r != null).Distinct().ToList())
			{
				var mine = all.Where(c => c.GetComponentInParent<Rigidbody>() == rb).ToList();
				foreach (var a in mine)
					foreach (var b in all)
					{
						if (mine.Contains(b) || !Overlap(a, b)) continue;
						var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
						if (!tNow.Add(key)) continue;
						if (!sContacts.Contains(key)) tNew.Add(key);
					}
			}
			sContacts = tNow;
			foreach (var p in tNew.Where(p => p.Item1.isTrigger || p.Item2.isTrigger).Concat(tNew.Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger)))
			{
				if (!p.Item1.Live || !p.Item2.Live) { sContacts.Remove(p); continue; }
				bool tTrigger = p.Item1.isTrigger || p.Item2.isTrigger;
				Send(p.Item1, p.Item2, tTrigger);
				if (p.Item1.Live && p.Item2.Live) Send(p.Item2, p.Item1, tTrigger);
			}
		}

		static void Send(Collider self, Collider other, bool tTrigger)
		{
			var tTargets = new List<GameObject> { self.gameObject };
			var rb = self.GetComponentInParent<Rigidbody>();
			if (rb != null && rb.gameObject != self.gameObject) tTargets.Add(rb.gameObject);
			object arg = tTrigger ? (object)other : new Collision { collider = other };
			foreach (var g in tTargets)
				foreach (var c in g.mComponents.ToArray())
					if (c is MonoBehaviour m && m.mEnabled && g.activeInHierarchy) EngineHost.Call(m, tTrigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is BoxCollider ba && b is BoxCollider bb) return BoxBox(ba, bb);
			if (a is BoxCollider) { var t = a; a = b; b = t; }
			Vector3 p0, p1, q0, q1;
			Core(a, out p0, out p1);
			float r = a.Radius;
			if (b is BoxCollider)
			{
				int n = Mathf.Max(1, (int)((p1 - p0).magnitude / Mathf.Max(0.05f, r * 0.5f)));
				for (int i = 0; i <= n; i++) { var p = Vector3.Lerp(p0, p1, i / (float)n); if ((b.Closest(p) - p).magnitude <= r) return true; }
				return false;
			}
			Core(b, out q0, out q1);
			return SegSeg(p0, p1, q0, q1) <= r + b.Radius;
		}

		static void Core(Collider c, out Vector3 a, out Vector3 b)
		{
			if (c is CapsuleCollider k) { k.Segment(out a, out b); return; }
			a = b = c.transform.TransformPoint(((SphereCollider)c).center);
		}

		static float SegSeg(Vector3 p0, Vector3 p1, Vector3 q0, Vector3 q1)
		{
			float best = float.MaxValue;
			for (int i = 0; i <= 8; i++) for (int j = 0; j <= 8; j++) best = Mathf.Min(best, (Vector3.Lerp(p0, p1, i / 8f) - Vector3.Lerp(q0, q1, j / 8f)).magnitude);
			return best;
		}

		static bool BoxBox(BoxCollider a, BoxCollider b)
		{
			Quaternion qa = a.transform.rotation, qb = b.transform.rotation;
			var ax = new[] { qa * Vector3.right, qa * Vector3.up, qa * Vector3.forward };
			var bx = new[] { qb * Vector3.right, qb * Vector3.up, qb * Vector3.forward };
			Vector3 ha = a.Half, hb = b.Half, d = b.WorldCenter - a.WorldCenter;
			var axes = ax.Concat(bx).ToList();
			foreach (var u in ax) foreach (var v in bx) { var c = Vector3.Cross(u, v); if (c.magnitude > 1e-4f) axes.Add(c.normalized); }
			foreach (var L in axes)
			{
				float ra = Mathf.Abs(ha.x * Vector3.Dot(ax[0], L)) + Mathf.Abs(ha.y * Vector3.Dot(ax[1], L)) + Mathf.Abs(ha.z * Vector3.Dot(ax[2], L));
				float rb = Mathf.Abs(hb.x * Vector3.Dot(bx[0], L)) + Mathf.Abs(hb.y * Vector3.Dot(bx[1], L)) + Mathf.Abs(hb.z * Vector3.Dot(bx[2], L));
				if (Mathf.Abs(Vector3.Dot(d, L)) > ra + rb) return false;
			}
			return true;
		}

		/// <summary>
		/// Samples along the ray every 0.02 units, so a hit's point and distance come from the
		/// first sample that touches the collider, not from Unity's exact surface hit.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			var dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders())
			{
				float step = 0.02f;
				for (float t = 0; t <= maxDistance; t += step)
				{
					var p = origin + dir * t;
					if ((c.Closest(p) - p).magnitude <= c.Radius + 1e-4f) { hits.Add(new RaycastHit { collider = c, point = p, distance = t }); break; }
				}
			}
			return hits.ToArray();
		}
	}
}
