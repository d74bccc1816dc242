/*
 * Offers energy either from a rewarded video or through the shop, laying out its buttons by
 * whether the rewardedVideoZone ad is ready and granting a random energy amount when a view
 * finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GetEnergyDialog : BaseUIMenu 
{	
	public int minAdsRevard;
	public int maxAdsRevard;

	public EarnedEnergyMenu energyEarnedMenu;
	public UpgradeMenuScript UpgradeMenu;

	public GameObject showAdvButton;
	public GameObject toShopButton;
	public GameObject toShopCenterButton;

	public void Show()
	{
		// Ready: the ad button plus a side shop button. Not ready: only the centered shop button.
		if(Advertisement.isReady("rewardedVideoZone"))
		{
			showAdvButton.SetActive(true);
			toShopButton.SetActive(true);
			toShopCenterButton.SetActive(false);
		}
		else
		{
			showAdvButton.SetActive(false);
			toShopButton.SetActive(false);
			toShopCenterButton.SetActive(true);
		}

		base.Show();
	}
	
	public void ShowAdv()
	{
		// Readiness is checked again because the ad can become unavailable after the dialog was
		// shown.
		if(Advertisement.isReady("rewardedVideoZone"))
		{
			Advertisement.Show("rewardedVideoZone", new ShowOptions{
				pause = true,
				resultCallback = result => {
					switch (result)
					{
					case ShowResult.Failed:
						break;
					case ShowResult.Skipped:
						break;
					case ShowResult.Finished:
						// Random.Range with int arguments excludes the maximum, so with the + 1 the
						// reward is from minAdsRevard to maxAdsRevard. Failed and skipped views give
						// nothing.
						energyEarnedMenu.SetEarnedEnergyAmount(Random.Range(minAdsRevard, maxAdsRevard + 1));
						energyEarnedMenu.Show();
						UpgradeMenu.Refresh();
						break;	
					}
				}});
		}
	}
}
