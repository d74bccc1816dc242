using UnityEngine;
using System;
using SecPlayerPrefs;

/// <summary>
/// In-game HUD: quick-access buttons that fire a weapon with a shot bought in the upgrade menu, and
/// the cooldown fill over each weapon's button. PlayerScript sets a weapon's Is...Cooldown flag
/// when the weapon fires; the fill follows the weapon's cooldown until it is over.
/// </summary>
public class GameHUDScript : MonoBehaviour {
	public PlayerScript playerScript;
	public RunOutOffQuickShotsDialog NoQuickShotDialog;

	//quick shots left
	public UILabel QuickShieldCountLabel;
	public UILabel QuickLaserCountLabel;
	public UILabel QuickFlamethrowerCountLabel;
	public UILabel QuickMachineGunCountLabel;
	public UILabel QuickRocketCountLabel;
	public UILabel QuickDrillCountLabel;
	public UILabel QuickUberLaserCountLabel;
	public UILabel QuickUltraSoundCountLabel;

	//cooldown fills
	public UISprite ShieldCooldownSprite;
	public UISprite LaserCooldownSprite;
	public UISprite FlameCooldownSprite;
	public UISprite MachGunCooldownSprite;
	public UISprite RocketCooldownSprite;
	public UISprite DrillCooldownSprite;
	public UISprite UberLaserCooldownSprite;
	public UISprite UltraSoundCooldownSprite;

	//weapons
	public PlasmaShieldScript shieldScript;
	public WeaponLaserScript littleLaserScript;
	public WeaponLaserScript uberLaserScript;
	public FlamethrowerScript flamethrowerScript;
	public MachineGunScript machineGunScript;
	public WeaponRocketLauncherScript rocketLauncherScript;
	public DrillWeapon drillScript;
	public UltraSoundBeamScript ultraSoundBeamScript;

	//set by PlayerScript when the weapon fired
	public bool IsShieldCooldown;
	public bool IsLaserCooldown;
	public bool IsFlameCooldown;
	public bool IsMachGunCooldown;
	public bool IsRocketCooldown;
	public bool IsDrillCooldown;
	public bool IsUberLaserCooldown;
	public bool IsUltraSoundCooldown;

	private float timeScaleRestoreTimer;

	void Start () {
		LoadQuickAcessButtons ();
	}

	void Update () {
		if (IsShieldCooldown) {
			IsShieldCooldown = FillCooldown (ShieldCooldownSprite, shieldScript.ShowCooldown, shieldScript.GetFullCooldown);
		}
		if (IsLaserCooldown) {
			IsLaserCooldown = FillCooldown (LaserCooldownSprite, littleLaserScript.ShowCooldown, littleLaserScript.GetFullCooldown);
		}
		if (IsFlameCooldown) {
			IsFlameCooldown = FillCooldown (FlameCooldownSprite, flamethrowerScript.ShowCooldown, flamethrowerScript.GetFullCooldown);
		}
		if (IsMachGunCooldown) {
			IsMachGunCooldown = FillCooldown (MachGunCooldownSprite, machineGunScript.ShowCooldown, machineGunScript.GetFullCooldown);
		}
		if (IsRocketCooldown) {
			IsRocketCooldown = FillCooldown (RocketCooldownSprite, rocketLauncherScript.ShowCooldown, rocketLauncherScript.GetFullCooldown);
		}
		if (IsDrillCooldown) {
			IsDrillCooldown = FillCooldown (DrillCooldownSprite, drillScript.ShowCooldown, drillScript.GetFullCooldown);
		}
		if (IsUberLaserCooldown) {
			IsUberLaserCooldown = FillCooldown (UberLaserCooldownSprite, uberLaserScript.ShowCooldown, uberLaserScript.GetFullCooldown);
		}
		if (IsUltraSoundCooldown) {
			IsUltraSoundCooldown = FillCooldown (UltraSoundCooldownSprite, ultraSoundBeamScript.ShowCooldown, ultraSoundBeamScript.GetFullCooldown);
		}

		// after the ultrasound lesson time comes back to normal over a second of real time, as
		// after the gesture lessons
		if (timeScaleRestoreTimer > 0) {
			timeScaleRestoreTimer -= Time.unscaledDeltaTime;
			if (timeScaleRestoreTimer <= 0) {
				timeScaleRestoreTimer = 0;
			}
			// kept off 0.5, as GestureRobotScript does
			if (timeScaleRestoreTimer == 0.5f) {
				timeScaleRestoreTimer = 0.49f;
			}
			SpecialEffectsHelper.SlowMotion (1 - timeScaleRestoreTimer);
		}
	}

	// time comes back to normal over a second of real time (after the dynamic enemy's hint too)
	public void RestoreTimeScale () {
		timeScaleRestoreTimer = 1.0f;
	}

	// fills the sprite with the part of the cooldown left; false once the cooldown is over
	private bool FillCooldown (UISprite sprite, float cooldown, float fullCooldown) {
		if (cooldown <= 0f) {
			sprite.fillAmount = 0f;
			return false;
		}
		sprite.fillAmount = cooldown / fullCooldown;
		return true;
	}

	public void LoadQuickAcessButtons () {
		QuickShieldCountLabel.text = QuickShotsCount ("QuickShieldButtonsCount").ToString ();
		QuickLaserCountLabel.text = QuickShotsCount ("QuickLittleLaserButtonsCount").ToString ();
		QuickFlamethrowerCountLabel.text = QuickShotsCount ("QuickFireThrowerButtonsCount").ToString ();
		QuickMachineGunCountLabel.text = QuickShotsCount ("QuickMachineGunButtonsCount").ToString ();
		QuickRocketCountLabel.text = QuickShotsCount ("QuickRocketButtonsCount").ToString ();
		QuickDrillCountLabel.text = QuickShotsCount ("QuickDrillButtonsCount").ToString ();
		QuickUberLaserCountLabel.text = QuickShotsCount ("QuickUberLaserButtonsCount").ToString ();
		QuickUltraSoundCountLabel.text = QuickShotsCount ("QuickUltraSoundButtonsCount").ToString ();
	}

	// 3 when none were saved, as in the upgrade menu
	private int QuickShotsCount (string key) {
		int count = 3;
		if (SecurePlayerPrefs.HasKey (key)) {
			count = SecurePlayerPrefs.GetInt (key);
		}
		return count;
	}

	/// <summary>
	/// Fires the weapon and spends a shot when it fired. With no shot left the run-out dialog opens
	/// over paused time; EscHandler resumes both when it closes.
	/// </summary>
	private bool UseQuickShot (string key, string shotName, UILabel countLabel, Func<bool> shoot) {
		int count = QuickShotsCount (key);
		if (count <= 0) {
			NoQuickShotDialog.quickShotName = shotName;
			NoQuickShotDialog.Show ();
			playerScript.PauseTime ();
			DeactivateControls ();
			return false;
		}
		if (!shoot ()) {
			return false;
		}
		count--;
		SecurePlayerPrefs.SetInt (key, count);
		countLabel.text = count.ToString ();
		return true;
	}

	public void QuickShield () {
		UseQuickShot ("QuickShieldButtonsCount", "shield", QuickShieldCountLabel, playerScript.ActvatePlasmaShield);
	}

	public void QuickLaser () {
		UseQuickShot ("QuickLittleLaserButtonsCount", "laser", QuickLaserCountLabel, playerScript.ShootLaser);
	}

	public void QuickFlamethrower () {
		UseQuickShot ("QuickFireThrowerButtonsCount", "flamethrower", QuickFlamethrowerCountLabel, playerScript.ShootFlameThrower);
	}

	public void QuickMachineGun () {
		UseQuickShot ("QuickMachineGunButtonsCount", "machinegun", QuickMachineGunCountLabel, playerScript.ShootMachinegun);
	}

	public void QuickRocket () {
		UseQuickShot ("QuickRocketButtonsCount", "rocket", QuickRocketCountLabel, playerScript.ShootRocketLauncher);
	}

	public void QuickDrill () {
		UseQuickShot ("QuickDrillButtonsCount", "drill", QuickDrillCountLabel, playerScript.ShootDrill);
	}

	public void QuickUberLaser () {
		UseQuickShot ("QuickUberLaserButtonsCount", "uberlaser", QuickUberLaserCountLabel, playerScript.ShootUberLaser);
	}

	public void QuickUltraSound () {
		// a press with no shot left only opens the run-out dialog
		bool pressed = QuickShotsCount ("QuickUltraSoundButtonsCount") > 0;
		UseQuickShot ("QuickUltraSoundButtonsCount", "ultrasound", QuickUltraSoundCountLabel, playerScript.ShootUltraSoundBeam);
		if (pressed && SecurePlayerPrefs.HasKey ("learning_gesture") &&
		    SecurePlayerPrefs.GetString ("learning_gesture").Equals ("UltraSound")) {
			// the ultrasound lesson (EnemyScript starts it) ends with the first press, as a gesture
			// lesson ends with its gesture, whether or not the beam found a target
			SecurePlayerPrefs.SetInt ("ultra_sound_learned", 1);
			SecurePlayerPrefs.SetString ("learning_gesture", string.Empty);
			SpecialEffectsHelper.Instance.DisableUltraSoundHint ();
			RestoreTimeScale ();
		}
	}

	public void DeactivateControls () {
		//deactivate all controls
		foreach (Collider col in gameObject.GetComponentsInChildren<Collider> ()) {
			col.enabled = false;
		}
	}

	public void ActivateControls () {
		//activate all controls
		foreach (Collider col in gameObject.GetComponentsInChildren<Collider> ()) {
			col.enabled = true;
		}
	}
}
