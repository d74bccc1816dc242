using UnityEngine;
using SecPlayerPrefs;
using Xunit;

/// <summary>
/// Starting a level, the gesture weapons, the rocket and the lessons; then the rules they rest on:
/// world and zone, enemies scaled by world, the combo, the gesture window and the poor match.
/// </summary>
public class LevelStartAndGesturesTests : GameTest {

	// a level without lessons: the last lesson learned stops them all
	private static void StartLevel (int level) {
		Run ("prefs Level " + level, "prefs tesla_is_learned 1", "load GameScene", "frames 30");
	}

	private static EnemyScript Enemy (string name) {
		return Find<EnemyScript> (name);
	}

	[Fact]
	public void Job01_StartLevel () {
		Run ("prefs Level 5", "prefs energy 25.5", "prefs score 120.0", "frames 1", "load GameScene", "frames 2");
		string screen = Run ("screen");
		Assert.Contains ("Level: Game_world: 1 - Game_zone: 5", screen);
		Assert.Contains ("Hp: 120/120", screen);
		Assert.Contains ("Energy: 25", screen);
		Assert.Contains ("Power: 0", screen);
		Assert.Contains ("Score: 120", screen);
		// level 5: the laser is unlocked, the drill, uber laser and ultrasound are not yet
		Assert.True (EngineHost.Find ("LaserButton").activeSelf);
		Assert.False (EngineHost.Find ("DrillButton").activeSelf);
		Assert.False (EngineHost.Find ("UberLaserButton").activeSelf);
		Assert.False (EngineHost.Find ("UltraSoundButton").activeSelf);
		Assert.Equal (1f, Find<HealthScript> ("Gamma").hp);
		Assert.True (MusicControllerScript.instance.levelMusic.isPlaying);
		Assert.False (MusicControllerScript.instance.menuMusic.isPlaying);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("lvels_started"));
		AssertNoErrors ();
	}

	[Fact]
	public void Job02_GestureWeapons () {
		StartLevel (7);
		Run ("gesture GesturePlasmaShield 0.5", "frames 10");
		Assert.True (Find<PlasmaShieldScript> ("Shield").IsShieldOn);
		Run ("gesture GesturePlasmaShield 0.5", "frames 10");
		Assert.Contains ("Reloading: shield_overheated", Run ("screen"));

		Run ("gesture GestureGamma 0.5", "frames 280");
		Assert.True (Enemy ("Gamma").Dead);
		Run ("gesture GestureAlpha 0.5", "frames 260");
		Assert.True (Enemy ("Alpha").Dead);
		Run ("gesture GestureTriangle 0.5", "frames 320");
		Assert.True (Enemy ("Triangle").Dead);
		Run ("gesture GestureDrill 0.5", "frames 20");
		Assert.False (Enemy ("DrillEnemy").Dead);
		Run ("frames 130");
		Assert.True (Enemy ("DrillEnemy").Dead);
		Run ("gesture GestureUberLaser 0.5", "frames 30");
		Assert.True (Enemy ("ZigZag").Dead);

		// five kills at 10 points: 10 + 12 + 14 + 16 + 18
		string screen = Run ("screen");
		Assert.Contains ("Score: 70", screen);
		Assert.Contains ("Energy: 5", screen);
		Assert.Contains ("Combo: Game_combo: 2.0X", screen);
		LevelCompleteMenu stats = Find<LevelCompleteMenu> ("LevelComplete");
		Assert.Equal (5, stats.KilledEnemesCount);
		Assert.Equal (7, stats.CurrectGesturesCount);
		Assert.Equal (5, SecurePlayerPrefs.GetInt ("allKillsCount"));
		Run ("load MenuScene");
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("flamethrower_shots_count"));
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("drill_shots_count"));
		Assert.Equal (7, SecurePlayerPrefs.GetInt ("all_gestures_count"));
		AssertNoErrors ();
	}

	[Fact]
	public void Job03_Rocket () {
		Run ("prefs RocketPower 0.4");
		StartLevel (7);
		// the rocket leaves through the robot's own shield
		Run ("gesture GesturePlasmaShield 0.5", "frames 10", "gesture GestureRocket 0.5", "frames 10");
		Transform rocket = EngineHost.Find ("Rocket").transform;
		Assert.True (rocket.gameObject.activeSelf);
		Assert.Equal ("Smoke", rocket.GetChild (0).name);
		Run ("frames 230");
		// a direct hit of 0.4 and a quarter of it as splash on the only enemy
		Assert.Contains ("enemy Gamma Gamma hp 50%", Run ("screen"));
		Assert.False (rocket.gameObject.activeSelf);
		Assert.Null (EngineHost.Find ("Smoke").transform.parent);
		// many hits vary the hit sound around its start, not away from it
		AudioSource hit = SpecialEffectsHelper.Instance.rocketHitAudio;
		for (int i = 0; i < 30; i++)
			SpecialEffectsHelper.Instance.RocketHitExplosion (Vector3.zero);
		Assert.InRange (hit.pitch - Time.timeScale, -0.2f, 0.2f);
		Assert.InRange (hit.volume, 0.9f, 1.1f);
		AssertNoErrors ();
	}

	[Fact]
	public void Job13_Tutorials () {
		Run ("load GameScene", "frames 130");
		string screen = Run ("screen");
		Assert.Equal (0f, Time.timeScale);
		Assert.Contains ("Hint: shoot_flamethrower_tutoral", screen);
		Assert.True (EngineHost.Find ("FlamethrowerButton").activeSelf);
		Assert.Equal ("Gamma", SecurePlayerPrefs.GetString ("learning_gesture"));

		Run ("gesture GestureGamma 0.5", "frames 70");
		screen = Run ("screen");
		Assert.Equal (1f, Time.timeScale);
		Assert.DoesNotContain ("Hint:", screen);
		Assert.True (SecurePlayerPrefs.HasKey ("gamma_is_learned"));
		Assert.Equal ("", SecurePlayerPrefs.GetString ("learning_gesture"));
		AssertNoErrors ();
	}

	[Fact]
	public void Rule_WorldAndZoneFromLevel () {
		StartLevel (10);
		Assert.Contains ("Game_world: 1 - Game_zone: 10", Run ("screen"));
		StartLevel (11);
		Assert.Contains ("Game_world: 2 - Game_zone: 1", Run ("screen"));
		StartLevel (20);
		Assert.Contains ("Game_world: 2 - Game_zone: 10", Run ("screen"));
	}

	[Fact]
	public void Rule_EnemiesScaledByWorld () {
		// per world past the first: hp doubles, damage grows by half of the base (10 and 5)
		float[,] expected = { { 10, 1, 10, 5 }, { 11, 2, 15, 7.5f }, { 21, 4, 20, 10 } };
		for (int i = 0; i < 3; i++) {
			StartLevel ((int)expected[i, 0]);
			EnemyScript gamma = Enemy ("Gamma");
			Assert.Equal (expected[i, 1], gamma.GetComponent<HealthScript> ().hp);
			Assert.Equal (expected[i, 2], gamma.colliisionDamage);
			Assert.Equal (expected[i, 3], gamma.weapons[0].damag);
		}
	}

	[Fact]
	public void Rule_Combo () {
		StartLevel (7);
		// 0.2 a kill, the kill paid at the combo before it: 10 + 12 + 14
		Run ("click Robot OnEnemyKilling 10", "click Robot OnEnemyKilling 10", "click Robot OnEnemyKilling 10");
		string screen = Run ("screen");
		Assert.Contains ("Combo: Game_combo: 1.6X", screen);
		Assert.Contains ("Score: 36", screen);
		for (int i = 0; i < 18; i++)
			Run ("click Robot OnEnemyKilling 10");
		Assert.Contains ("Combo: Game_combo: MAX!", Run ("screen"));
		PlayerScript player = Find<PlayerScript> ("Robot");
		int score = int.Parse (player.ScoreLabel.text);
		Run ("click Robot OnEnemyKilling 10");
		Assert.Equal (score + 50, int.Parse (player.ScoreLabel.text));

		// the first enemy walks into the robot: the combo starts again
		Run ("frames 420");
		Assert.True (Enemy ("Gamma").Dead);
		Assert.Contains ("Combo: Game_combo: 1X", Run ("screen"));
		Run ("click Robot OnEnemyKilling 10");
		Assert.Equal (score + 60, int.Parse (player.ScoreLabel.text));
		AssertNoErrors ();
	}

	[Fact]
	public void Rule_GestureWindowAndPoorMatch () {
		StartLevel (7);
		LevelCompleteMenu stats = Find<LevelCompleteMenu> ("LevelComplete");
		Run ("gesture GestureAlpha 0.005");
		Assert.Equal (1, stats.MistakeGesturesCount);
		// within 0.1 s of the first: dropped, and the window is not restarted by them
		Run ("gesture GestureAlpha 0.5", "frames 5", "gesture GestureAlpha 0.5");
		Assert.Equal (0, stats.CurrectGesturesCount);
		Run ("frames 2", "gesture GestureAlpha 0.0051");
		Assert.Equal (1, stats.CurrectGesturesCount);
		Assert.Equal (1, stats.MistakeGesturesCount);
	}
}
