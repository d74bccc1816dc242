// Stands in for the mobile services plugin (SA_Singleton and the UM_* game service, share and billing classes).
// A plain stand-in written for this project: calls are recorded with EngineHost.Record; billing answers
// every purchase unpaid (failed) unless a test calls UM_InAppPurchaseManager.SucceedNextPurchase.
using System;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;

	// Finds or makes the one object with T, kept across scene loads; made again once destroyed.
	public static T instance {
		get {
			if (_instance == null) {
				_instance = UnityEngine.Object.FindObjectOfType<T> ();
				if (_instance == null) _instance = new GameObject (typeof (T).Name).AddComponent<T> ();
				DontDestroyOnLoad (_instance.gameObject);
			}
			return _instance;
		}
	}
}

public enum UM_ConnectionState { CONNECTED, DISCONNECTED }

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager> {
	UM_ConnectionState state = UM_ConnectionState.DISCONNECTED;
	public UM_ConnectionState ConnectionSate { get { return state; } }

	public void Connect () { state = UM_ConnectionState.CONNECTED; }
	public void UnlockAchievement (string id) { EngineHost.Record ("achievement " + id); }
	public void SubmitScore (string leaderboardId, long score) { EngineHost.Record ("score " + leaderboardId + " " + score); }
	public void ShowLeaderBoardUI (string leaderboardId) { EngineHost.Record ("leaderboard " + leaderboardId); }
}

public static class UM_ShareUtility {
	public static void ShareMedia (string title, string text, Texture2D texture) {
		EngineHost.Record ("share " + title + " | " + text + " | " + (texture == null ? "no image" : texture.width + "x" + texture.height));
	}
}

public class UM_BillingConnectionResult {
	public bool isSuccess;
}

public class UM_InAppProduct {
	public string id;
}

public class UM_PurchaseResult {
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager> {
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction = delegate { };
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction = delegate { };
	static bool succeedNext;

	bool connected;
	public bool IsPurchasingAvailable { get { return connected; } }

	// Test side only: the next purchase succeeds, once.
	public static void SucceedNextPurchase () { succeedNext = true; }

	public void Init () {
		connected = true;
		UM_BillingConnectionResult result = new UM_BillingConnectionResult ();
		result.isSuccess = true;
		OnBillingConnectFinishedAction (result);
	}

	public void Purchase (string productId) {
		EngineHost.Record ("purchase " + productId);
		UM_PurchaseResult result = new UM_PurchaseResult ();
		result.isSuccess = succeedNext;
		succeedNext = false;
		result.product = new UM_InAppProduct ();
		result.product.id = productId;
		OnPurchaseFlowFinishedAction (result);
	}
}
