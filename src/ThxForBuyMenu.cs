/*
 * A purchase thank-you dialog: SetBoughtAmount fills the power and energy labels, and Show opens
 * the dialog and plays the AudioSource cached in Start, so Start must run first.
 */
using UnityEngine;

public class ThxForBuyMenu : BaseUIMenu {
    public UILabel EarnedEnergyLabel;
    public UILabel EarnedPowerLabel;

    private AudioSource showAudio;

	void Start () {
        base.Start();
        showAudio = GetComponent<AudioSource>();
	}

    public void SetBoughtAmount(int power, int energy) {
        EarnedPowerLabel.text = power.ToString();
        EarnedEnergyLabel.text = energy.ToString();
    }

    public void Show() {
        base.Show();
        showAudio.Play();
    }
}
