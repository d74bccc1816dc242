// Stand-in for the Unity engine: Application (platform set by the host, persistent data folder, level
// requests that EngineHost.Frame carries out, URLs and screenshots recorded), AsyncOperation and Debug.
// Written for this project; a plain stand-in, not a rebuilt engine.
using System;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform {
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Application {
		static string dataPath;
		static string requestedLevel;
		static AsyncOperation requestedOp;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		// A folder under the system's temp folder, made on first use.
		public static string persistentDataPath {
			get {
				if (dataPath == null) dataPath = Path.Combine (Path.GetTempPath (), "unity-standin-persistent");
				Directory.CreateDirectory (dataPath);
				return dataPath;
			}
		}

		// The level is loaded by EngineHost.Frame after the frame (the last request wins).
		public static void LoadLevel (string name) { requestedLevel = name; requestedOp = null; }
		public static AsyncOperation LoadLevelAsync (string name) {
			requestedLevel = name;
			requestedOp = new AsyncOperation ();
			return requestedOp;
		}
		public static float GetStreamProgressForLevel (string levelName) { return 1f; }

		internal static string TakeRequest () {
			if (requestedLevel == null) return null;
			if (requestedOp != null && !requestedOp.allowSceneActivation) return null;
			string level = requestedLevel;
			if (requestedOp != null) requestedOp.isDone = true;
			requestedLevel = null; requestedOp = null;
			return level;
		}
		internal static void ClearRequest () { requestedLevel = null; requestedOp = null; }

		public static void OpenURL (string url) { EngineHost.Record ("url " + url); }

		// Writes a blank PNG of the screen's size into persistentDataPath.
		public static void CaptureScreenshot (string filename) {
			File.WriteAllBytes (Path.Combine (persistentDataPath, filename), Texture2D.BlankPng (Screen.width, Screen.height));
			EngineHost.Record ("screenshot " + filename);
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception exception) { Console.WriteLine ("Exception: " + exception); }
	}
}
