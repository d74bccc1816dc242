/*
 * Pause menu that freezes game time while visible, offers a rewarded video for energy when one is
 * ready, and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class PauseMenuScript :BaseUIMenu
{
    public int minAdsRevard;
    public int maxAdsRevard;
    public EarnedEnergyMenu energyEarnedMenu;

    public GameObject ShowAdvButton;
    public GameObject MainMenuBigBtn;
    public GameObject MainMenuSmallBtn;


    public void Show()
    {

        // Exactly one main-menu button is shown: the small one beside the ad button when a video
        // is ready, or the big one alone otherwise.
        if (Advertisement.isReady("rewardedVideoZone"))
        {
            ShowAdvButton.SetActive(true);
            MainMenuSmallBtn.SetActive(true);
            MainMenuBigBtn.SetActive(false);
        }
        else
        {
            ShowAdvButton.SetActive(false);
            MainMenuSmallBtn.SetActive(false);
            MainMenuBigBtn.SetActive(true);
        }
        base.Show();
    }

	public void ToMainMenu()
	{
        // hidden first, or Update freezes time again before the load
        Hide();
        // The pause left timeScale at 0, and without this reset the menu scene would load frozen.
        if (Time.timeScale != 1.0F)
            Time.timeScale = 1.0F;
        Application.LoadLevel("MenuScene");
        if (MusicControllerScript.instance != null)
        {
            MusicControllerScript.instance.StopLevelMusic();
        }
    }

    public void ShowAdv()
    {
        if (Advertisement.isReady("rewardedVideoZone"))
            Advertisement.Show("rewardedVideoZone", new ShowOptions
            {
                pause = true,
                resultCallback = (result) =>
                {
                    // Skipped or failed videos give nothing.
                    if (result == ShowResult.Finished)
                    {
 
						// The int Random.Range excludes its maximum: 5..10 + 1 yields 5–10.
						energyEarnedMenu.SetEarnedEnergyAmount(Random.Range(minAdsRevard,maxAdsRevard + 1));
                        energyEarnedMenu.Show();
                    }
                }
            });
    }

    void Update()
    {
        base.Update();
        // This is enforced every frame while the menu is visible, so anything that restores
        // timeScale during the pause is undone on the next frame.
        if (Time.timeScale > 0 && visible)
        {
            Time.timeScale = 0f;
        }
    }
}
