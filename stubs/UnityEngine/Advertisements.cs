// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): supported, ready once initialized;
// Show records "ad ZONE" and answers Finished at once. Written for this project; a plain stand-in.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache;

		public static void Initialize (string appId, bool testMode) { initialized = true; }
		public static bool isReady (string zoneId) { return initialized; }
		public static void Show (string zoneId, ShowOptions options) {
			EngineHost.Record ("ad " + zoneId);
			if (options != null && options.resultCallback != null) options.resultCallback (ShowResult.Finished);
		}
	}
}
