// Stand-in for the Unity engine: plain 2D physics (Rigidbody2D moved by its velocity under gravity and
// standing on the ground, box colliders, triggers sent by EngineHost, Physics2D.RaycastAll) and the 3D
// Collider the UI buttons carry.
// Written for this project; a plain stand-in, not a rebuilt engine.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// Falls by Physics2D.gravity times gravityScale; mass 1 unless set.
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;

		public void AddForce (Vector2 force) {
			velocity += force * Time.deltaTime / mass;
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 offset;
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parentT) {
					Rigidbody2D body = t.go.GetComponent<Rigidbody2D> ();
					if (body != null) return body;
				}
				return null;
			}
		}
		// The shape's size around the object's position (plus offset), scaled by the lossy scale.
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector3 abs = new Vector3 (Mathf.Abs (s.x), Mathf.Abs (s.y), Mathf.Abs (s.z));
				Vector3 center = transform.position + Vector3.Scale (offset, s);
				return new Bounds (center, Vector3.Scale (ShapeSize (), abs));
			}
		}
		internal virtual Vector3 ShapeSize () { return Vector3.zero; }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector3 ShapeSize () { return size; }
	}

	// 3D colliders: only their enabled state is used (the UI buttons).
	public class Collider : Component {
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }

	public struct RaycastHit2D {
		public Collider2D collider;
		public float distance;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2 (0f, -9.81f);

		// Enabled colliders on active objects on the mask's layers that the ray crosses within distance, nearest first.
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance, int layerMask) {
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D> ();
			if (dir.sqrMagnitude == 0f) return hits.ToArray ();
			foreach (Collider2D c in EngineHost.LiveColliders ()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (!RayBox (origin, dir, c.bounds, out t) || t > distance) continue;
				hits.Add (new RaycastHit2D { collider = c, distance = t });
			}
			hits.Sort ((a, b) => a.distance.CompareTo (b.distance));
			return hits.ToArray ();
		}

		// Slab test of the ray against the box's x and y extent; t = 0 when the origin is inside.
		static bool RayBox (Vector2 o, Vector2 d, Bounds b, out float t) {
			float tmin = 0f, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y }, ds = { d.x, d.y }, lo = { b.min.x, b.min.y }, hi = { b.max.x, b.max.y };
			t = 0f;
			for (int i = 0; i < 2; i++) {
				if (Math.Abs (ds[i]) < 1e-9f) {
					if (os[i] < lo[i] || os[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max (tmin, t1);
				tmax = Math.Min (tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}
}
