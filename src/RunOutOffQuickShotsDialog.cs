/*
 * A dialog that sends the player from a spent quick shot to its upgrade page: GoToUpgrade compares
 * quickShotName against eight fixed names and, on a match, shows UpgradeMenu and opens that
 * weapon's page.
 */
using UnityEngine;

public class RunOutOffQuickShotsDialog : BaseUIMenu {
    public UpgradeMenuScript UpgradeMenu;

    public string quickShotName;
    /// <summary>
    /// quickShotName must be set before this runs. The comparison is exact and case-sensitive, so a
    /// name outside the eight listed opens nothing and never calls Show on the upgrade menu.
    /// </summary>
    public void GoToUpgrade() {
        if (quickShotName.Equals("flamethrower"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenFlamethrowerUpgrade();
        }
        if (quickShotName.Equals("shield"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenShieldUpgrade();
        }
        if (quickShotName.Equals("rocket"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenRocketUpgrade();
        }
        if (quickShotName.Equals("machinegun"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenMachGunUpgrade();
        }
        if (quickShotName.Equals("laser"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenLaserUpgrade();
        }
        if (quickShotName.Equals("drill"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenDrillUpgrade();
        }
        if (quickShotName.Equals("uberlaser"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenUberLaserUpgrade();
        }
        if (quickShotName.Equals("ultrasound"))
        {
            UpgradeMenu.Show();
            UpgradeMenu.OpenUltrasoundUpgrade();
        }
    }
}
