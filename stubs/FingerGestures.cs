// Stands in for FingerGestures and its point-cloud gesture recognizer.
// A plain stand-in written for this project: the host names the recognized template and its score.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour {
	// Host side: sends OnCustomGesture to the object of every enabled FingerGestures on an active object.
	public static void Recognize (string templateName, float matchScore) {
		PointCloudGesture gesture = new PointCloudGesture ();
		gesture.MatchScore = matchScore;
		gesture.RecognizedTemplate = new PointCloudGestureTemplate (templateName);
		List<FingerGestures> all = new List<FingerGestures> (Object.FindObjectsOfType<FingerGestures> ());
		foreach (FingerGestures fg in all)
			if (fg != null && fg.enabled && fg.gameObject.activeInHierarchy)
				fg.gameObject.SendMessage ("OnCustomGesture", gesture);
	}
}

public class PointCloudGestureTemplate {
	public string name;
	public PointCloudGestureTemplate (string name) { this.name = name; }
}

public class PointCloudGesture {
	public float MatchScore;
	public PointCloudGestureTemplate RecognizedTemplate;
}
