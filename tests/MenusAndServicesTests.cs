/*
 * Drives the game with GameTest's command strings and checks the results in scene objects, in
 * values saved under SecurePlayerPrefs and in the lines of EngineHost.Log. The small helpers read
 * a label's text, a menu's visible flag or the saved energy, or count log lines. WinLevel and Buy
 * chain commands. The steps in a test share the saved prefs, the current scene and the log, so
 * each assertion depends on the commands run before it and their order matters.
 */
using System;
using System.Linq;
using UnityEngine;
using SecPlayerPrefs;
using Xunit;

/// <summary>
/// The upgrade menu, rewarded ads, statistics, loading screen, music and analytics, from the
/// example's start.
/// </summary>
public class MenusAndServicesTests : GameTest {

	/// <summary>
	/// Compares against the label's text, so numbers are checked as strings such as "30" or "0".
	/// </summary>
	static string Label (string name) {
		return Find<UILabel> (name).text;
	}

	/// <summary>
	/// Reads BaseUIMenu.visible, the menu's own flag, rather than whether its GameObject is active.
	/// </summary>
	static bool Visible (string menu) {
		return Find<BaseUIMenu> (menu).visible;
	}

	/// <summary>
	/// Reads the saved value, not the on-screen label; tests check the label separately where it
	/// matters.
	/// </summary>
	static float Energy () {
		return SecurePlayerPrefs.GetFloat ("energy");
	}

	/// <summary>
	/// Counts only lines equal to the whole string, so a line that carries extra text is not
	/// counted.
	/// </summary>
	static int Count (string line) {
		return EngineHost.Log.Count (l => l == line);
	}

	// the level is won and its results menu shows
	static void WinLevel (string level) {
		// The Level pref is set before the scene loads so the scene picks it up; five frames let
		// it start, the two clicks play the win, and the last frame lets the results menu show.
		Run ("prefs Level " + level, "load GameScene", "frames 5", "click Robot StartWinAnimation", "click Robot LevelComplete", "frames 1");
	}

	/// <summary>
	/// Clicks run in the order given, and each purchase spends from the balance left by the one
	/// before.
	/// </summary>
	static void Buy (params string[] methods) {
		foreach (string method in methods)
			Run ("click UpgradeMenu " + method);
	}

	[Fact]
	public void Job09_UpgradeMenu () {
		// level 4 won: the upgrade tutorial opens the rocket tab, then the free first bundle
		Run ("prefs energy 450.0");
		WinLevel ("4");
		Run ("click LevelComplete Upgrade");
		Assert.True (Find<UIToggle> ("rocketToggle").value);
		// The close button's collider stays off while the tutorial runs; it comes back once the
		// thanks dialog is closed.
		Assert.False (Find<Collider> ("CloseBtn").enabled);
		Buy ("UpdgradePowerRocket", "OpenShopTab", "ShopTabOpened", "BuyBundle1");
		Assert.True (Visible ("ThxForBuy"));
		Assert.Equal (30, SecurePlayerPrefs.GetInt ("donat_currency"));
		Assert.Equal (525f, Energy ());
		Run ("key Escape");
		Assert.Equal ("30", Label ("DollarsLabel"));
		Assert.True (Find<Collider> ("CloseBtn").enabled);

		// HP: three upgrades in world 1, then the max dialog
		Buy ("UpdgradeHP", "UpdgradeHP", "UpdgradeHP", "UpdgradeHP");
		// Of the four clicks, three raise HP and the fourth opens HpMax; HP ends at 150.
		Assert.True (Visible ("HpMax"));
		Assert.Equal (150f, SecurePlayerPrefs.GetFloat ("HP"));
		Run ("key Escape");
		Buy ("UpdgradePowerShiled", "UpdgradeCooldownShiled", "UpdgradePowerLittleLaser", "UpdgradeCooldownLittleLaser",
			"UpdgradePowerFireThrower", "UpdgradeCooldownFireThrower", "UpdgradePowerMachineGun", "UpdgradeCooldownMachineGun",
			"UpdgradeCooldownRocket", "UpdgradePowerDrill", "UpdgradeCooldownDrill", "UpdgradeCooldownUberLaser",
			"UpdgradeBoostHp", "UpdgradeBoostSlow", "UpdgradeBoostFast",
			"AddQuickenergyShield", "AddQuickenergyLittleLaser", "AddQuickenergyFireThrower", "AddQuickenergyMachinegun",
			"AddQuickenergyRocket", "AddQuickenergyDrill", "AddQuickenergyUberLaser");
		// The whole list of purchases takes the energy to exactly zero, and the label follows.
		Assert.Equal (0f, Energy ());
		Assert.Equal ("0", Label ("EnergyLabel"));
		Assert.Equal (4f, SecurePlayerPrefs.GetFloat ("RocketPower"));
		Assert.Equal (9.5f, SecurePlayerPrefs.GetFloat ("RocketCooldown"));
		Assert.Equal (4, SecurePlayerPrefs.GetInt ("QuickDrillButtonsCount"));
		// Compared to three decimal places because the saved value is a float.
		Assert.Equal (2.2f, SecurePlayerPrefs.GetFloat ("SlowBoost"), 3);

		// ultrasound is bought with power: three shots, then the get-power dialog
		Buy ("AddQuickenergyUltraSound", "AddQuickenergyUltraSound", "AddQuickenergyUltraSound", "AddQuickenergyUltraSound");
		// Three purchases take the 30 power from the bundle down to 0, so the fourth opens
		// GetPower.
		Assert.Equal (6, SecurePlayerPrefs.GetInt ("QuickUltraSoundButtonsCount"));
		Assert.Equal (0, SecurePlayerPrefs.GetInt ("donat_currency"));
		Assert.True (Visible ("GetPower"));
		Run ("key Escape");
		// With energy at 0 this click opens GetEnergy, not HpMax, even though HP is already at its
		// world-1 cap.
		Buy ("UpdgradeHP");
		Assert.True (Visible ("GetEnergy"));
		Run ("key Escape");

		// tabs; a bundle bought with money answers unpaid
		Buy ("OpenLaserUpgrade");
		Assert.True (Find<UIToggle> ("laserToggle").value);
		Assert.False (Find<UIToggle> ("rocketToggle").value || Find<UIToggle> ("hpToggle").value);
		// Without SucceedNextPurchase the purchase is logged but not paid: no currency and no
		// thanks dialog.
		Buy ("BuyBundle2");
		Assert.Equal (1, Count ("purchase bundle2"));
		Assert.Equal (0, SecurePlayerPrefs.GetInt ("donat_currency"));
		Assert.False (Visible ("ThxForBuy"));
		AssertNoErrors ();
	}

	// a rewarded ad from a menu pays 5 to 9 energy through the earned-energy menu
	void Ad (string menu) {
		float before = Energy ();
		Run ("click " + menu + " ShowAdv");
		Assert.InRange (Energy () - before, 5f, 10f);
		Assert.True (Visible ("EarnedEnergy"));
		Run ("key Escape");
		Assert.False (Visible ("EarnedEnergy"));
	}

	[Fact]
	public void Job10_RewardedAds () {
		// Escape during play opens the pause menu.
		Run ("load GameScene", "frames 5", "key Escape");
		Ad ("PauseMenu");
		Run ("click PauseMenu Upgrade");
		Ad ("UpgradeMenu");
		// The label shows the energy cut down to a whole number.
		Assert.Equal (((int)Energy ()).ToString (), Label ("EnergyLabel"));
		Buy ("UpdgradeHP");
		Ad ("GetEnergy");
		Assert.Equal (((int)Energy ()).ToString (), Label ("EnergyLabel"));
		Run ("click LevelFailed Show");
		Ad ("LevelFailed");
		Run ("click Robot StartWinAnimation", "click Robot LevelComplete", "frames 1");
		Ad ("LevelComplete");
		// Each of the five ads is logged as its own line.
		Assert.Equal (5, Count ("ad rewardedVideoZone"));
		AssertNoErrors ();
	}

	[Fact]
	public void Job16_Statistics () {
		// Worked numbers: winRate is 6 completed of 8 started, 75%, and gestureAccuracy is 30 of
		// 30 + 10, 75%.
		Run ("prefs Level 6", "prefs lvels_started 8", "prefs allKillsCount 40", "prefs bossDefeatedCount 2",
			"prefs allShotsCount 120", "prefs allCurrectGestures 30", "prefs allMistakesGestures 10",
			"prefs allPointsEarned 250.0", "prefs score 1234.0", "frames 1", "click UI ShowStatisticDialog");
		Assert.True (Visible ("StatsDialog"));
		string screen = Run ("screen");
		foreach (string line in new[] { "lvlComplete: 6", "winRate: 75%", "kills: 40", "killsBoss: 2", "shots: 120",
			"gestureAccuracy: 75%", "energy: 250", "score: 1234" })
			Assert.Contains (line, screen);
		Run ("click StatsDialog ShareStatistc", "frames 1");
		// Single also checks that sharing logs exactly one line.
		string share = EngineHost.Log.Single (l => l.StartsWith ("share "));
		Assert.Contains ("https://play.google.com/store/apps/details?id=", share);
		// The shared line ends with the screen resolution.
		Assert.EndsWith ("| 1280x720", share);
		Run ("key Escape");
		Assert.False (Visible ("StatsDialog"));
		// Closing the dialog brings back the menu buttons.
		Assert.True (EngineHost.Find ("MenuButtons").activeSelf);
		AssertNoErrors ();
	}

	[Fact]
	public void Job17_LoadingScreen () {
		Run ("frames 1", "click UI StartGame", "frames 1");
		// StartGame passes through LoadingScene first.
		Assert.Equal ("LoadingScene", EngineHost.CurrentScene);
		Run ("frames 190");
		// After 190 frames the game has not loaded yet; it loads within 5 more frames.
		Assert.Equal ("LoadingScene", EngineHost.CurrentScene);
		// No saved hint index yet, so the first tip shows.
		Assert.Equal ("tip_0", Label ("HintLabel"));
		Assert.Equal (1.1f, EngineHost.Find ("StoryImage").transform.localScale.x, 3);
		Run ("frames 5");
		Assert.Equal ("GameScene", EngineHost.CurrentScene);
		AssertNoErrors ();
	}

	[Fact]
	public void Job18_MusicAndSfx () {
		// A mute pref of 1 means muted; the listener's volume follows the sfx volume.
		Run ("prefs Volume 0.5", "prefs VolumeMute 1", "prefs VolumeSfx 0.3", "prefs MuteSfx 1", "frames 2");
		MusicControllerScript music = MusicControllerScript.instance;
		string screen = Run ("screen");
		Assert.Contains ("music menuMusic: volume 0.5, muted", screen);
		Assert.Contains ("listener volume 0.3", screen);
		Assert.True (music.levelMusic.mute);
		Run ("click UI StartGame", "frames 200");
		screen = Run ("screen");
		// Only the level music is reported once the game runs.
		Assert.DoesNotContain ("music menuMusic", screen);
		Assert.Contains ("music levelMusic: volume 0.5, muted", screen);
		Run ("key Escape", "click PauseMenu ToMainMenu", "frames 2");
		Assert.Equal ("MenuScene", EngineHost.CurrentScene);
		Assert.False (music.levelMusic.isPlaying);
		Assert.Contains ("music menuMusic", Run ("screen"));
		// the menu scene's own player gave way to the kept one
		Assert.Same (music, MusicControllerScript.instance);
		Assert.Single (UnityEngine.Object.FindObjectsOfType<MusicControllerScript> ());
		// the paused game left time running, so the next game loads
		Run ("click UI StartGame", "frames 200");
		Assert.Equal ("GameScene", EngineHost.CurrentScene);
		AssertNoErrors ();
	}

	[Fact]
	public void Job20_Analytics () {
		Run ("frames 1");
		// Analytics starts once, on the first frame.
		Assert.Equal (1, Count ("analytics start"));
		Run ("prefs deathCount 2");
		WinLevel ("5");
		Assert.Equal (1, Count ("analytics lvl_5_complete {}"));
		Assert.Contains (EngineHost.Log, l => l.StartsWith ("analytics total_gesture_accuracy_5_lvl {accyracy="));
		// The deathCount saved before the level is reported with the level's events.
		Assert.Equal (1, Count ("analytics total_death_5_lvl {death_count=2}"));
		Run ("click UpgradeMenu Show");
		// Makes the next purchase succeed; bundle2 pays 100 power, bundle1 pays 30.
		UM_InAppPurchaseManager.SucceedNextPurchase ();
		Buy ("BuyBundle2");
		Assert.Equal (1, Count ("analytics transaction bundle2 2.99 USD"));
		Assert.Equal (100, SecurePlayerPrefs.GetInt ("donat_currency"));
		AssertNoErrors ();
	}

	[Fact]
	public void BoughtUpgradesImproveTheRobotsWeapons () {
		Run ("prefs energy 500.0", "load GameScene", "frames 5");
		PlayerScript player = Find<PlayerScript> ("Robot");
		PlasmaShieldScript shield = Find<PlasmaShieldScript> ("Shield");
		DrillWeapon drill = Find<DrillWeapon> ("Drill");
		MachineGunScript gun = player.machineGun.GetComponentInChildren<MachineGunScript> ();
		// Reads the five cooldowns fresh on each call, so before and after can be compared pair by
		// pair.
		Func<float[]> cooldowns = () => new[] { Find<WeaponLaserScript> ("LittleLaser").Cooldown, Find<FlamethrowerScript> ("Flamethrower").Cooldown,
			shield.Cooldown, gun.cooldownBetweenAttacks, drill.shootingRate };
		float[] before = cooldowns ();
		float shieldPower = shield.shieldActivationTime, drillPower = drill.damag;
		Run ("key Escape", "click PauseMenu Upgrade");
		Buy ("UpdgradeCooldownLittleLaser", "UpdgradeCooldownFireThrower", "UpdgradeCooldownShiled", "UpdgradeCooldownMachineGun",
			"UpdgradeCooldownDrill", "UpdgradePowerShiled", "UpdgradePowerDrill");
		// back to the pause menu, then to the game, which loads the upgrades
		Run ("key Escape", "key Escape");
		Assert.Equal (4.7f, Find<WeaponLaserScript> ("LittleLaser").Cooldown, 3);
		float[] after = cooldowns ();
		for (int i = 0; i < before.Length; i++)
			Assert.True (after[i] < before[i], "cooldown " + i + ": " + before[i] + " -> " + after[i]);
		Assert.True (shield.shieldActivationTime > shieldPower && drill.damag > drillPower);
		AssertNoErrors ();
	}

	[Fact]
	public void UpgradeCapsAndProgressColourCycle () {
		// SlowBoost 7.0 is past its cap, ShieldPower 4.9 is 0.1 below 5 and the laser cooldown 0.7
		// is above 0.5; the progress bar starts at 0.9 in colour 9.
		Run ("prefs Level 10", "prefs energy 500.0", "prefs ShieldPower 4.9", "prefs LittleLaserCooldown 0.7", "prefs SlowBoost 7.0",
			"prefs LittleLaserPowerProgress 0.9", "prefs CurrentLittleLaserPowerColor 9", "frames 1", "click UI ShowUpgradeMenu");
		// a saved value past its cap loads as the cap
		Assert.Equal ("MAX", Label ("slowBoostUpgradePriceLabel"));
		// level 10 is still world 1: three HP upgrades
		Buy ("UpdgradeHP", "UpdgradeHP", "UpdgradeHP", "UpdgradeHP");
		Assert.True (Visible ("HpMax"));
		Assert.Equal (150f, SecurePlayerPrefs.GetFloat ("HP"));
		Run ("key Escape");
		// shield power stops at 5, a cooldown at 0.5; the next click costs nothing
		Buy ("UpdgradePowerShiled", "UpdgradePowerShiled", "UpdgradeCooldownLittleLaser", "UpdgradeCooldownLittleLaser");
		Assert.Equal (5f, SecurePlayerPrefs.GetFloat ("ShieldPower"));
		Assert.Equal ("MAX", Label ("shieldPowerUpgradePriceLabel"));
		Assert.Equal (0.5f, SecurePlayerPrefs.GetFloat ("LittleLaserCooldown"));
		Assert.Equal ("MAX", Label ("littleLaserCooldownUpgradePriceLabel"));
		// From 500: the HP upgrades plus the priced shield and laser clicks add up to 130; the
		// clicks past a cap cost nothing.
		Assert.Equal (370f, Energy ());
		// a full bar starts over in the next colour; the tenth colour wraps to the first
		Buy ("UpdgradePowerLittleLaser");
		// Colour index 9 wraps to 0 on the purchase that fills the bar.
		Assert.Equal (0, SecurePlayerPrefs.GetInt ("CurrentLittleLaserPowerColor"));
		Assert.Equal (0.1f, Find<UIProgressBar> ("littleLaserPowerProgress").value, 3);
		Assert.Equal (new Color (105f / 255, 208f / 255, 1f, 1f), Find<UISprite> ("littleLaserPowerProgressOverlay").color);
		// an HP boost bought past 0.3 loads as saved, below its cap of 0.4
		Run ("prefs HpBoost 0.35", "key Escape", "click UI ShowUpgradeMenu");
		Buy ("UpdgradeBoostHp");
		// One purchase adds 0.015 here: 0.35 becomes 0.365.
		Assert.Equal (0.365f, SecurePlayerPrefs.GetFloat ("HpBoost"), 3);
		AssertNoErrors ();
	}

	[Fact]
	public void StatisticsRatios () {
		Run ("prefs Level 1", "prefs lvels_started 3", "prefs allCurrectGestures 2", "prefs allMistakesGestures 1",
			"prefs allPointsEarned 12.9", "prefs score 99.99", "frames 1", "click UI ShowStatisticDialog");
		string screen = Run ("screen");
		// Worked numbers: 1 of 3 is 33%, 2 of 3 rounds to 67%, while energy 12.9 and score 99.99
		// are cut to 12 and 99.
		foreach (string line in new[] { "winRate: 33%", "gestureAccuracy: 67%", "energy: 12", "score: 99" })
			Assert.Contains (line, screen);
		// nothing started, no gestures: 0%, not a division by zero
		Run ("key Escape", "prefs lvels_started 0", "prefs allCurrectGestures 0", "prefs allMistakesGestures 0", "click UI ShowStatisticDialog");
		Assert.Equal ("0%", Label ("winRate"));
		Assert.Equal ("0%", Label ("gestureAccuracy"));
		AssertNoErrors ();
	}

	[Fact]
	public void LoadingTipsCycle () {
		Run ("prefs current_hint_index 20", "load LoadingScene", "frames 1");
		Assert.Equal ("tip_20", Label ("HintLabel"));
		// Index 20 shows tip_20 and the saved index goes back to 0, so the next load shows tip_0
		// and saves 1.
		Assert.Equal (0, SecurePlayerPrefs.GetInt ("current_hint_index"));
		Run ("load LoadingScene", "frames 1");
		Assert.Equal ("tip_0", Label ("HintLabel"));
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("current_hint_index"));
		AssertNoErrors ();
	}

	[Fact]
	public void PurchaseAnsweredUnpaid () {
		Run ("frames 1", "click UI ShowUpgradeMenu", "click UpgradeMenu OpenShopTab");
		Buy ("BuyBundle3", "BuyBundle3");
		// Both unpaid clicks are logged, and the currency key is never written.
		Assert.Equal (2, Count ("purchase bundle3"));
		Assert.False (SecurePlayerPrefs.HasKey ("donat_currency"));
		Assert.False (Visible ("ThxForBuy"));
		// the unpaid answers left no handler behind: a paid bundle counts once
		UM_InAppPurchaseManager.SucceedNextPurchase ();
		Buy ("BuyBundle1");
		Assert.Equal (30, SecurePlayerPrefs.GetInt ("donat_currency"));
		// The paid bundle1 leaves the energy at 100.
		Assert.Equal (100f, Energy ());
		Run ("key Escape");
		Assert.Equal ("30", Label ("DollarsLabel"));
		AssertNoErrors ();
	}
}
