using System;
using System.IO;
using UnityEngine;
using SecPlayerPrefs;
using Xunit;

/// <summary>
/// Death, level complete, the back key and pause, quick shots and the rate dialog.
/// </summary>
public class GameFlowTests : GameTest {

	private static bool Shown (string menu) {
		return Find<BaseUIMenu> (menu).visible;
	}

	private static bool Enabled (string button) {
		return Find<Collider> (button).enabled;
	}

	// runs frames until the condition holds (a level is over in about 2400 frames)
	private static void RunUntil (Func<bool> done) {
		for (int i = 0; i < 4000 && !done (); i += 10)
			Run ("frames 10");
	}

	// a level without lessons: the robot dies at 100 HP, walks through to the win at 5000
	private static void Play (int level, string hp) {
		Run ("prefs tesla_is_learned 1", "prefs HP " + hp, "prefs Level " + level, "load GameScene");
	}

	private static void Win (int level) {
		Play (level, "5000.0");
		RunUntil (() => Shown ("LevelComplete") || Shown ("RateDialog"));
	}

	[Fact]
	public void Job07_Death () {
		Play (5, "100.0");
		RunUntil (() => Shown ("DeadMenu"));
		string screen = Run ("screen");
		Assert.Contains ("Hp: 0/100", screen);
		Assert.Contains ("PriceLabel: 3", screen);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("deathCount"));
		// no power: the get-power dialog
		Run ("click DeadMenu Continue", "frames 1");
		Assert.True (Shown ("GetPower"));
		Assert.True (Find<PlayerScript> ("Robot").Dead);
		Run ("click Robot RestartButtonPressed", "frames 200");
		Assert.Equal ("GameScene", EngineHost.CurrentScene);
		// power bought in the shop from the pause menu pays the next continue
		Run ("key Escape", "click PauseMenu Upgrade");
		UM_InAppPurchaseManager.SucceedNextPurchase ();
		Run ("click UpgradeMenu BuyBundle1", "key Escape", "key Escape", "key Escape");
		RunUntil (() => Shown ("DeadMenu"));
		Run ("click DeadMenu Continue", "frames 1");
		screen = Run ("screen");
		Assert.Contains ("Power: 27", screen);
		Assert.Contains ("Hp: 100/100", screen);
		Assert.False (Shown ("DeadMenu"));
		Assert.False (Find<PlayerScript> ("Robot").Dead);
		Assert.Equal (27, SecurePlayerPrefs.GetInt ("donat_currency"));
		Assert.Equal (6, Find<DeadMenuScript> ("DeadMenu").ContinuePrice);
		AssertNoErrors ();
	}

	[Fact]
	public void Job08_LevelComplete () {
		// no screenshot left from an earlier run
		File.Delete (Path.Combine (Application.persistentDataPath, "tmp_screenshot.png"));
		Play (10, "5000.0");
		Run ("frames 150", "gesture GestureGamma 0.9", "frames 120", "gesture GestureAlpha 0.9");
		RunUntil (() => Shown ("RateDialog"));
		Assert.Equal (11, SecurePlayerPrefs.GetInt ("Level"));
		Assert.Equal (2f, SecurePlayerPrefs.GetFloat ("tesla_gun_dmg"));
		Assert.Equal (22f, SecurePlayerPrefs.GetFloat ("score"));
		// the rate dialog closed by the back key: the results with their preview
		Run ("key Escape", "frames 90");
		string screen = Run ("screen");
		Assert.Contains ("menus: LevelComplete", screen);
		Assert.Contains ("scoreEarnedLabel: +20", screen);
		Assert.Contains ("moneyEarnedLabel: +2", screen);
		Assert.Contains ("maxComboLabel: X1.4", screen);
		Assert.Contains ("screenshotPrview: picture 720x720", screen);
		Assert.True (Find<LevelCompleteMenu> ("LevelComplete").ScreenshotPreviewAnimator.GetBool ("visible"));
		Run ("click LevelComplete ShareRecord", "frames 1", "click LevelComplete ShowLeadBoard");
		// the record: level and score, the Play Store link and the screenshot
		Assert.Contains (EngineHost.Log, line => line.StartsWith ("share ") && line.Contains ("10 levels") && line.Contains ("22 scores")
			&& line.Contains ("https://play.google.com/store/apps/details?id=") && line.EndsWith (" | 1280x720"));
		Assert.Contains ("leaderboard leaderboard_best_scores", EngineHost.Log);
		Assert.Equal (UM_ConnectionState.CONNECTED, UM_GameServiceManager.instance.ConnectionSate);
		AssertNoErrors ();
	}

	[Fact]
	public void Job11_BackKeyAndPause () {
		Play (5, "100.0");
		Run ("frames 30", "key Escape");
		float x = Scenes.Robot.transform.position.x;
		Run ("frames 30");
		Assert.True (Shown ("PauseMenu"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (x, Scenes.Robot.transform.position.x);
		Assert.False (Enabled ("LaserButton"));
		Run ("click PauseMenu Resume", "frames 1");
		Assert.False (Shown ("PauseMenu"));
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Enabled ("LaserButton"));
		Run ("key Escape");
		Assert.True (Shown ("PauseMenu"));
		// the main menu: back asks to exit, back again closes the question
		Run ("load MenuScene", "frames 1", "key Escape");
		Assert.True (Shown ("ExitConfirm"));
		Run ("key Escape");
		Assert.False (Shown ("ExitConfirm"));
		AssertNoErrors ();
	}

	[Fact]
	public void Job12_QuickShots () {
		Play (5, "100.0");
		// the dialog was never shown: its button's script fails, which is reported, and play goes on
		Assert.Contains ("Exception: System.NullReferenceException", Run ("click NoQuickShot GoToUpgrade"));
		Run ("prefs QuickRocketButtonsCount 0", "frames 150", "click HUD QuickFlamethrower", "frames 1");
		Assert.Contains ("FlamethrowerCount: 2", Run ("screen"));
		Assert.Equal (2, SecurePlayerPrefs.GetInt ("QuickFireThrowerButtonsCount"));
		// none left: the run-out dialog over paused time, its button opens the rocket's tab
		Run ("click HUD QuickRocket", "frames 1");
		Assert.True (Shown ("NoQuickShot"));
		Assert.Equal (0f, Time.timeScale);
		Assert.False (Enabled ("RocketButton"));
		Run ("click NoQuickShot GoToUpgrade", "frames 1");
		UpgradeMenuScript upgrade = Find<UpgradeMenuScript> ("UpgradeMenu");
		Assert.True (upgrade.visible);
		Assert.True (upgrade.rocketToggle.value);
		Assert.False (Shown ("NoQuickShot"));
		Run ("key Escape", "frames 1");
		Assert.False (upgrade.visible);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Enabled ("RocketButton"));
		AssertNoErrors ();
	}

	[Fact]
	public void Job19_RateDialog () {
		Win (10);
		Assert.True (Shown ("RateDialog"));
		Run ("click RateDialog Rate", "frames 1");
		Assert.Contains (EngineHost.Log, line => line.StartsWith ("url market://details?id="));
		Assert.True (Shown ("LevelComplete"));
		Assert.False (Shown ("RateDialog"));
		// rated: kept away at level 20
		Win (20);
		Assert.True (Shown ("LevelComplete"));
		Assert.False (Shown ("RateDialog"));
		AssertNoErrors ();
	}

	// ---- rules ----

	[Fact]
	public void BackKey_GameMenus () {
		Play (5, "100.0");
		UpgradeMenuScript upgrade = Find<UpgradeMenuScript> ("UpgradeMenu");
		// upgrade over pause: back to the pause menu, then to the game
		Run ("frames 30", "key Escape", "click PauseMenu Upgrade", "key Escape");
		Assert.False (upgrade.visible);
		Assert.True (Shown ("PauseMenu"));
		Assert.Equal (0f, Time.timeScale);
		Run ("key Escape");
		Assert.False (Shown ("PauseMenu"));
		Assert.Equal (1f, Time.timeScale);
		// dead: terminal; upgrade and get-power opened from it come back to it
		RunUntil (() => Shown ("DeadMenu"));
		Run ("key Escape", "click DeadMenu Upgrade", "key Escape");
		Assert.False (upgrade.visible);
		Assert.True (Shown ("DeadMenu"));
		Run ("click DeadMenu Continue", "key Escape", "key Escape");
		Assert.False (Shown ("GetPower"));
		Assert.True (Shown ("DeadMenu"));
		Assert.False (Shown ("PauseMenu"));
		// failed: terminal, upgrade comes back to it
		Run ("click LevelFailed Show", "click LevelFailed Upgrade", "key Escape", "key Escape");
		Assert.False (upgrade.visible);
		Assert.True (Shown ("LevelFailed"));
		Assert.False (Shown ("PauseMenu"));
		// complete: the same
		Win (5);
		Run ("click LevelComplete Upgrade", "key Escape", "key Escape");
		Assert.False (upgrade.visible);
		Assert.True (Shown ("LevelComplete"));
		Assert.False (Shown ("PauseMenu"));
		AssertNoErrors ();
	}

	[Fact]
	public void BackKey_MainMenu () {
		Run ("frames 1", "click UI ShowSettings", "click CreditsDialog Show");
		Assert.False (Enabled ("Leaderboard"));
		Assert.False (Enabled ("Credits"));
		Run ("key Escape");
		Assert.False (Shown ("CreditsDialog"));
		Assert.True (Enabled ("Leaderboard"));
		Assert.True (Enabled ("Credits"));
		Run ("key Escape");
		Assert.False (EngineHost.Find ("Settings").activeSelf);
		Assert.True (EngineHost.Find ("MenuButtons").activeSelf);
		// statistics keep the social buttons; upgrade disables them until it closes
		Run ("click UI ShowStatisticDialog");
		Assert.True (Enabled ("Leaderboard"));
		Run ("key Escape", "click UI ShowUpgradeMenu");
		Assert.False (Shown ("StatsDialog"));
		Assert.False (Enabled ("Leaderboard"));
		Run ("key Escape");
		Assert.False (Shown ("UpgradeMenu"));
		Assert.True (Enabled ("Leaderboard"));
		Assert.True (EngineHost.Find ("MenuButtons").activeSelf);
		// the exit confirm empties the stack: the main screen again, the next back asks again
		Run ("key Escape");
		Assert.True (Shown ("ExitConfirm"));
		Assert.False (Enabled ("Leaderboard"));
		Run ("key Escape");
		Assert.False (Shown ("ExitConfirm"));
		Assert.True (Enabled ("Leaderboard"));
		Run ("key Escape");
		Assert.True (Shown ("ExitConfirm"));
		AssertNoErrors ();
	}

	[Fact]
	public void PauseResumesTime () {
		// level 1: the first lesson stops time; pause and resume keep it stopped
		Run ("load GameScene", "frames 240");
		Assert.Equal (0f, Time.timeScale);
		Run ("key Escape", "key Escape", "frames 1");
		Assert.Equal (0f, Time.timeScale);
		// paused while time comes back after the lesson: resumes at normal speed
		Run ("gesture GestureGamma 0.9", "frames 20");
		Assert.InRange (Time.timeScale, 0.01f, 0.99f);
		Run ("key Escape", "frames 120", "key Escape");
		Assert.Equal (1f, Time.timeScale);
		// paused in slow motion: resumes in slow motion
		Run ("click Robot SlowMotion", "key Escape", "frames 30");
		Assert.Equal (0f, Time.timeScale);
		Run ("key Escape");
		Assert.Equal (0.5f, Time.timeScale);
		AssertNoErrors ();
	}

	[Fact]
	public void LevelComplete_RateAndTutorial () {
		// level 4: the upgrade tutorial, the back key off, energy for an upgrade
		Win (4);
		Assert.True (Shown ("LevelComplete"));
		Assert.True (EngineHost.Find ("UpgradeTutorial").activeSelf);
		Assert.True (Find<UpgradeMenuScript> ("UpgradeMenu").showTutorial);
		Assert.Equal (40f, SecurePlayerPrefs.GetFloat ("energy"));
		// the tutorial's upgrade menu can't be left by the back key
		Run ("click LevelComplete Upgrade", "key Escape");
		Assert.True (Shown ("UpgradeMenu"));
		// tutorial done: level 4 again shows none and gives nothing
		Run ("prefs upgrade_tutorial_complete 1", "prefs energy 10.0");
		Win (4);
		Assert.False (EngineHost.Find ("UpgradeTutorial").activeSelf);
		Assert.True (Find<EscHandler> ("EscHandler").enabled);
		Assert.Equal (10f, SecurePlayerPrefs.GetFloat ("energy"));
		// every tenth level: the rate dialog first; declined, the results and never again
		Win (20);
		Assert.True (Shown ("RateDialog"));
		Assert.False (Shown ("LevelComplete"));
		Run ("click RateDialog Decline", "frames 1");
		Assert.True (Shown ("LevelComplete"));
		Assert.True (SecurePlayerPrefs.HasKey ("dont_remind_rate"));
		Win (30);
		Assert.False (Shown ("RateDialog"));
		AssertNoErrors ();
	}
}
