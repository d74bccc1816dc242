using UnityEngine;

/// <summary>
/// Shown when the robot dies. Its continue button calls PlayerScript.ContinueButtonPresssed, which
/// pays ContinuePrice in power and raises it by 3, and hides the menu.
/// </summary>
public class DeadMenuScript : BaseUIMenu {
	public UILabel PriceLabel;

	private int continuePrice = 3;

	public int ContinuePrice {
		get { return continuePrice; }
		set { continuePrice = value; }
	}

	public void Show () {
		PriceLabel.text = continuePrice.ToString ();
		base.Show ();
	}
}
