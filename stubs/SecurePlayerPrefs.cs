// Stands in for SecPlayerPrefs.SecurePlayerPrefs, the encrypted PlayerPrefs wrapper the game saves through.
// A plain stand-in written for this project: values kept in memory for the run, in a store apart from
// UnityEngine.PlayerPrefs; nothing is encrypted.
using System.Collections.Generic;

namespace SecPlayerPrefs {
	public static class SecurePlayerPrefs {
		static readonly Dictionary<string, object> store = new Dictionary<string, object> ();

		public static bool HasKey (string key) { return store.ContainsKey (key); }
		public static void DeleteAll () { store.Clear (); }

		public static void SetInt (string key, int value) { store[key] = value; }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue) {
			object v;
			return store.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetFloat (string key, float value) { store[key] = value; }
		public static float GetFloat (string key) { return GetFloat (key, 0f); }
		public static float GetFloat (string key, float defaultValue) {
			object v;
			return store.TryGetValue (key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetString (string key, string value) { store[key] = value; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static string GetString (string key, string defaultValue) {
			object v;
			return store.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
