// Stand-in for the Unity engine: rendering state only (Camera, Renderer and its kinds, Material, Sprite,
// Gradient); nothing is drawn. Written for this project; a plain stand-in, not a rebuilt engine.
using System.Collections.Generic;

namespace UnityEngine {
	// Orthographic; aspect follows the screen.
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		// The enabled camera on an active object tagged "MainCamera", else the first enabled one.
		public static Camera main {
			get {
				Camera first = null;
				foreach (Object o in EngineHost.FindAll (typeof (Camera))) {
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag ("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Screen pixels to world units of the orthographic view around the camera's position.
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			return ViewportToWorldPoint (new Vector3 (p.x / Screen.width, p.y / Screen.height, p.z));
		}
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 v = WorldToViewportPoint (p);
			return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3 (c.x + (v.x * 2f - 1f) * orthographicSize * aspect, c.y + (v.y * 2f - 1f) * orthographicSize, c.z + v.z);
		}
		public Vector3 WorldToViewportPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / (orthographicSize * aspect) / 2f + 0.5f, (p.y - c.y) / orthographicSize / 2f + 0.5f, p.z - c.z);
		}
		internal Bounds ViewBounds () {
			return new Bounds (transform.position, new Vector3 (orthographicSize * aspect * 2f, orthographicSize * 2f, 0f));
		}
	}

	// bounds: size (not a Unity member: set by the host, default 1 x 1) around the object's position, scaled.
	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		public Vector3 size = new Vector3 (1f, 1f, 0f);
		internal bool isVisibleB;
		Material mat;

		public bool isVisible { get { return isVisibleB; } }
		public Material material { get { if (mat == null) mat = new Material (); return mat; } set { mat = value; } }
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds (transform.position, Vector3.Scale (size, new Vector3 (Mathf.Abs (s.x), Mathf.Abs (s.y), Mathf.Abs (s.z))));
			}
		}
		internal override void OnCloned () { isVisibleB = false; if (mat != null) mat = new Material (mat); }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer { }

	// Colours kept by property name.
	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public Material () { name = "Material"; }
		public Material (Material source) {
			name = source.name;
			colors = new Dictionary<string, Color> (source.colors);
		}

		public void SetColor (string propertyName, Color value) { colors[propertyName] = value; }
	}

	public class Sprite : Object {
		public Sprite () { name = "Sprite"; }
	}

	public struct GradientColorKey { }

	public struct GradientAlphaKey { }

	public class Gradient { }
}
