// Stand-in for the Unity engine: GameObject (name, tag, layer, active state, components, lookups,
// SendMessage). Written for this project; a plain stand-in, not a rebuilt engine.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal Transform transformC;
		internal bool activeSelfB = true;
		internal bool keepOnLoad, isPrefab;
		internal bool pending;   // built outside a frame: Awake waits for the next frame's first step

		/// <summary>
		/// Any string is taken as a tag here and layer takes any int, whereas Unity rejects tags
		/// not defined in the project and layers outside 0 to 31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name, params Type[] components) {
			this.name = name;
			transformC = new Transform ();
			transformC.go = this;
			this.components.Add (transformC);
			EngineHost.AddSceneObject (this);
			pending = !EngineHost.inFrame;
			foreach (Type t in components) AddComponent (t);
		}

		public Transform transform { get { return transformC; } }
		public bool activeSelf { get { return activeSelfB; } }
		public bool activeInHierarchy {
			get { return activeSelfB && (transformC.parentT == null || transformC.parentT.go.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (activeSelfB == value) return;
			bool was = activeInHierarchy;
			activeSelfB = value;
			if (was && !activeInHierarchy) EngineHost.Deactivated (this);
			else if (!was && activeInHierarchy) EngineHost.Activated (this);
		}

		public bool CompareTag (string tag) { return this.tag == tag; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) {
			if (type == typeof (Transform)) return transformC;
			Component c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			components.Add (c);
			if (activeInHierarchy) EngineHost.WakeComponent (c);
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default (T);
		}
		public T[] GetComponents<T> () {
			List<T> found = new List<T> ();
			foreach (Component c in components) if (c is T) found.Add ((T)(object)c);
			return found.ToArray ();
		}

		// Unity skips inactive objects unless asked; the object itself comes first, then its children depth first.
		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) {
			T[] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all[0] : default (T);
		}
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) {
			List<T> found = new List<T> ();
			Collect (this, includeInactive, found);
			return found.ToArray ();
		}
		static void Collect<T> (GameObject go, bool includeInactive, List<T> found) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T) found.Add ((T)(object)c);
			foreach (Transform child in go.transformC.children.ToArray ()) Collect (child.go, includeInactive, found);
		}

		public T GetComponentInParent<T> () {
			T[] all = GetComponentsInParent<T> (false);
			return all.Length > 0 ? all[0] : default (T);
		}
		public T[] GetComponentsInParent<T> (bool includeInactive = false) {
			List<T> found = new List<T> ();
			for (Transform t = transformC; t != null; t = t.parentT)
				if (includeInactive || t.go.activeInHierarchy)
					foreach (Component c in t.go.components) if (c is T) found.Add ((T)(object)c);
			return found.ToArray ();
		}

		// Calls the method on every MonoBehaviour of the object (enabled or not); nothing on an inactive object.
		public void SendMessage (string methodName) { EngineHost.SendToObject (this, methodName, null, false); }
		/// <summary>
		/// A missing method is skipped silently here, whereas Unity's SendMessage by default logs
		/// an error when no component has a receiver.
		/// </summary>
		public void SendMessage (string methodName, object value) { EngineHost.SendToObject (this, methodName, value, true); }

		// Active scene objects only.
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject go in EngineHost.SceneObjects ()) if (go.tag == tag && go.activeInHierarchy) found.Add (go);
			return found.ToArray ();
		}
	}
}
