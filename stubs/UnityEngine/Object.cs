// Stand-in for the Unity engine: UnityEngine.Object (names, Unity's null for destroyed objects,
// Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType(s)). Written for this project;
// a plain stand-in, not a rebuilt engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		static bool Gone (Object o) { return ReferenceEquals (o, null) || o.destroyed; }

		// Unity's ==: a destroyed object equals null.
		public static bool operator == (Object a, Object b) {
			bool ga = Gone (a), gb = Gone (b);
			if (ga || gb) return ga && gb;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other == null ? destroyed : ReferenceEquals (this, other); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone (original, null, true, position, rotation); }

		// Deferred to the end of the frame (or t seconds of scaled time later).
		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (!Gone (obj)) EngineHost.DestroyLater (obj, t); }

		/// <summary>
		/// In this stub a child object is marked as well, whereas Unity honours the call only for
		/// root objects, or components on them, and logs a warning otherwise.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.keepOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static T[] FindObjectsOfType<T> () where T : Object {
			List<T> all = new List<T> ();
			foreach (Object o in EngineHost.FindAll (typeof (T))) all.Add ((T)o);
			return all.ToArray ();
		}
		public static Object FindObjectOfType (Type type) {
			foreach (Object o in EngineHost.FindAll (type)) return o;
			return null;
		}

		// ---- cloning: the whole tree of a GameObject, with references inside the tree pointed at the clones ----
		static Object Clone (Object original, Transform parent, bool place, Vector3 position, Quaternion rotation) {
			if (Gone (original)) throw new ArgumentException ("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcRoot == null) {
				Object copy = (Object)original.MemberwiseClone ();
				copy.destroyed = false;
				FixFields (copy, map);
				return copy;
			}
			List<GameObject> tree = new List<GameObject> ();
			srcRoot.transform.CollectTree (tree);
			foreach (GameObject go in tree) {
				map[go] = go.MemberwiseClone ();
				foreach (Component c in go.components) map[c] = c.MemberwiseClone ();
			}
			foreach (object clone in new List<object> (map.Values)) FixFields (clone, map);
			List<GameObject> clones = new List<GameObject> ();
			foreach (GameObject go in tree) {
				GameObject c = (GameObject)map[go];
				c.destroyed = false; c.keepOnLoad = false; c.isPrefab = false; c.pending = false;
				foreach (Component comp in c.components) { comp.destroyed = false; comp.OnCloned (); }
				clones.Add (c);
			}
			GameObject root = clones[0];
			root.name = srcRoot.name + "(Clone)";
			root.transform.parentT = null;
			if (parent != null) root.transform.SetParent (parent, false);
			if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			foreach (GameObject c in clones) EngineHost.AddSceneObject (c);
			EngineHost.Activated (root);
			return (Object)map[original];
		}

		/// <summary>
		/// Every instance field, public or private and up through the base types, is carried over,
		/// and lists and dictionaries are rebuilt. Unity's Instantiate copies through its
		/// serializer instead, which leaves out dictionaries and fields it does not serialize.
		/// </summary>
		static void FixFields (object o, Dictionary<object, object> map) {
			for (Type t = o.GetType (); t != null && t != typeof (object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.FieldType.IsValueType) continue;
					object v = f.GetValue (o);
					object r = Remap (v, map);
					if (!ReferenceEquals (v, r)) f.SetValue (o, r);
				}
		}

		// Objects of the tree become their clones; arrays, lists and dictionaries are copied (element by element).
		static object Remap (object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object m;
			if (map.TryGetValue (v, out m)) return m;
			if (v is Object || v is string || v is Delegate || v.GetType ().IsValueType) return v;
			Array a = v as Array;
			if (a != null) {
				Array copy = (Array)a.Clone ();
				if (a.Rank == 1 && !a.GetType ().GetElementType ().IsValueType)
					for (int i = 0; i < a.Length; i++) copy.SetValue (Remap (a.GetValue (i), map), i);
				return copy;
			}
			if (v.GetType ().IsGenericType && v.GetType ().GetConstructor (Type.EmptyTypes) != null) {
				if (v is IList) {
					IList list = (IList)Activator.CreateInstance (v.GetType ());
					foreach (object e in (IList)v) list.Add (Remap (e, map));
					return list;
				}
				if (v is IDictionary) {
					IDictionary dict = (IDictionary)Activator.CreateInstance (v.GetType ());
					foreach (DictionaryEntry e in (IDictionary)v) dict[Remap (e.Key, map)] = Remap (e.Value, map);
					return dict;
				}
			}
			return v;
		}
	}
}
