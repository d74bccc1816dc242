// Stand-in for the Unity engine: PlayerPrefs, kept in memory for the run. Written for this project;
// a plain stand-in, not a rebuilt engine.
using System.Collections.Generic;

namespace UnityEngine {
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		static T Get<T> (string key, T defaultValue) { object v; return values.TryGetValue (key, out v) && v is T ? (T)v : defaultValue; }

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); }
		public static void DeleteAll () { values.Clear (); }
		public static void Save () { }
		public static int GetInt (string key) { return Get (key, 0); }
		public static int GetInt (string key, int defaultValue) { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static float GetFloat (string key) { return Get (key, 0f); }
		public static float GetFloat (string key, float defaultValue) { return Get (key, defaultValue); }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static string GetString (string key) { return Get (key, ""); }
		public static string GetString (string key, string defaultValue) { return Get (key, defaultValue); }
		public static void SetString (string key, string value) { values[key] = value; }
	}
}
