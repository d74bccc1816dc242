/*
 * Failure screen whose buttons depend on whether a rewarded video is ready, and which grants a
 * random energy amount when such a video is watched to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class LevelFailedScript : BaseUIMenu
{
    public int minAdsRevard;
    public int maxAdsRevard;
    /// <summary>
    /// With a video ready, the ad button and the regular upgrade button appear and the centered
    /// upgrade button is hidden; without one, the centered upgrade button takes their place.
    /// Readiness is checked once per call, so the layout reflects the moment the screen opens.
    /// </summary>
    public void Show()
    {
        if (Advertisement.isReady("rewardedVideoZone"))
        {
            showAdvButton.SetActive(true);
	    toUpgradeButton.SetActive(true);
	    toUpgradeCenterButton.SetActive(false);
        }
        else
        {
            showAdvButton.SetActive(false);
	    toUpgradeButton.SetActive(false);
	    toUpgradeCenterButton.SetActive(true);
        }
        base.Show();

    }
    public GameObject showAdvButton;
    public GameObject toUpgradeButton;
    public GameObject toUpgradeCenterButton;
    public void ShowAdv()
    {

        if (Advertisement.isReady("rewardedVideoZone"))
        {
            Advertisement.Show("rewardedVideoZone", new ShowOptions
            {
                pause = true,
                resultCallback = result =>
                {
                    switch (result)
                    {
                        case ShowResult.Finished:

                            // Only a finished video pays out. The int Random.Range excludes its
                            // maximum, hence maxAdsRevard + 1.
                            energyEarnedMenu.SetEarnedEnergyAmount(Random.Range(minAdsRevard, maxAdsRevard + 1));
                            energyEarnedMenu.Show();

                            break;
                        case ShowResult.Skipped:


                            break;
                        case ShowResult.Failed:

                            break;
                    }
                }
            });
        }
    }

    public EarnedEnergyMenu energyEarnedMenu;
	/// <summary>
	/// Loads the menu scene first, then stops level music only when a music controller instance
	/// exists.
	/// </summary>
	public void ToMainMenu()
	{
        Application.LoadLevel("MenuScene");
		if (MusicControllerScript.instance != null) {
			MusicControllerScript.instance.StopLevelMusic ();
		}
	}
}
