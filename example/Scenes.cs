/*
 * Builds the three scenes in code and registers each builder with the engine host under the name
 * that LoadScene and LoadLevel use. Every builder clears the shared Buttons table, which
 * Commands.Click checks before falling back to reflection. The menu and loading builders set Robot
 * to null, and the game builder sets it to the new robot, so AfterFrame only acts in the game
 * scene. Each builder first assigns the fields it cares about and then calls Wire, which fills
 * only the public widget fields still empty with children named after the field. In the game scene
 * the pooled prefabs are made before the objects that reference them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the three scenes hold, built in code: the objects, their components and the fields the
/// scene would set. Art is a blank placeholder. Widgets a script only shows (labels, buttons,
/// bars, sounds) are made under the script's object, named after its field.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Enemies are put on this layer, and the tesla gun's mask is 1 &lt;&lt; 8 = 256, so the gun's
	/// mask selects only this layer.
	/// </summary>
	public const int EnemyLayer = 8;
	// How long the drill animation runs before its damage event.
	public const float DrillEventTime = 0.5f;

	// The buttons that call several handlers, by "OBJECT METHOD".
	public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action> ();

	/// <summary>
	/// Null outside the game scene; AfterFrame returns early while it is null, so cameraRig is only
	/// read while a game scene is loaded.
	/// </summary>
	public static GameObject Robot;
	private static GameObject cameraRig;
	/// <summary>
	/// Holds the drilling time gathered since the last drill event; it is reset to zero only when
	/// an event fires or the game scene is built, so a partial count stays across drill stops.
	/// </summary>
	private static float drillTimer;

	/// <summary>
	/// Registration order does not matter, but it must happen before the first LoadScene, which is
	/// why Commands.Start calls this before loading MenuScene.
	/// </summary>
	public static void Register () {
		EngineHost.RegisterScene ("MenuScene", BuildMenuScene);
		EngineHost.RegisterScene ("LoadingScene", BuildLoadingScene);
		EngineHost.RegisterScene ("GameScene", BuildGameScene);
	}

	/// <summary>
	/// The parts of the game scene the engine would play: the camera rig follows the robot, and
	/// the robot's animations send their events (a step while it runs, the drill's hit).
	/// </summary>
	public static void AfterFrame () {
		if (Robot == null)
			return;
		// Only the rig follows the robot's x. The camera's own offset inside the rig stays as set,
		// so AfterFrame never overwrites the CameraShake movement applied to the camera itself.
		cameraRig.transform.position = new Vector3 (Robot.transform.position.x, 0f, 0f);
		Animator animator = Robot.GetComponent<Animator> ();
		// While drilling, the damage event fires once per DrillEventTime of game time. With frames
		// of 0.25 s, the second frame reaches 0.5 and sends makeDrillDamag, and the timer restarts
		// at 0 rather than keeping any overshoot.
		if (animator.GetBool ("startDrilling")) {
			drillTimer += Time.deltaTime;
			if (drillTimer >= DrillEventTime) {
				drillTimer = 0f;
				Robot.SendMessage ("makeDrillDamag");
			}
		} else if (!animator.GetBool ("dead") && !animator.GetBool ("win") && animator.GetFloat ("speed") > 0.1f) {
			Robot.SendMessage ("StartStep");
		}
	}

	// ---- building blocks ----

	private static GameObject Obj (string name, GameObject parent = null, float x = 0f, float y = 0f) {
		GameObject go = new GameObject (name);
		// The parent is set before localPosition, so x and y are relative to the parent; z is
		// always 0.
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3 (x, y, 0f);
		return go;
	}

	private static T Obj<T> (string name, GameObject parent = null, float x = 0f, float y = 0f) where T : Component {
		return Obj (name, parent, x, y).AddComponent<T> ();
	}

	/// <summary>
	/// Every menu gets an Animator on its own object, and its menuId set to the id given here.
	/// </summary>
	private static T Menu<T> (string name, string id, GameObject parent) where T : BaseUIMenu {
		T menu = Obj<T> (name, parent);
		menu.gameObject.AddComponent<Animator> ();
		menu.menuId = id;
		return menu;
	}

	/// <summary>
	/// The collider and Animator make every button the same kind of object. The game scene later
	/// reads each weapon button's Animator from these objects for the gesture script.
	/// </summary>
	private static GameObject Button (string name, GameObject parent) {
		GameObject button = Obj (name, parent);
		button.AddComponent<BoxCollider> ();
		button.AddComponent<Animator> ();
		return button;
	}

	/// <summary>
	/// These are the types Wire creates for empty fields. Collider is abstract, so Wire adds a
	/// BoxCollider in its place.
	/// </summary>
	private static readonly Type[] widgets = {
		typeof(UILabel), typeof(UISprite), typeof(UIProgressBar), typeof(UIToggle), typeof(UITexture),
		typeof(UIFont), typeof(Animator), typeof(AudioSource), typeof(ParticleSystem), typeof(Collider)
	};

	/// <summary>
	/// Sets every public widget field the scene left empty to a new child named after the field:
	/// a GameObject is a button, a toggle has its collider, a sound list has one sound.
	/// </summary>
	private static void Wire (Component component) {
		// Only public instance fields are visited; private and static fields are never filled.
		foreach (FieldInfo field in component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type type = field.FieldType;
			object value = field.GetValue (component);
			if (type.IsArray) {
				// An array field is filled only when it is null and its element type is a widget.
				// An AudioSource[] gets one child sound, and any other widget array gets a
				// zero-length array. Arrays that are already set are kept, and the continue keeps
				// array fields out of the single-object branches below.
				if (value == null && Array.IndexOf (widgets, type.GetElementType ()) >= 0) {
					Array array = Array.CreateInstance (type.GetElementType (), type == typeof(AudioSource[]) ? 1 : 0);
					if (array.Length == 1)
						array.SetValue (Obj (field.Name, component.gameObject).AddComponent<AudioSource> (), 0);
					field.SetValue (component, array);
				}
				continue;
			}
			// Fields that already hold an object are left as the builder set them, which is why
			// every builder assigns its own fields before calling Wire.
			if (value is UnityEngine.Object && (UnityEngine.Object)value != null)
				continue;
			// A GameObject field becomes a full button, with a collider and an Animator. Fields of
			// any other type, such as numbers, strings or other scripts, are not touched.
			if (type == typeof(GameObject)) {
				field.SetValue (component, Button (field.Name, component.gameObject));
			} else if (Array.IndexOf (widgets, type) >= 0) {
				GameObject child = Obj (field.Name, component.gameObject);
				field.SetValue (component, child.AddComponent (type == typeof(Collider) ? typeof(BoxCollider) : type));
				// A toggle needs a collider to be clickable, so its child also gets a BoxCollider.
				if (type == typeof(UIToggle))
					child.AddComponent<BoxCollider> ();
			}
		}
	}

	private static void WireAll (params Component[] components) {
		foreach (Component component in components)
			Wire (component);
	}

	private static Transform Prefab (GameObject go) {
		// The object is marked as a prefab and registered with the pool, so callers finish adding
		// its components before calling this.
		EngineHost.MakePrefab (go);
		PoolBoss.RegisterItem (go.transform);
		return go.transform;
	}

	private static Transform Effect (string name, float time) {
		GameObject go = Obj (name);
		go.AddComponent<ParticleSystem> ();
		// Each effect prefab gets a ReturnParticleSysToPool with the given time; the effects here
		// use 1 or 0.5.
		go.AddComponent<ReturnParticleSysToPool> ().time = time;
		return Prefab (go);
	}

	// ---- MenuScene ----

	private static void BuildMenuScene () {
		// Clearing drops the handlers of the previous scene, which still capture that scene's
		// objects.
		Buttons.Clear ();
		Robot = null;
		Camera camera = Obj<Camera> ("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3 (0f, 0f, -10f);

		MusicControllerScript music = Obj<MusicControllerScript> ("MusicController");
		// Wiring gives the music controller's empty sound fields child AudioSources.
		// Commands.Screen reads menuMusic and levelMusic from it.
		Wire (music);
		Obj<UnityAnalyticsIntegration> ("Analytics");
		Obj<SfxVolumeScript> ("SfxVolume");

		GameObject ui = Obj ("UI");
		EscHandlerMainMenu esc = Obj<EscHandlerMainMenu> ("EscHandler");
		UIManagerScript manager = ui.AddComponent<UIManagerScript> ();
		GameObject social = Obj ("SocialButtons", ui);
		Button ("Leaderboard", social);
		Button ("Share", social);
		GameObject settings = Obj ("Settings", ui);
		Button ("Credits", settings);
		Button ("Delete", settings);
		// Settings is a plain object rather than a menu, so it starts inactive and the
		// ShowSettings handler activates it.
		settings.SetActive (false);

		UpgradeMenuScript upgrade = UpgradeMenus (ui, esc);
		StatsticDialog stats = Menu<StatsticDialog> ("StatsDialog", "StatsDialog", ui);
		BaseUIMenu story = Menu<BaseUIMenu> ("Story", "story_dialog", ui);
		// The esc handler's menu fields are set here, before any Wire call, so they keep these
		// objects.
		esc.StatisticMenu = stats;
		esc.StoryMenu = story;
		esc.CreditsMenu = Menu<BaseUIMenu> ("CreditsDialog", "credits_dialog", ui);
		esc.DelConfirmMenu = Menu<BaseUIMenu> ("DeleteConfirm", "delete_confirm", ui);
		esc.ExitConfirmMenu = Menu<BaseUIMenu> ("ExitConfirm", "exit_confirm_dialog", ui);
		esc.MngrScript = manager;
		esc.SocialButtons = social;
		esc.SettingsDialog = settings;

		manager.SocialButtons = social;
		manager.SettingsDialog = settings;
		manager.StatisticDialog = stats;
		// Wire runs after the explicit assignments. It creates the manager's MenuButtons and Title
		// objects, which hideButtons switches off.
		WireAll (manager, stats);
		// the main menu's buttons open their dialog in place of the buttons and the title
		Action hideButtons = () => { manager.MenuButtons.SetActive (false); manager.Title.SetActive (false); };
		// Loading LoadingScene runs its builder, which clears this table again.
		Buttons["UI StartGame"] = () => Application.LoadLevel ("LoadingScene");
		Buttons["UI ShowUpgradeMenu"] = () => { hideButtons (); upgrade.Show (); };
		Buttons["UI ShowStatisticDialog"] = () => { hideButtons (); stats.Show (); };
		Buttons["UI ShowStoryDialog"] = () => { hideButtons (); story.Show (); };
		// Settings has no Show, so it is opened by activating it and pushing its id onto the esc
		// handler's stack by hand.
		Buttons["UI ShowSettings"] = () => { hideButtons (); settings.SetActive (true); esc.AddMenuToStack ("settings_dialog"); };
		// Every Close button goes back through the esc handler's stack, like the back key.
		Buttons["CreditsDialog Close"] = esc.BackByStack;
		Buttons["DeleteConfirm Close"] = esc.BackByStack;
		Buttons["ExitConfirm Close"] = esc.BackByStack;
	}

	/// <summary>
	/// The upgrade menu and the dialogs it opens, in either scene's UI.
	/// </summary>
	private static UpgradeMenuScript UpgradeMenus (GameObject ui, EscHandler esc) {
		UpgradeMenuScript upgrade = Menu<UpgradeMenuScript> ("UpgradeMenu", "upgrade", ui);
		GetEnergyDialog getEnergy = Menu<GetEnergyDialog> ("GetEnergy", "get_energy", ui);
		NotEnoughPowerDialog getPower = Menu<NotEnoughPowerDialog> ("GetPower", "get_power", ui);
		EarnedEnergyMenu earned = Menu<EarnedEnergyMenu> ("EarnedEnergy", "energy_earned_menu", ui);
		ThxForBuyMenu thanks = Menu<ThxForBuyMenu> ("ThxForBuy", "thx_for_buy_menu", ui);
		// This AudioSource is on the thanks menu's own object, not on a wired child.
		thanks.gameObject.AddComponent<AudioSource> ();
		BaseUIMenu hpMax = Menu<BaseUIMenu> ("HpMax", "hp_upgrade_is_max", ui);

		upgrade.GetPowerDialog = getPower;
		upgrade.getEnergyDialog = getEnergy;
		upgrade.energyEarnedMenu = earned;
		upgrade.HpUpgradedToMAXDialog = hpMax;
		upgrade.SuscessIAPDialog = thanks;
		// Both the upgrade menu and the energy dialog get the same ad reward range, 5 to 10.
		upgrade.minAdsRevard = 5;
		upgrade.maxAdsRevard = 10;
		getEnergy.energyEarnedMenu = earned;
		getEnergy.UpgradeMenu = upgrade;
		getEnergy.minAdsRevard = 5;
		getEnergy.maxAdsRevard = 10;

		esc.upgradeMenu = upgrade;
		esc.getEnergy = getEnergy;
		esc.getPower = getPower;
		esc.energyEarnedMenu = earned;
		esc.SuccessIAPDialog = thanks;
		esc.HpUpgradedToMaxDialog = hpMax;
		// This must come before the toggle groups are set. The tab toggles are filled by Wire, and
		// they would still be null before it runs.
		WireAll (upgrade, getEnergy, earned, thanks);
		// the shop and upgrade tabs, and the upgrade menu's weapon tabs, are toggle groups
		upgrade.shopTabToggle.group = upgrade.upgradeTabToggle.group = 1;
		foreach (UIToggle tab in new[] { upgrade.hpToggle, upgrade.flameToggle, upgrade.shieldToggle, upgrade.rocketToggle, upgrade.machGunToggle,
			upgrade.laserToggle, upgrade.drillToggle, upgrade.uberLaserToggle, upgrade.ulstrasoundToggle, upgrade.boostsToggle })
			tab.group = 2;
		// The keys are built from the menu object's name and the button's method, matching the
		// "OBJECT METHOD" form that Click looks up.
		Buttons["EarnedEnergy Close"] = esc.BackByStack;
		Buttons["ThxForBuy Close"] = esc.BackByStack;
		Buttons["HpMax Close"] = esc.BackByStack;
		Buttons["GetEnergy Close"] = esc.BackByStack;
		Buttons["GetPower Close"] = esc.BackByStack;
		Buttons["UpgradeMenu Close"] = esc.BackByStack;
		return upgrade;
	}

	// ---- LoadingScene ----

	private static void BuildLoadingScene () {
		Buttons.Clear ();
		Robot = null;
		GameObject loading = Obj ("LoadingScreen");
		Camera camera = Obj<Camera> ("Camera", loading);
		camera.tag = "MainCamera";
		LoadingScreen screen = loading.AddComponent<LoadingScreen> ();
		// HintLabel and StoryImage are assigned before Wire. Otherwise StoryImage, a GameObject
		// field, would become a plain button with no texture for Screen to report.
		screen.HintLabel = Obj<UILabel> ("HintLabel", loading);
		screen.StoryImage = Obj<UITexture> ("StoryImage", loading).gameObject;
		Wire (screen);
	}

	// ---- GameScene ----

	private static void BuildGameScene () {
		Buttons.Clear ();
		// Resetting stops a partial drill count from an earlier game carrying into this one.
		drillTimer = 0f;

		// the pool's prefabs
		Transform bullet = Shot ("Bullet", false, "Machinegun");
		// Enemy shots use the Machinegun modifier for the bullet and ShakeCamera for the shell.
		Transform enemyBullet = Shot ("EnemyBullet", true, "Machinegun");
		Transform enemyShell = Shot ("EnemyShell", true, "ShakeCamera");
		GameObject smoke = Obj ("Smoke");
		smoke.AddComponent<ParticleSystem> ();
		smoke.AddComponent<SmokeTrailScript> ();
		// The smoke prefab is made first because the rocket prefab holds a reference to it.
		Transform smokePrefab = Prefab (smoke);
		Transform rocket = Rocket (smokePrefab);
		Transform arrow = Prefab (Obj ("TutorialArrow"));
		arrow.gameObject.AddComponent<SpriteRenderer> ();

		// the camera rig follows the robot; the camera shakes in it
		cameraRig = Obj ("CameraRig");
		Camera camera = Obj<Camera> ("Main Camera", cameraRig, 5f, 0f);
		camera.tag = "MainCamera";
		// Obj placed the camera at local (5, 0, 0); this adds the -10 depth. The robot therefore
		// sits 5 units left of the camera's centre as the rig follows it.
		camera.transform.localPosition = new Vector3 (5f, 0f, -10f);
		// CameraShake moves the camera inside the rig, while AfterFrame moves only the rig.
		camera.gameObject.AddComponent<CameraShake> ();
		camera.gameObject.AddComponent<AudioListener> ();

		// the ground the robot runs on, under its feet
		GameObject ground = Obj ("Ground", null, 0f, -1.5f);
		ground.tag = "GroundCeiling";
		ground.AddComponent<BoxCollider2D> ().size = new Vector2 (10000f, 1f);

		ParallaxScroll parallax = Obj<ParallaxScroll> ("Background");
		parallax.gameObject.AddComponent<SpriteRenderer> ().size = new Vector3 (40f, 10f, 0f);

		// the robot with its weapons
		Robot = Obj ("Robot");
		Robot.tag = "Player";
		Robot.AddComponent<Animator> ();
		// light enough for the jetpack's full thrust to lift it, too heavy for its hover thrust
		Robot.AddComponent<Rigidbody2D> ().mass = 6f;
		Robot.AddComponent<BoxCollider2D> ().size = new Vector2 (1f, 2f);
		Robot.AddComponent<SpriteRenderer> ().size = new Vector3 (1f, 2f, 0f);
		PlayerScript player = Robot.AddComponent<PlayerScript> ();
		GeneratorScript generator = Robot.AddComponent<GeneratorScript> ();

		PlasmaShieldScript shield = Obj<PlasmaShieldScript> ("Shield", Robot);
		// tagged as the robot: the robot's rockets fly through it
		shield.tag = "Player";
		shield.gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (3f, 3f);
		shield.gameObject.AddComponent<MeshRenderer> ().size = new Vector3 (3f, 3f, 0f);
		shield.gameObject.AddComponent<AudioSource> ();
		// The shield's collider and renderer start disabled, so the shield neither blocks nor
		// shows until it is switched on.
		shield.GetComponent<BoxCollider2D> ().enabled = false;
		shield.GetComponent<MeshRenderer> ().enabled = false;
		// the weapons start from the upgrade menu's start values
		shield.shieldActivationTime = 2f;
		shield.Cooldown = 10f;
		shield.firstInner = new Color32 (0, 128, 255, 255);
		shield.firstOuter = new Color32 (0, 64, 255, 255);
		Obj<Forcefield_Mobile> ("Forcefield", Robot);

		TeslaGunScript tesla = Obj<TeslaGunScript> ("TeslaGun", Robot, 0.5f, 0.5f);
		tesla.startEffect = Obj<ParticleSystem> ("TeslaStart", tesla.gameObject);
		tesla.endEffect = Obj<ParticleSystem> ("TeslaEnd", tesla.gameObject);
		tesla.teslaSparks = Obj ("TeslaSparks", tesla.gameObject);
		Obj<SpriteRenderer> ("Sparks", tesla.teslaSparks, 1f, 0f).size = new Vector3 (2f, 0.5f, 0f);
		// Evaluates to 256, the bit for EnemyLayer 8.
		tesla.layerMask = 1 << EnemyLayer;
		tesla.lightningGunOpen = Obj<AudioSource> ("TeslaOpen", tesla.gameObject);
		tesla.lightningGunLoop = Obj<AudioSource> ("TeslaLoop", tesla.gameObject);
		tesla.lightningGunClose = Obj<AudioSource> ("TeslaClose", tesla.gameObject);

		FlamethrowerScript flamethrower = Obj<FlamethrowerScript> ("Flamethrower", Robot, 0.5f, 0.3f);
		flamethrower.gameObject.AddComponent<ParticleSystem> ();
		flamethrower.gameObject.AddComponent<AudioSource> ();
		flamethrower.Cooldown = 5f;
		// The little laser does 1 damage with a 5 cooldown, and the uber laser does 100 with a 10
		// cooldown.
		WeaponLaserScript littleLaser = Laser ("LittleLaser", 0.5f, 0.5f, 1f, 5f);
		WeaponLaserScript uberLaser = Laser ("UberLaser", 0.5f, 0.6f, 100f, 10f);
		WeaponRocketLauncherScript launcher = Obj<WeaponRocketLauncherScript> ("RocketLauncher", Robot, 0f, 1f);
		launcher.rocketPrefab = rocket;
		launcher.damage = 2f;
		launcher.shootingRate = 10f;
		// The player's machineGun reference is this mount, while the gun script sits on its child,
		// so the HUD and the player reach different objects.
		GameObject machineGunMount = Obj ("MachineGun", Robot, 0.5f, 0f);
		MachineGunScript machineGun = Obj<MachineGunScript> ("Gun", machineGunMount);
		machineGun.gameObject.AddComponent<AudioSource> ();
		machineGun.shotPrefab = bullet;
		machineGun.shootingRate = 0.1f;
		machineGun.cooldownBetweenAttacks = 5f;
		machineGun.yMin = -0.1f;
		machineGun.yMax = 0.1f;
		DrillWeapon drill = Obj<DrillWeapon> ("Drill", Robot, 0.5f, -1f);
		drill.damag = 2f;
		drill.shootingRate = 10f;
		UltraSoundBeamScript ultraSound = Obj<UltraSoundBeamScript> ("UltraSound", Robot, 0.5f, 0.5f);
		ultraSound.gameObject.AddComponent<AudioSource> ();

		player.parallax = parallax;
		player.flamethrower = flamethrower.GetComponent<ParticleSystem> ();
		player.littleLaser = littleLaser.gameObject;
		player.uberLaser = uberLaser.gameObject;
		player.rocketLauncher = launcher.gameObject;
		player.machineGun = machineGunMount;
		player.drll = drill.gameObject;
		player.ultraSoundBeam = ultraSound.gameObject;
		player.obj80HpDamagEffect = Obj<ParticleSystem> ("Smoke80", Robot).gameObject;
		player.obj50HpDamagEffect = Obj<ParticleSystem> ("Smoke50", Robot).gameObject;
		player.obj30HpDamagEffect = Obj<ParticleSystem> ("Smoke30", Robot).gameObject;
		player.obj0HpDamagEffect = Obj<ParticleSystem> ("Smoke0", Robot).gameObject;
		// The fire range point sits 3 units in front of the robot.
		player.fireRange = Obj ("FireRange", Robot, 3f, 0f).transform;
		player.maxHp = 120f;

		// the HUD
		GameObject hud = Obj ("HUD");
		GameHUDScript gameHud = hud.AddComponent<GameHUDScript> ();
		player.ScoreLabel = Obj<UILabel> ("Score", hud);
		player.EnergyLabel = Obj<UILabel> ("Energy", hud);
		player.PowerLabel = Obj<UILabel> ("Power", hud);
		player.lvlLabel = Obj<UILabel> ("Level", hud);
		player.ComboLabel = Obj<UILabel> ("Combo", hud);
		player.comboLabelAnimator = player.ComboLabel.gameObject.AddComponent<Animator> ();
		player.reloadingLabel = Obj<UILabel> ("Reloading", hud);
		player.reloadingLabel.gameObject.AddComponent<Animator> ();
		player.HpProgressBar = Obj<UIProgressBar> ("HpBar", hud);
		player.HpLabel = Obj<UILabel> ("Hp", hud);
		player.GameHud = gameHud;
		UILabel hintLabel = Obj<UILabel> ("Hint", hud);
		Animator hintAnimator = Obj<Animator> ("HintAnimator", hud);
		// Index order is shared by the buttons, counts, fills, the gesture animators and the
		// effects buttons. For example, index 3 "MachineGunButton" yields "MachineGunCount" and
		// "MachineGunCooldown".
		GameObject[] weaponButtons = new GameObject[8];
		string[] buttonNames = { "ShieldButton", "LaserButton", "FlamethrowerButton", "MachineGunButton", "RocketButton", "DrillButton", "UberLaserButton", "UltraSoundButton" };
		UILabel[] counts = new UILabel[8];
		UISprite[] fills = new UISprite[8];
		for (int i = 0; i < 8; i++) {
			weaponButtons[i] = Button (buttonNames[i], hud);
			string weapon = buttonNames[i].Replace ("Button", "");
			counts[i] = Obj<UILabel> (weapon + "Count", weaponButtons[i]);
			fills[i] = Obj<UISprite> (weapon + "Cooldown", weaponButtons[i]);
			// A fill of 0 keeps the cooldown sprites out of Screen, which lists only fills
			// strictly between 0 and 1.
			fills[i].fillAmount = 0f;
		}
		gameHud.playerScript = player;
		gameHud.QuickShieldCountLabel = counts[0];
		gameHud.QuickLaserCountLabel = counts[1];
		gameHud.QuickFlamethrowerCountLabel = counts[2];
		gameHud.QuickMachineGunCountLabel = counts[3];
		gameHud.QuickRocketCountLabel = counts[4];
		gameHud.QuickDrillCountLabel = counts[5];
		gameHud.QuickUberLaserCountLabel = counts[6];
		gameHud.QuickUltraSoundCountLabel = counts[7];
		gameHud.ShieldCooldownSprite = fills[0];
		gameHud.LaserCooldownSprite = fills[1];
		gameHud.FlameCooldownSprite = fills[2];
		gameHud.MachGunCooldownSprite = fills[3];
		gameHud.RocketCooldownSprite = fills[4];
		gameHud.DrillCooldownSprite = fills[5];
		gameHud.UberLaserCooldownSprite = fills[6];
		gameHud.UltraSoundCooldownSprite = fills[7];
		gameHud.shieldScript = shield;
		gameHud.littleLaserScript = littleLaser;
		gameHud.uberLaserScript = uberLaser;
		gameHud.flamethrowerScript = flamethrower;
		gameHud.machineGunScript = machineGun;
		gameHud.rocketLauncherScript = launcher;
		gameHud.drillScript = drill;
		gameHud.ultraSoundBeamScript = ultraSound;

		// gestures, trail and effects
		GameObject trail = Obj ("Trail");
		trail.AddComponent<SwipeTrail> ();
		GameObject gestures = Obj ("Gestures");
		gestures.AddComponent<FingerGestures> ();
		GestureRobotScript gestureRobot = gestures.AddComponent<GestureRobotScript> ();
		gestureRobot.robot = Robot;
		gestureRobot.trail = trail;
		gestureRobot.HintLabel = hintLabel;
		gestureRobot.HintAnimator = hintAnimator;
		// These are the Animators that Button added to each weapon button.
		gestureRobot.shieldAnimator = weaponButtons[0].GetComponent<Animator> ();
		gestureRobot.lLaserAnimator = weaponButtons[1].GetComponent<Animator> ();
		gestureRobot.flameAnimator = weaponButtons[2].GetComponent<Animator> ();
		gestureRobot.machGunAnimator = weaponButtons[3].GetComponent<Animator> ();
		gestureRobot.rocketAnimator = weaponButtons[4].GetComponent<Animator> ();
		gestureRobot.drillAnimator = weaponButtons[5].GetComponent<Animator> ();
		gestureRobot.uLaserAnimator = weaponButtons[6].GetComponent<Animator> ();
		gestureRobot.ultraSoundAnimator = weaponButtons[7].GetComponent<Animator> ();

		SpecialEffectsHelper effects = Obj<SpecialEffectsHelper> ("Effects");
		effects.bossLoadingEffect = Effect ("BossLoading", 1f);
		effects.badaboomEffect = Effect ("Badaboom", 1f);
		effects.hitEffect = Effect ("Hit", 0.5f);
		effects.hitEffectRocket = Effect ("HitRocket", 0.5f);
		effects.hitEffectMachiengun = Effect ("HitBullet", 0.5f);
		effects.drillEffect = Effect ("DrillHit", 1f);
		effects.overheatEffect = Effect ("Overheat", 1f);
		effects.MainCharacter = Robot;
		effects.MainCamera = camera.gameObject;
		effects.HintAnimator = hintAnimator;
		effects.ShieldButton = weaponButtons[0];
		effects.LLaserButton = weaponButtons[1];
		effects.FlameThrowerButton = weaponButtons[2];
		effects.MachineGunButton = weaponButtons[3];
		effects.RocketButton = weaponButtons[4];
		effects.DrillButton = weaponButtons[5];
		effects.ULaserButton = weaponButtons[6];
		effects.UltrasoundButton = weaponButtons[7];
		effects.HintLabel = hintLabel;
		effects.UltrasoundHintArrow = Obj<Animator> ("UltrasoundHintArrow", hud);
		effects.rocketHitAudio = Obj<AudioSource> ("RocketHitAudio", effects.gameObject);

		// menus and dialogs
		GameObject ui = Obj ("UI");
		EscHandler esc = Obj<EscHandler> ("EscHandler");
		UpgradeMenuScript upgrade = UpgradeMenus (ui, esc);
		PauseMenuScript pause = Menu<PauseMenuScript> ("PauseMenu", "pause", ui);
		LevelFailedScript failed = Menu<LevelFailedScript> ("LevelFailed", "lvl_failed", ui);
		DeadMenuScript dead = Menu<DeadMenuScript> ("DeadMenu", "dead_menu", ui);
		LevelCompleteMenu complete = Menu<LevelCompleteMenu> ("LevelComplete", "lvl_complete", ui);
		RateDialogScript rate = Menu<RateDialogScript> ("RateDialog", "rate_dialog", ui);
		RunOutOffQuickShotsDialog noQuickShot = Menu<RunOutOffQuickShotsDialog> ("NoQuickShot", "no_quick_shot", ui);
		Menu<DynamicEnemyHintMenu> ("DynamicHint", "dynamic_tutorial_menu", ui);
		// The earned energy menu was created by UpgradeMenus and is reused here, not built a
		// second time.
		EarnedEnergyMenu earned = esc.energyEarnedMenu;

		pause.energyEarnedMenu = earned;
		failed.energyEarnedMenu = earned;
		complete.energyEarnedMenu = earned;
		complete.RateDialog = rate;
		noQuickShot.UpgradeMenu = upgrade;
		// The ad reward range is set by field name through reflection. The values are boxed ints,
		// so each of the three types needs a public int minAdsRevard and maxAdsRevard field.
		foreach (BaseUIMenu menu in new BaseUIMenu[] { pause, failed, complete }) {
			menu.GetType ().GetField ("minAdsRevard").SetValue (menu, 5);
			menu.GetType ().GetField ("maxAdsRevard").SetValue (menu, 10);
		}
		gameHud.NoQuickShotDialog = noQuickShot;
		player.LvlCompleteMenu = complete.gameObject;
		player.DeadMenu = dead;
		player.NotEnoughPower = esc.getPower;
		player.EscHandlerScript = esc;

		esc.playerScript = player;
		esc.pauseMenu = pause;
		esc.gameHud = gameHud;
		esc.failedMenu = failed;
		esc.deadMenu = dead;
		esc.lvlComplete = complete;
		esc.rateDialog = rate;
		esc.haveNotQuickSotDialog = noQuickShot;
		// Wire runs after every explicit assignment above, so it only fills what is still empty.
		WireAll (player, pause, failed, dead, complete, rate);

		Buttons["PauseMenu Resume"] = esc.BackByStack;
		// The continue handler runs the player's continue first and then hides the dead menu.
		Buttons["DeadMenu Continue"] = () => { player.ContinueButtonPresssed (); dead.Hide (); };
		Buttons["NoQuickShot GoToUpgrade"] = () => { noQuickShot.GoToUpgrade (); noQuickShot.Hide (); };
		// Both rate answers record the choice and then go back through the esc stack.
		Buttons["RateDialog Rate"] = () => { rate.RateGame (); esc.BackByStack (); };
		Buttons["RateDialog Decline"] = () => { rate.DontRateDontRemember (); esc.BackByStack (); };
		// the upgrade button of these menus opens the upgrade menu in the menu's place
		foreach (BaseUIMenu menu in new BaseUIMenu[] { pause, failed, dead, complete })
			Buttons[menu.name + " Upgrade"] = () => { menu.Hide (); upgrade.Show (); };

		// the enemies, one of each gesture, and the level
		Transform gamma = Enemy ("Gamma", "Gamma", 1f, enemyBullet);
		// Gamma, Alpha, Triangle, Drill and ZigZag each get one enemy. Dynamic reuses the Gamma
		// gesture.
		Transform alpha = Enemy ("Alpha", "Alpha", 1f, enemyBullet);
		Transform triangle = Enemy ("Triangle", "Triangle", 1f, enemyBullet);
		Transform drillEnemy = Enemy ("DrillEnemy", "Drill", 1f, enemyShell);
		// The drill enemy's collision damage of 20 replaces the default 10 set in Enemy.
		drillEnemy.GetComponent<EnemyScript> ().colliisionDamage = 20f;
		Transform zigZag = Enemy ("ZigZag", "ZigZag", 3f, enemyShell);
		Transform dynamic = Enemy ("Dynamic", "Gamma", 1f, enemyBullet);
		dynamic.GetComponent<EnemyScript> ().DynamicEnemy = true;
		// The boss has 20 hp, moves at 0.8 instead of 1, and carries a BossScript on its own
		// object.
		Transform boss = Enemy ("Boss", "ZigZag", 20f, enemyShell);
		boss.GetComponent<HealthScript> ().isBoss = true;
		boss.gameObject.AddComponent<BossScript> ();
		boss.GetComponent<EnemyScript> ().score = 10f;
		boss.GetComponent<MoveScript> ().speed = new Vector2 (0.8f, 0f);
		// The list holds nine entries, with gamma and triangle appearing twice and the boss last.
		generator.levelEnemies = new List<Transform> { gamma, alpha, triangle, drillEnemy, zigZag, dynamic, gamma, triangle, boss };
		generator.spawnSpacing = 3f;
		generator.burstStartX = 24f;
	}

	private static WeaponLaserScript Laser (string name, float x, float y, float damage, float cooldown) {
		WeaponLaserScript laser = Obj<WeaponLaserScript> (name, Robot, x, y);
		// The 4-wide beam is centred 2 units ahead of the laser, so it spans 0 to 4 from the
		// laser's position.
		Obj<SpriteRenderer> ("Beam", laser.gameObject, 2f, 0f).size = new Vector3 (4f, 0.2f, 0f);
		laser.laserColors = new List<Color32> { new Color32 (255, 0, 0, 255), new Color32 (0, 255, 0, 255) };
		laser.damage = damage;
		laser.Cooldown = cooldown;
		return laser;
	}

	/// <summary>
	/// A picture and a body of the size that does not fall, with a trigger collider: shots,
	/// rockets and enemies pass over the ground and meet what they touch.
	/// </summary>
	private static void Flying (GameObject go, Vector2 size) {
		go.AddComponent<SpriteRenderer> ().size = size;
		// A gravity scale of 0 keeps the body from falling, and the trigger collider reports
		// touches without blocking.
		go.AddComponent<Rigidbody2D> ().gravityScale = 0f;
		BoxCollider2D collider = go.AddComponent<BoxCollider2D> ();
		collider.size = size;
		collider.isTrigger = true;
	}

	private static Transform Shot (string name, bool isEnemyShot, string modifier) {
		GameObject go = Obj (name);
		// Shots are tagged Bullets and move 8 units along x; their lifetime is 3.
		go.tag = "Bullets";
		Flying (go, new Vector2 (0.3f, 0.1f));
		ShotScript shot = go.AddComponent<ShotScript> ();
		shot.isEnemyShot = isEnemyShot;
		shot.modifier = modifier;
		shot.lifeTime = 3f;
		go.AddComponent<MoveScript> ().speed = new Vector2 (8f, 0f);
		return Prefab (go);
	}

	private static Transform Rocket (Transform smoke) {
		GameObject go = Obj ("Rocket");
		go.tag = "Bullets";
		Flying (go, new Vector2 (0.4f, 0.2f));
		ShotScript shot = go.AddComponent<ShotScript> ();
		shot.modifier = string.Empty;
		// The rocket carries ten blank sprites and an empty modifier.
		shot.shotSprites = new List<Sprite> ();
		for (int i = 0; i < 10; i++)
			shot.shotSprites.Add (new Sprite ());
		MoveRocketScript move = go.AddComponent<MoveRocketScript> ();
		move.MaxSpeed = 8f;
		move.smokeTrailPrefub = smoke;
		return Prefab (go);
	}

	/// <summary>
	/// An enemy: it walks left, shows its gesture symbol and HP bar and fires its gun.
	/// </summary>
	private static Transform Enemy (string name, string gesture, float hp, Transform shotPrefab) {
		GameObject go = Obj (name);
		go.tag = "Enemy";
		// The layer puts each enemy in the tesla gun's mask.
		go.layer = EnemyLayer;
		Flying (go, Vector2.one);
		go.AddComponent<Animator> ();
		EnemyScript enemy = go.AddComponent<EnemyScript> ();
		go.AddComponent<HealthScript> ().hp = hp;
		MoveScript move = go.AddComponent<MoveScript> ();
		move.speed = new Vector2 (1f, 0f);
		enemy.gestureType = gesture;
		enemy.score = 10f;
		enemy.colliisionDamage = 10f;
		enemy.objectsMinY = -1f;
		enemy.objectsMaxY = 1f;
		// Each enemy has one death sound and one crush sound, on children of its own object.
		enemy.deathSounds = new[] { Obj<AudioSource> ("DeathSound", go) };
		enemy.crushDeathSound = Obj<AudioSource> ("CrushSound", go);

		DynamicGestureEnemyScript symbol = Obj<DynamicGestureEnemyScript> ("Symbol", go, 0f, -0.8f);
		symbol.gameObject.AddComponent<SpriteRenderer> ().size = new Vector3 (0.5f, 0.5f, 0f);
		// The symbol holds three gesture names and three blank sprites.
		symbol.gestures = new List<string> { "Gamma", "Triangle", "Alpha" };
		symbol.gestureSprites = new List<Sprite> { new Sprite (), new Sprite (), new Sprite () };

		HealthBarScript bar = Obj<HealthBarScript> ("HpBar", go, 0f, 0.8f);
		bar.backgroundObj = Obj<SpriteRenderer> ("Background", bar.gameObject).gameObject;
		bar.foregroundObj = Obj<SpriteRenderer> ("Foreground", bar.gameObject).gameObject;
		bar.frameObj = Obj<SpriteRenderer> ("Frame", bar.gameObject).gameObject;

		MachineGunScript gun = Obj<MachineGunScript> ("Gun", go, -0.5f, 0f);
		gun.gameObject.AddComponent<AudioSource> ();
		gun.isEnemy = true;
		gun.shotPrefab = shotPrefab;
		gun.damag = 5f;
		// Each enemy gun has a 50 miss chance, a 0.5 shooting rate and 3 between attacks, and is
		// the enemy's only weapon.
		gun.missChance = 50;
		gun.shootingRate = 0.5f;
		gun.shootingTime = 1f;
		gun.cooldownBetweenAttacks = 3f;
		enemy.weapons = new WeaponScript[] { gun };
		return Prefab (go);
	}
}
