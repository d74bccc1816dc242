// Stand-in for Unity Analytics (namespace UnityEngine.Cloud.Analytics): events are recorded with
// EngineHost.Record and printed. Written for this project; a plain stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Cloud.Analytics {
	/// <summary>
	/// Every call returns Ok and only records a line, whereas Unity's AnalyticsResult also has
	/// failure values such as NotInitialized.
	/// </summary>
	public enum AnalyticsResult { Ok }

	public static class UnityAnalytics {
		public static AnalyticsResult StartSDK (string appId) {
			EngineHost.Record ("analytics start");
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent (string customEventName, IDictionary<string, object> eventData) {
			string data = eventData == null ? "" : string.Join (",", eventData.Select (kv => kv.Key + "=" + Convert.ToString (kv.Value, CultureInfo.InvariantCulture)));
			EngineHost.Record ("analytics " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction (string productId, decimal amount, string currency) {
			EngineHost.Record ("analytics transaction " + productId + " " + amount.ToString (CultureInfo.InvariantCulture) + " " + currency);
			return AnalyticsResult.Ok;
		}
	}
}
