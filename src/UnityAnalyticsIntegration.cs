/*
 * Starts the Unity Analytics SDK with a fixed app ID string.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Unity calls Start once, before this component's first Update.
		UnityAnalytics.StartSDK ("YOUR_UNITY_ANALYTICS_APP_ID");
	}
	
}
