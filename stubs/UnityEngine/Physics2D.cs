// Stand-in for the Unity engine: plain 2D physics (Rigidbody2D moved by its velocity, box colliders,
// triggers sent by EngineHost, Physics2D.RaycastAll) and the 3D Collider the UI buttons carry.
// Written for this project; a plain stand-in, not a rebuilt engine.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }

	// No gravity; mass 1 unless set; isKinematic is kept but changes nothing.
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public bool isKinematic;
		public bool fixedAngle;

		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3 (value.x, value.y, transform.position.z); } }
		public void AddForce (Vector2 force) { AddForce (force, ForceMode2D.Force); }
		public void AddForce (Vector2 force, ForceMode2D mode) {
			velocity += mode == ForceMode2D.Force ? force * Time.deltaTime / mass : force / mass;
		}
		public void MovePosition (Vector2 position) { this.position = position; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;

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
		public bool OverlapPoint (Vector2 point) {
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector3 ShapeSize () { return size; }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal override Vector3 ShapeSize () { return new Vector3 (radius * 2f, radius * 2f, 0f); }
	}

	// 3D colliders: only their enabled state is used (the UI buttons).
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public static implicit operator bool (RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D {
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = ~0;

		// Enabled colliders on active objects on the mask's layers that the ray crosses within distance, nearest first.
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D> ();
			if (dir.sqrMagnitude == 0f) return hits.ToArray ();
			foreach (Collider2D c in EngineHost.LiveColliders ()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (!RayBox (origin, dir, c.bounds, out t) || t > distance) continue;
				hits.Add (new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
			}
			hits.Sort ((a, b) => a.distance.CompareTo (b.distance));
			return hits.ToArray ();
		}

		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit2D[] all = RaycastAll (origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : new RaycastHit2D ();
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
