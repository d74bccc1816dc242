using System;
using System.Linq;
using UnityEngine;
using SecPlayerPrefs;
using Xunit;

/// <summary>
/// Ultrasound, tesla gun, enemies fighting back, dynamic enemies and bosses, then the rules they
/// rest on: HealthScript, the shield cycle and the machine-gun burst. The level is Gamma, Alpha,
/// Triangle, DrillEnemy, ZigZag, Dynamic, Gamma, Triangle, Boss.
/// </summary>
public class EnemiesAndSpecialWeaponsTests : GameTest {

	// Level 7 (world 1); a learned tesla skips every lesson.
	private static PlayerScript StartLevel (string maxHp = "100.0") {
		Run ("prefs Level 7", "prefs tesla_is_learned 1", "prefs HP " + maxHp, "load GameScene", "frames 2");
		return Find<PlayerScript> ("Robot");
	}

	// Runs frames until the condition holds, at most max of them.
	private static bool Until (Func<bool> condition, int max = 2400) {
		for (int i = 0; i < max && !condition (); i++)
			Run ("frames 1");
		return condition ();
	}

	// A living enemy on screen beyond the robot's fire range, where the weapons aim.
	private static EnemyScript Target (string name) {
		GameObject go = EngineHost.Find (name);
		if (go == null || !go.activeSelf)
			return null;
		EnemyScript enemy = go.GetComponent<EnemyScript> ();
		bool inRange = go.transform.position.x > Find<PlayerScript> ("Robot").fireRange.position.x;
		return enemy.IsOnCamera && !enemy.Dead && inRange ? enemy : null;
	}

	// The drag command's screen point over a world point.
	private static string At (Vector3 position) {
		Vector3 p = Camera.main.WorldToScreenPoint (position);
		return (int)p.x + " " + (int)p.y;
	}

	[Fact]
	public void Job04_UltraSound () {
		StartLevel ();
		Run ("frames 240");
		EnemyScript gamma = Target ("Gamma"), alpha = Target ("Alpha");
		Assert.True (gamma != null && alpha != null);
		// the kill time is 1.5 s
		Run ("click HUD QuickUltraSound", "frames 85");
		Assert.False (gamma.Dead || alpha.Dead);
		Assert.Contains ("UltraSoundCount: 2", Run ("screen"));
		Run ("frames 10");
		Assert.True (gamma.Dead && alpha.Dead);
		Assert.Equal ("ultraSound", alpha.KilledByWeapon);
		// 10, then 10 at combo 1.2
		Assert.Contains ("Score: 22", Run ("screen"));
		AssertNoErrors ();
	}

	[Fact]
	public void Job05_TeslaGun () {
		StartLevel ("1000.0");
		GeneratorScript generator = Find<GeneratorScript> ("Robot");
		Run ("frames 60");
		EnemyScript gamma = Target ("Gamma");
		Run ("drag " + At (gamma.transform.position) + " 30");
		Assert.Equal (1f, gamma.GetComponent<HealthScript> ().CurrentHpPercent);

		Assert.True (Until (() => generator.inBurstMode));
		EnemyScript triangle = Target ("Triangle");
		HealthScript hp = triangle.GetComponent<HealthScript> ();
		Run ("drag 100 700 30");
		Assert.Equal (1f, hp.CurrentHpPercent);
		Run ("drag " + At (triangle.transform.position) + " 30");
		Assert.InRange (hp.CurrentHpPercent, 0.3f, 0.7f);
		// the beam's loop sound ends with the beam
		Assert.False (Find<AudioSource> ("TeslaLoop").isPlaying);
		Run ("drag " + At (triangle.transform.position) + " 40");
		Assert.True (triangle.Dead);
		Assert.Equal ("TeslaGun", triangle.KilledByWeapon);
		AssertNoErrors ();
	}

	[Fact]
	public void Job06_EnemiesFightBack () {
		PlayerScript player = StartLevel ("60.0");
		bool shotHit = false;
		Func<Func<bool>, bool> until = done => Until (() => {
			shotHit |= player.CurrentHp % 10f == 5f;
			return done ();
		});
		Run ("frames 10", "gesture GestureGamma 0.9");
		Assert.True (until (() => EngineHost.Find ("Gamma").GetComponent<EnemyScript> ().Dead));
		Assert.Contains ("Combo: Game_combo: 1.2X", Run ("screen"));

		// contact: 10 off, the combo back to 1, smoke under 85%
		Assert.True (until (() => Target ("Alpha") != null));
		EnemyScript alpha = Target ("Alpha");
		float before = player.CurrentHp;
		Assert.True (until (() => alpha.Dead));
		Assert.False (alpha.KilledByShot);
		Assert.True (player.CurrentHp <= before - 10f);
		Assert.Contains ("Combo: Game_combo: 1X", Run ("screen"));
		Assert.True (Find<ParticleSystem> ("Smoke80").isPlaying);
		Assert.Equal (player.CurrentHp / 60f, Find<UIProgressBar> ("HpBar").value);

		// the shield takes the contact and the shots
		Assert.True (until (() => Target ("Triangle") != null));
		Transform triangle = Target ("Triangle").transform;
		Assert.True (until (() => triangle.position.x - player.transform.position.x < 2.2f));
		Run ("click HUD QuickShield");
		before = player.CurrentHp;
		Assert.True (until (() => triangle.GetComponent<EnemyScript> ().Dead));
		Assert.Equal (before, player.CurrentHp);

		Assert.True (until (() => shotHit));
		Assert.Contains (EngineHost.Objects, o => o.name == "EnemyBullet" && o.GetComponent<ShotScript> ().isEnemyShot);
		AssertNoErrors ();
	}

	// Plays a level until the dynamic enemy shows the symbol, then kills it with that gesture.
	// Gives the robot's HP when the gesture came.
	private static float KillDynamic (string symbol, string gesture) {
		PlayerScript player = StartLevel ("1000.0");
		Assert.True (Until (() => Target ("Dynamic") != null && Target ("Dynamic").gestureType == symbol));
		EnemyScript dynamic = Target ("Dynamic");
		float hp = player.CurrentHp;
		Run ("gesture " + gesture + " 0.9");
		Assert.True (Until (() => dynamic.Dead, 200));
		Assert.True (dynamic.KilledByShot);
		Assert.Equal (symbol, dynamic.gestureType);
		return hp;
	}

	[Fact]
	public void Job14_DynamicEnemies () {
		KillDynamic ("Gamma", "GestureGamma");
		Assert.Equal (0.5f, Time.timeScale);

		KillDynamic ("Triangle", "GestureTriangle");
		Assert.True (Find<Animator> ("Robot").GetBool ("flying"));
		Assert.True (Find<PlasmaShieldScript> ("Shield").IsShieldOn);
		// the jetpack lifts the robot; after the flight it lands and walks on
		Transform robot = Find<Transform> ("Robot");
		Assert.True (Until (() => robot.position.y > 0.3f, 60));
		Assert.True (Until (() => !Find<Animator> ("Robot").GetBool ("flying") && robot.position.y < 0.01f, 120));
		float x = robot.position.x;
		Run ("frames 60");
		Assert.InRange (robot.position.y, -0.01f, 0.01f);
		Assert.True (robot.position.x > x + 0.5f);

		// heals 10% of the 1000
		float before = KillDynamic ("Alpha", "GestureAlpha");
		Assert.True (Find<PlayerScript> ("Robot").CurrentHp >= before + 90f);
		AssertNoErrors ();
	}

	[Fact]
	public void Job15_Bosses () {
		StartLevel ("1000.0");
		Run ("prefs tesla_gun_dmg 600.0");
		Assert.True (Until (() => Target ("Boss") != null));
		EnemyScript boss = Target ("Boss");
		HealthScript hp = boss.GetComponent<HealthScript> ();
		// spawned last, the boss draws above every enemy before it, reused ones too
		int bossOrder = boss.GetComponent<Renderer> ().sortingOrder;
		Assert.All (UnityEngine.Object.FindObjectsOfType<EnemyScript> ().Where (e => e != boss),
			e => Assert.True (e.GetComponent<Renderer> ().sortingOrder < bossOrder, e.name));
		// the tesla takes 10 a frame, a boss at most 0.5 of its 20
		Run ("drag " + At (boss.transform.position) + " 10");
		Assert.InRange (hp.CurrentHpPercent, 0.74f, 0.99f);

		Run ("gesture GestureUberLaser 0.9", "frames 20");
		Assert.False (boss.Dead);
		Run ("frames 15");
		Assert.True (boss.Dead);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("bossDefeatedCount"));
		Assert.True (SecurePlayerPrefs.GetFloat ("energy") >= 1f);
		AssertNoErrors ();
	}

	[Fact]
	public void HealthScript_DelayedHitsBossCapsAndTheDead () {
		StartLevel ("1000.0");
		HealthScript gamma = Find<HealthScript> ("Gamma");
		gamma.Damage (0.25f, 0.5f);
		Run ("frames 20");
		Assert.Equal (1f, gamma.CurrentHpPercent);
		// a second hit lands the pending one first
		gamma.Damage (0.25f, 0.5f);
		Assert.Equal (0.75f, gamma.CurrentHpPercent);
		Run ("frames 31");
		Assert.Equal (0.5f, gamma.CurrentHpPercent);
		// an immediate hit lands the pending one too, and that isn't dealt again later
		gamma.Damage (0.25f, 0.5f);
		gamma.Damage (0.1f);
		Run ("frames 31");
		Assert.Equal (0.15f, gamma.CurrentHpPercent, 4);
		gamma.Damage (1f);
		gamma.Damage (1f);
		Assert.Contains ("Score: 10", Run ("screen"));

		Assert.True (Until (() => Target ("Boss") != null));
		HealthScript boss = Find<HealthScript> ("Boss");
		boss.Damage (5f, 0f, "rocket");
		Assert.Equal (0.95f, boss.CurrentHpPercent, 4);
		boss.Damage (5f, 0f, "flameThrower");
		Assert.Equal (0.925f, boss.CurrentHpPercent, 4);
		boss.Damage (5f, 0.2f, "rocket");
		Run ("frames 15");
		Assert.Equal (0.875f, boss.CurrentHpPercent, 4);
		// the bar follows in 0.5 s
		Run ("frames 31");
		Assert.Equal (0.875f, boss.GetComponentInChildren<HealthBarScript> ().foregroundObj.transform.localScale.x, 3);
		for (int i = 0; i < 20; i++)
			boss.Damage (5f, 0f, "rocket");
		Assert.True (boss.GetComponent<EnemyScript> ().Dead);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("bossDefeatedCount"));
		AssertNoErrors ();
	}

	[Fact]
	public void ShieldCycle () {
		StartLevel ();
		Run ("frames 10");
		PlasmaShieldScript shield = Find<PlasmaShieldScript> ("Shield");
		Collider2D wall = shield.GetComponent<Collider2D> ();
		Assert.False (shield.IsShieldOn || wall.enabled);
		Run ("gesture GesturePlasmaShield 0.9", "frames 1");
		Assert.True (shield.IsShieldOn && wall.enabled);
		// on for 2 s (the upgrade menu's start power), fading out for 0.8 s: a second shield is refused
		Run ("frames 160", "gesture GesturePlasmaShield 0.9", "frames 1");
		Assert.True (shield.IsShieldOn && wall.enabled);
		Assert.Contains ("Reloading: shield_overheated", Run ("screen"));
		// a refused activation leaves the fade-out running
		shield.ActivateShield ();
		Run ("frames 10");
		Assert.False (shield.IsShieldOn || wall.enabled || shield.CanActivate);
		// then 10 s of cooldown
		Run ("frames 590");
		Assert.False (shield.CanActivate);
		Run ("frames 10");
		Assert.True (shield.CanActivate);
		AssertNoErrors ();
	}

	[Fact]
	public void MachineGunBurst () {
		PlayerScript player = StartLevel ();
		MachineGunScript gun = player.machineGun.GetComponentInChildren<MachineGunScript> ();
		Assert.True (Until (() => Target ("Triangle") != null));
		Run ("gesture GestureTriangle 0.9", "frames 30");
		Assert.False (gun.attacking);
		// after the 1 s aim a 1 s burst, a shot each 0.1 s
		int shots = 0, frames = 0;
		Until (() => {
			shots += EngineHost.Objects.Count (o => o.name == "Bullet" && o.activeSelf && Mathf.Abs (o.transform.position.x - gun.transform.position.x) < 0.05f);
			frames += gun.attacking ? 1 : 0;
			return frames > 0 && !gun.attacking;
		}, 150);
		Assert.InRange (frames, 58, 62);
		Assert.InRange (shots, 9, 11);
		Assert.NotNull (EngineHost.Find ("Overheat"));
		// then 5 s of pause
		Run ("frames 290", "gesture GestureTriangle 0.9", "frames 1");
		Assert.False (gun.CanAttack);
		Assert.Contains ("Reloading: machinegun_overheated", Run ("screen"));
		Run ("frames 10");
		Assert.True (gun.CanAttack);
		AssertNoErrors ();
	}

	[Fact]
	public void FlyAchievementCountsTheTotalFlyTime () {
		UM_GameServiceManager.instance.Connect ();
		Run ("prefs total_fly_time 58.5", "load GameScene", "frames 2", "click Robot SpeedBoost", "frames 90");
		Assert.DoesNotContain ("achievement i_beleve_i_can_fly", EngineHost.Log);
		Run ("click Robot SpeedBoost");
		Assert.Contains ("achievement i_beleve_i_can_fly", EngineHost.Log);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("i_beleve_i_can_fly_unlocked"));
		AssertNoErrors ();
	}

	[Fact]
	public void LessonsEndedByDynamicHintTeslaKillAndUltrasound () {
		foreach (string lesson in new[] { "gamma", "circle", "rocket", "hook", "v", "drill" })
			Run ("prefs " + lesson + "_is_learned 1");
		Run ("prefs Level 7", "prefs HP 1000.0", "load GameScene", "frames 2");
		// the dynamic hint shows before the enemy's slow-down has run out; closed at once, time
		// still comes back
		Assert.True (Until (() => Find<BaseUIMenu> ("DynamicHint").visible));
		Run ("click DynamicHint CloseHint", "frames 70");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("dynamic_is_learned"));

		// burst mode starts the tesla lesson; a tesla kill ends it
		Assert.True (Until (() => Find<GeneratorScript> ("Robot").inBurstMode));
		Run ("frames 30");
		Assert.Equal ("Tesla", SecurePlayerPrefs.GetString ("learning_gesture"));
		Assert.Contains ("Hint: use_tesla_tutoral", Run ("screen"));
		EnemyScript triangle = Target ("Triangle");
		for (int i = 0; i < 12 && !triangle.Dead; i++)
			Run ("drag " + At (triangle.transform.position) + " 10");
		Assert.Equal ("TeslaGun", triangle.KilledByWeapon);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("tesla_is_learned"));
		Assert.Equal ("", SecurePlayerPrefs.GetString ("learning_gesture"));

		// the ultrasound lesson ends with the first blast, and time comes back after it
		Run ("prefs learning_gesture UltraSound", "load GameScene", "frames 240", "click HUD QuickUltraSound", "frames 2");
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("ultra_sound_learned"));
		Assert.Equal ("", SecurePlayerPrefs.GetString ("learning_gesture"));
		Assert.True (Time.timeScale < 1f);
		Run ("frames 70");
		Assert.Equal (1f, Time.timeScale);
		// a press whose beam does not fire (here it is still busy) ends the lesson too, and spends
		// no shot
		Run ("prefs learning_gesture UltraSound", "click HUD QuickUltraSound", "frames 70");
		Assert.Equal ("", SecurePlayerPrefs.GetString ("learning_gesture"));
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (2, SecurePlayerPrefs.GetInt ("QuickUltraSoundButtonsCount"));
		AssertNoErrors ();
	}
}
