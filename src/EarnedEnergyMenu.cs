using UnityEngine;
using SecPlayerPrefs;

/// <summary>
/// Shows the energy a rewarded video paid. The energy is saved at once; the callers reload it
/// from the saved value.
/// </summary>
public class EarnedEnergyMenu : BaseUIMenu {
	public UILabel EarnedEnergyLabel;

	public void SetEarnedEnergyAmount (int amount) {
		EarnedEnergyLabel.text = "+" + amount;

		float energy = 0f;
		if (SecurePlayerPrefs.HasKey ("energy")) {
			energy = SecurePlayerPrefs.GetFloat ("energy");
		}
		SecurePlayerPrefs.SetFloat ("energy", energy + amount);
	}
}
