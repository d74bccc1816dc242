using UnityEngine;
using SecPlayerPrefs;

/// <summary>
/// Hint for the dynamic enemy lesson, shown by EnemyScript while time slows to a stop. Its id is
/// never stacked, so only its close button ends it.
/// </summary>
public class DynamicEnemyHintMenu : BaseUIMenu {

	// close button: the lesson is learned and time runs normally again
	public void CloseHint () {
		SecurePlayerPrefs.SetInt ("dynamic_is_learned", 1);
		SecurePlayerPrefs.SetString ("learning_gesture", string.Empty);
		SpecialEffectsHelper.SlowMotion (1f);
		Hide ();
	}
}
