using UnityEngine;

/// <summary>
/// Main menu: its buttons and title, and the dialogs that open in their place. The back key
/// (EscHandlerMainMenu) closes the dialogs and calls back here to bring the buttons back.
/// </summary>
public class UIManagerScript : MonoBehaviour {
	public GameObject MenuButtons;
	public GameObject Title;
	public GameObject SocialButtons;
	public GameObject SettingsDialog;
	public StatsticDialog StatisticDialog;

	public void ShowMenuButtonsAndTitle () {
		MenuButtons.SetActive (true);
		Title.SetActive (true);
		// EscHandlerMainMenu disabled them when the dialog opened
		foreach (Collider c in SocialButtons.GetComponentsInChildren<Collider> ()) {
			c.enabled = true;
		}
	}

	public void HideStatisticDialog () {
		StatisticDialog.Hide ();
		ShowMenuButtonsAndTitle ();
	}

	public void CloseSettings () {
		SettingsDialog.SetActive (false);
		ShowMenuButtonsAndTitle ();
	}
}
