using UnityEngine;
using SecPlayerPrefs;

/// <summary>
/// Hint for the dynamic enemy lesson, shown by EnemyScript while time slows to a stop. Its id is
/// never stacked, so only its close button ends it.
/// </summary>
public class DynamicEnemyHintMenu : BaseUIMenu {

	// close button: the lesson is learned and time comes back to normal as after the other
	// lessons, even when the enemy's slow-down has not run out yet
	public void CloseHint () {
		SecurePlayerPrefs.SetInt ("dynamic_is_learned", 1);
		SecurePlayerPrefs.SetString ("learning_gesture", string.Empty);
		FindObjectOfType<GameHUDScript> ().RestoreTimeScale ();
		Hide ();
	}
}
