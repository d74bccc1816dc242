// Stand-in for the Unity engine: the player loop (EngineHost, the host-side API of the contract) with
// scenes, prefabs, the lifecycle messages, Invoke, coroutines, plain physics and visibility.
// Written for this project; a plain stand-in, not a rebuilt engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		public static float FrameTime = 1f / 60f;
		public static readonly List<string> Log = new List<string> ();

		internal static bool inFrame;
		static readonly List<GameObject> scene = new List<GameObject> ();
		static readonly List<GameObject> prefabs = new List<GameObject> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
		static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)> ();

		class Invocation { public MonoBehaviour owner; public string method; public float due; }

		public static string CurrentScene { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return scene.ToArray (); } }

		public static void Record (string line) {
			Log.Add (line);
			Console.WriteLine (line);
		}

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }

		// Destroys every object not kept by DontDestroyOnLoad (OnDestroy runs), then builds the scene.
		public static void LoadScene (string name) {
			Action build;
			if (!scenes.TryGetValue (name, out build)) throw new ArgumentException ("No scene registered as " + name);
			foreach (GameObject go in scene.ToArray ())
				if (!go.destroyed && go.transformC.parentT == null && !go.keepOnLoad) DestroyNow (go);
			CurrentScene = name;
			build ();
		}

		public static GameObject Find (string name) {
			foreach (GameObject go in scene) if (go.name == name) return go;
			return null;
		}

		// Takes go and its children out of the scene: only Instantiate (and PoolBoss) clone it.
		public static void MakePrefab (GameObject go) {
			List<GameObject> tree = new List<GameObject> ();
			go.transformC.CollectTree (tree);
			foreach (GameObject g in tree) { scene.Remove (g); g.isPrefab = true; g.pending = false; }
			if (!prefabs.Contains (go)) prefabs.Add (go);
		}

		public static void Reset () {
			foreach (GameObject go in scene.ToArray ()) if (!go.destroyed && go.transformC.parentT == null) DestroyNow (go);
			foreach (GameObject go in prefabs.ToArray ()) if (!go.destroyed) DestroyNow (go);
			scene.Clear (); prefabs.Clear (); invokes.Clear (); coroutines.Clear (); destroys.Clear (); overlaps.Clear ();
			inFrame = false;
			CurrentScene = null;
			Time.ResetClock ();
			Input.Clear ();
			Application.ClearRequest ();
			Log.Clear ();
		}

		public static void Frames (int n) { for (int i = 0; i < n; i++) Frame (); }

		public static void Frame () {
			Time.BeginFrame ();
			Input.BeginFrame ();
			inFrame = true;
			try {
				// 1. Awake for objects built since the last frame
				List<GameObject> fresh = scene.FindAll (g => g.pending);
				foreach (GameObject go in fresh) go.pending = false;
				foreach (GameObject go in fresh) if (!go.destroyed && go.activeInHierarchy) WakeObject (go);
				// 2. Start
				ForEachBehaviour (mb => {
					if (mb.awoken && !mb.started && mb.enabled) {
						mb.started = true;
						Call (mb, "Start", null, false);
					}
				});
				// 3. FixedUpdate and the physics step
				if (Time.timeScale > 0f) {
					// FixedUpdate runs once per frame here, with the frame's delta time, whereas
					// Unity runs it zero or more times per frame on a fixed timestep.
					ForEachBehaviour (mb => { if (mb.started && mb.enabled) Call (mb, "FixedUpdate", null, false); });
					PhysicsStep ();
				}
				// 4. Update
				ForEachBehaviour (mb => { if (mb.started && mb.enabled) Call (mb, "Update", null, false); });
				// 5. Invokes, then coroutines
				RunInvokes ();
				foreach (Coroutine co in coroutines.ToArray ()) {
					if (co.done || co.endOfFrame) continue;
					if (co.resumeFrame > Time.frameCount) continue;
					Resume (co);
				}
				// 6. Visibility
				UpdateVisibility ();
				// 7. End of frame coroutines, pending Destroys
				foreach (Coroutine co in coroutines.ToArray ()) if (co.endOfFrame && !co.done) { co.endOfFrame = false; Resume (co); }
				coroutines.RemoveAll (co => co.done);
				foreach (KeyValuePair<Object, float> d in destroys.ToArray ())
					if (d.Value <= Time.time) { destroys.Remove (d); if (!d.Key.destroyed) DestroyNow (d.Key); }
			} finally {
				inFrame = false;
			}
			string level = Application.TakeRequest ();
			if (level != null) LoadScene (level);
		}

		// ---- objects ----
		internal static void AddSceneObject (GameObject go) { scene.Add (go); }
		internal static IEnumerable<GameObject> SceneObjects () { return scene.ToArray (); }

		// Active scene objects (or their components) of the type, for FindObjectsOfType.
		internal static IEnumerable<Object> FindAll (Type type) {
			foreach (GameObject go in scene.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType (go)) yield return go;
				foreach (Component c in go.components.ToArray ()) if (type.IsInstanceOfType (c)) yield return c;
			}
		}

		static void ForEachBehaviour (Action<MonoBehaviour> action) {
			foreach (GameObject go in scene.ToArray ()) {
				foreach (Component c in go.components.ToArray ()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && !go.destroyed && go.activeInHierarchy) action (mb);
				}
			}
		}

		/// <summary>
		/// An object built outside a frame gets Awake only at the next frame's first step, whereas
		/// Unity calls Awake during Instantiate or AddComponent itself.
		/// </summary>
		static bool CanWake (GameObject go) { return !go.isPrefab && !go.destroyed && (inFrame || !go.pending); }

		static void WakeObject (GameObject go) {
			foreach (Component c in go.components.ToArray ()) WakeComponent (c);
		}

		// Awake once, for a component on an active object (when the lifecycle allows it now).
		internal static void WakeComponent (Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || !CanWake (mb.go) || !mb.go.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Call (mb, "Awake", null, false); }
		}

		// An object (and its subtree) became active in the hierarchy.
		internal static void Activated (GameObject go) {
			// Only Awake is sent here, whereas Unity also calls OnEnable on each enabled behaviour
			// that becomes active.
			if (!go.activeInHierarchy) return;
			WakeObject (go);
			foreach (Transform child in go.transformC.children.ToArray ()) if (child.go.activeSelfB) Activated (child.go);
		}

		// An object (and its subtree) became inactive: its coroutines stop.
		internal static void Deactivated (GameObject go) {
			// No OnDisable is sent here, unlike Unity, which calls it on deactivation and before
			// OnDestroy.
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines (mb);
			}
			foreach (Transform child in go.transformC.children.ToArray ()) if (child.go.activeSelfB) Deactivated (child.go);
		}

		internal static void DestroyLater (Object obj, float delay) {
			destroys.Add (new KeyValuePair<Object, float> (obj, Time.time + delay));
		}

		internal static void DestroyNow (Object obj) {
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				if (go.activeInHierarchy) Deactivated (go);
				if (go.transformC.parentT != null) go.transformC.parentT.children.Remove (go.transformC);
				List<GameObject> tree = new List<GameObject> ();
				go.transformC.CollectTree (tree);
				foreach (GameObject g in tree) {
					foreach (Component c in g.components.ToArray ()) DestroyComponent (c);
					g.destroyed = true;
					scene.Remove (g);
				}
				prefabs.Remove (go);
			} else if (comp != null) {
				// Unity logs an error when a Transform is destroyed, whereas here the call just
				// returns.
				if (comp is Transform) return;
				DestroyComponent (comp);
				comp.go.components.Remove (comp);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyComponent (Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				StopCoroutines (mb);
				if (mb.awoken) Call (mb, "OnDestroy", null, false);
				invokes.RemoveAll (i => ReferenceEquals (i.owner, mb));
			}
			c.destroyed = true;
		}

		// ---- messages: found on the class or its bases, public or not, the most derived one winning ----
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo> ();

		static MethodInfo FindMethod (Type type, string name, bool withArg) {
			MethodInfo found;
			if (methods.TryGetValue ((type, name, withArg), out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				MethodInfo other = null;
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.GetParameters ().Length > 1 || m.IsGenericMethodDefinition) continue;
					if ((m.GetParameters ().Length == 1) == withArg) { found = m; break; }
					other = m;
				}
				if (found == null) found = other;
			}
			methods[(type, name, withArg)] = found;
			return found;
		}

		// Calls a message; an exception is written to the console and the frame goes on, as in Unity.
		internal static object Call (MonoBehaviour mb, string name, object arg, bool withArg) {
			MethodInfo m = FindMethod (mb.GetType (), name, withArg);
			if (m == null) return null;
			object[] args = null;
			if (m.GetParameters ().Length == 1) {
				Type pt = m.GetParameters ()[0].ParameterType;
				args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance (pt) : arg };
			}
			try {
				return m.Invoke (mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException ?? e);
				return null;
			}
		}

		internal static void SendToObject (GameObject go, string name, object arg, bool withArg) {
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) Call (mb, name, arg, withArg);
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke (MonoBehaviour mb, string method, float time) {
			invokes.Add (new Invocation { owner = mb, method = method, due = Time.time + time });
		}
		internal static void CancelInvokes (MonoBehaviour mb, string method) {
			invokes.RemoveAll (i => ReferenceEquals (i.owner, mb) && i.method == method);
		}

		static void RunInvokes () {
			List<Invocation> due = invokes.FindAll (i => i.due <= Time.time);
			due.Sort ((a, b) => a.due.CompareTo (b.due));
			foreach (Invocation i in due) {
				if (!invokes.Contains (i)) continue;   // cancelled by an earlier one
				invokes.Remove (i);
				if (!i.owner.destroyed) Call (i.owner, i.method, null, false);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine) {
			if (routine == null) return null;
			Coroutine co = new Coroutine { owner = mb, routine = routine };
			coroutines.Add (co);
			Resume (co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour mb) {
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals (co.owner, mb)) co.done = true;
		}

		static void Resume (Coroutine co) {
			co.resumeFrame = 0;
			if (co.done) return;
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				co.done = true;
				return;
			}
			if (!more) { co.done = true; return; }
			// Only WaitForEndOfFrame is told apart, so any other yielded value, a nested Coroutine
			// included, resumes next frame, whereas Unity waits for a yielded Coroutine to finish.
			if (co.routine.Current is WaitForEndOfFrame) co.endOfFrame = true;
			else co.resumeFrame = Time.frameCount + 1;
		}

		// ---- physics: gravity and velocities move bodies, a body's solid collider stands on a solid one
		// without a body (the ground); triggers when two enabled colliders begin to overlap ----
		static void PhysicsStep () {
			float dt = Time.deltaTime;
			List<Collider2D> live = LiveColliders ();
			foreach (GameObject go in scene.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D> ();
				if (body == null) continue;
				// Bodies move by plain per-step integration with no collision between moving
				// bodies, and a solid collider without a body stops one only by lifting it onto
				// its top, unlike Unity's solver.
				body.velocity += Physics2D.gravity * body.gravityScale * dt;
				go.transformC.position += (Vector3)(body.velocity * dt);
				Collider2D own = go.GetComponent<Collider2D> ();
				if (own == null || own.isTrigger || !Live (own)) continue;
				foreach (Collider2D ground in live) {
					if (ground.isTrigger || ground.attachedRigidbody != null || !Overlap2D (own.bounds, ground.bounds)) continue;
					go.transformC.position += new Vector3 (0f, ground.bounds.max.y - own.bounds.min.y, 0f);
					body.velocity = Vector2.zero;
				}
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			List<(Collider2D, Collider2D)> begun = new List<(Collider2D, Collider2D)> ();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++) {
					Collider2D a = live[i], b = live[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// There is no isTrigger check, so two overlapping solid colliders also get
					// OnTriggerEnter2D here, where Unity would send OnCollisionEnter2D instead.
					if (ReferenceEquals (a.go, b.go) || (ra == null && rb == null) || ReferenceEquals (ra, rb)) continue;
					if (!Overlap2D (a.bounds, b.bounds)) continue;
					now.Add ((a, b));
					if (!overlaps.Contains ((a, b))) begun.Add ((a, b));
				}
			overlaps.Clear ();
			overlaps.UnionWith (now);
			foreach (var pair in begun) {
				if (!Live (pair.Item1) || !Live (pair.Item2)) continue;
				SendToObject (pair.Item1.go, "OnTriggerEnter2D", pair.Item2, true);
				SendToObject (pair.Item2.go, "OnTriggerEnter2D", pair.Item1, true);
			}
		}

		static bool Live (Collider2D c) { return !c.destroyed && c.enabled && !c.go.destroyed && c.go.activeInHierarchy; }

		internal static List<Collider2D> LiveColliders () {
			List<Collider2D> live = new List<Collider2D> ();
			foreach (GameObject go in scene.ToArray ())
				foreach (Component c in go.components) {
					Collider2D col = c as Collider2D;
					if (col != null && Live (col)) live.Add (col);
				}
			return live;
		}

		/// <summary>
		/// Only axis-aligned bounds are compared, so colliders overlap here whenever their boxes
		/// touch, whereas Unity's 2D physics tests the real collider shapes.
		/// </summary>
		internal static bool Overlap2D (Bounds a, Bounds b) {
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
		}

		// ---- visibility: bounds against the main camera's view ----
		static void UpdateVisibility () {
			// Only the main camera counts here, whereas Unity's visibility messages follow every
			// camera, the editor's scene view included.
			Camera cam = Camera.main;
			Bounds view = cam != null ? cam.ViewBounds () : new Bounds ();
			foreach (GameObject go in scene.ToArray ()) {
				foreach (Component c in go.components.ToArray ()) {
					Renderer r = c as Renderer;
					if (r == null || r.destroyed || go.destroyed) continue;
					bool visible = cam != null && r.enabled && go.activeInHierarchy && Overlap2D (r.bounds, view);
					if (visible == r.isVisibleB) continue;
					r.isVisibleB = visible;
					SendToObject (go, visible ? "OnBecameVisible" : "OnBecameInvisible", null, false);
				}
			}
		}
	}
}
