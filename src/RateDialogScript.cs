/*
 * Rate-prompt button handlers: both buttons store dont_remind_rate as 1, and RateGame also opens
 * the game's store page, but only on Android or iPhone builds; other platforms just store the
 * flag.
 */
using UnityEngine;

public class RateDialogScript : BaseUIMenu {

	public void DontRateDontRemember(){
		SecPlayerPrefs.SecurePlayerPrefs.SetInt ("dont_remind_rate", 1);
	}

	public void RateGame(){
		SecPlayerPrefs.SecurePlayerPrefs.SetInt ("dont_remind_rate", 1);

		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("market://details?id=com.solvelix.robotconqueror");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL("itms-apps://itunes.apple.com/app/robot-conqueror/id1030750316?mt=8");
		}
	}
}
