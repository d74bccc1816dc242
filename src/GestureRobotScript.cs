/*
 * Turns recognized point-cloud gestures into the player robot's weapon actions and keeps
 * achievement and tutorial state around them. Start reads the saved unlock flags and loads a
 * per-weapon counter only for achievements still locked. OnCustomGesture fires the weapon, raises
 * those counters, and on Android or iOS with the game service connected unlocks the achievement
 * and saves its flag. While the game is slowed for a tutorial and the gesture matches the saved
 * learning tag, the gesture is marked learned, its hint is hidden, and a one-second timer lets
 * Update ease time back through SpecialEffectsHelper.SlowMotion. OnDestroy writes every counter
 * back.
 */
using UnityEngine;

public class GestureRobotScript : MonoBehaviour 
{
	public GameObject robot;
	private PlayerScript playerScript;

	public GameObject trail;
	private SwipeTrail swipeScript;

	/// <summary>
	/// Real time of the last accepted gesture, used for the 0.1 second debounce; it is set even
	/// when the gesture then fails the score check.
	/// </summary>
	private float lastGestureTime;

	/// <summary>
	/// Seconds of unscaled time left in the slow-motion recovery, with 0 meaning idle; set to 1.0
	/// when a learning gesture is completed and counted down by Update.
	/// </summary>
	private float timeScaleRestoreTimer;

	public UILabel HintLabel;
	public Animator HintAnimator;

	public Animator shieldAnimator;
	public Animator lLaserAnimator;
	public Animator flameAnimator;
	public Animator machGunAnimator;
	public Animator rocketAnimator;
	public Animator drillAnimator;
	public Animator uLaserAnimator;
	public Animator ultraSoundAnimator;

	void Start () 
	{
		playerScript = robot.GetComponent<PlayerScript>();
		swipeScript = trail.GetComponent<SwipeTrail>();

		// Only the presence of each unlocked key is checked here; its stored value is not read.
		pyroAchievementUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey("pyro_achievement_unlocked");
		machGunUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey("mach_gun_achievement_unlocked");
		rocketUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey("rocket_achievement_unlocked");
		shieldUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey("shield_achievement_unlocked");
		laserUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey("laser_achievement_unlocked");
		drillUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey("drill_achievement_unlocked");
		maraphonUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey("maraphon_achievement_unlocked");

		// A counter is loaded only while its achievement is still locked and a count was saved;
		// otherwise it starts this session at 0.
		if(!pyroAchievementUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey("flamethrower_shots_count"))
		{
			flameThrowerShotsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("flamethrower_shots_count");
		}

		if(!machGunUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey("mach_gun_shots_count"))
		{
			machGunShotsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("mach_gun_shots_count");
		}

		if(!rocketUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey("rocket_shots_count"))
		{
			rocketShotsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("rocket_shots_count");
		}

	    if(!shieldUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey("shield_activation_count"))
		{
			shieldActivationCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("shield_activation_count");
		}

		if(!laserUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey("laser_shots_count"))
		{
			laserShotsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("laser_shots_count");
		}

		if(!drillUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey("drill_shots_count"))
		{
			drillShotsCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("drill_shots_count");
		}

		if(!maraphonUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey("all_gestures_count"))
		{
			totoalGesturesCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt("all_gestures_count");
		}
	}

	/// <summary>
	/// Read once in Start; unlocking during play saves the key but leaves these fields unchanged,
	/// so the matching counters keep counting until the next Start.
	/// </summary>
	private bool pyroAchievementUnlocked;
	private bool machGunUnlocked;
	private bool rocketUnlocked;
	private bool shieldUnlocked;
	private bool laserUnlocked;
	private bool drillUnlocked;
	private bool maraphonUnlocked;

	private int flameThrowerShotsCount;
	private int machGunShotsCount;
	private int rocketShotsCount;
	private int shieldActivationCount;
	private int laserShotsCount;
	private int drillShotsCount;
	/// <summary>
	/// Counts every gesture that passes the debounce, including ones later rejected by the score
	/// check, toward the 10000-gesture achievement.
	/// </summary>
	private int totoalGesturesCount;

	private void OnCustomGesture(PointCloudGesture gesture) 
	{
		// Drops gestures arriving within 0.1 s of the last accepted one; realtimeSinceStartup
		// ignores timeScale, so the window stays 0.1 real seconds during slow motion.
		if (Time.realtimeSinceStartup - lastGestureTime < 0.1f)
		{
			return;
		}

		if(!maraphonUnlocked)
		{
			totoalGesturesCount++;

			// Reaching the threshold off mobile or while disconnected unlocks nothing; the counter
			// keeps rising and the unlock is tried again on each later gesture.
			if(totoalGesturesCount >= 10000)
			{
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
					{
						UM_GameServiceManager.instance.UnlockAchievement("maraphon");
						SecPlayerPrefs.SecurePlayerPrefs.SetInt("maraphon_achievement_unlocked", 1);
					}
				}
			}
		}

		lastGestureTime = Time.realtimeSinceStartup;

		// A match score of 0.005 or lower is a failed gesture: the player is told and no weapon
		// fires. For example 0.004 stops here, while 0.006 goes on to the template checks. A
		// template name matching no branch below fires nothing after GestureCorrectInput.
		if(gesture.MatchScore <= 0.005)
		{
			playerScript.GestureIncorrectInput();
			return;
		}

		playerScript.GestureCorrectInput();

		if (gesture.RecognizedTemplate.name.Equals("GestureAlpha"))
		{
			playerScript.ShootLaser();

			// MARK: disable learning gestures
			if(Time.timeScale < 1 && 
			   SecPlayerPrefs.SecurePlayerPrefs.HasKey("learning_gesture") && 
			   SecPlayerPrefs.SecurePlayerPrefs.GetString("learning_gesture").Equals("Alpha"))
			{
				// Reached only while timeScale is below 1 and the saved learning tag names this
				// gesture; each template has its own tag and learned key. The 1.0 timer starts
				// Update's one-second return from slow motion, and clearing the tag keeps this
				// tutorial step from completing twice.
				timeScaleRestoreTimer = 1.0f;

				SecPlayerPrefs.SecurePlayerPrefs.SetInt("hook_is_learned", 1);
				SecPlayerPrefs.SecurePlayerPrefs.SetString("learning_gesture", string.Empty);

				ResetAnimator();
				DisableLLaserHint();
			}

			// MARK: trace laser shots achievement
			if(!laserUnlocked)
			{
				laserShotsCount++;
				
				// Thresholds differ per weapon: 200 for laser, flame thrower, shield and machine
				// gun, 100 for rockets and 50 for the drill.
				if(laserShotsCount >= 200)
				{
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
						{
							UM_GameServiceManager.instance.UnlockAchievement("laser_shots");
							SecPlayerPrefs.SecurePlayerPrefs.SetInt("laser_achievement_unlocked", 1);
						}
					}
				}
			}

			return;
		}
		
		if (gesture.RecognizedTemplate.name.Equals("GestureGamma"))
		{
			playerScript.ShootFlameThrower();

			// MARK: trace flame throwed achievement
			if(!pyroAchievementUnlocked)
			{
				flameThrowerShotsCount++;
				
				if(flameThrowerShotsCount >= 200)
				{
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
						{
							UM_GameServiceManager.instance.UnlockAchievement("pyro");
							SecPlayerPrefs.SecurePlayerPrefs.SetInt("pyro_achievement_unlocked", 1);
						}
					}
				}
			}

			// MARK: disable learning gestures
			if(Time.timeScale < 1 && 
			   SecPlayerPrefs.SecurePlayerPrefs.HasKey("learning_gesture") && 
			   SecPlayerPrefs.SecurePlayerPrefs.GetString("learning_gesture").Equals("Gamma"))
			{
				timeScaleRestoreTimer = 1.0f;

				SecPlayerPrefs.SecurePlayerPrefs.SetInt("gamma_is_learned", 1);
				SecPlayerPrefs.SecurePlayerPrefs.SetString("learning_gesture", string.Empty);

				ResetAnimator();
				DisableFlameThrowerHint();
			}

			return;
		}
		
		if (gesture.RecognizedTemplate.name.Equals("GestureUberLaser"))
		{
			// The UberLaser branch has no achievement counter; only the tutorial step follows the
			// shot.
			playerScript.ShootUberLaser();

			// MARK: disable learning gestures
			if(Time.timeScale < 1 && 
			   SecPlayerPrefs.SecurePlayerPrefs.HasKey("learning_gesture") && 
			   SecPlayerPrefs.SecurePlayerPrefs.GetString("learning_gesture").Equals("UberLaser"))
			{
				timeScaleRestoreTimer = 1.0f;
				
				SecPlayerPrefs.SecurePlayerPrefs.SetInt("uber_is_learned", 1);
				SecPlayerPrefs.SecurePlayerPrefs.SetString("learning_gesture", string.Empty);

				ResetAnimator();
				DisableULaserHint();
			}

			return;
		}
		
		if (gesture.RecognizedTemplate.name.Equals("GesturePlasmaShield"))
		{
			playerScript.ActvatePlasmaShield();

			// MARK: disable learning gestures
			if(Time.timeScale < 1 && 
			   SecPlayerPrefs.SecurePlayerPrefs.HasKey("learning_gesture") && 
			   SecPlayerPrefs.SecurePlayerPrefs.GetString("learning_gesture").Equals("Circle"))
			{
				timeScaleRestoreTimer = 1.0f;

				SecPlayerPrefs.SecurePlayerPrefs.SetInt("circle_is_learned", 1);
				SecPlayerPrefs.SecurePlayerPrefs.SetString("learning_gesture", string.Empty);
				
				ResetAnimator();
				DisableShieldHint();
			}

			if(!shieldUnlocked)
			{
				shieldActivationCount++;
				
				if(shieldActivationCount >= 200)
				{
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
						{
							UM_GameServiceManager.instance.UnlockAchievement("shield_activations");
							SecPlayerPrefs.SecurePlayerPrefs.SetInt("shield_achievement_unlocked", 1);
						}
					}
				}
			}

			return;
		}
		
		if (gesture.RecognizedTemplate.name.Equals("GestureTriangle"))
		{
			playerScript.ShootMachinegun();

			// MARK: trace mach gun achievement
			if(!machGunUnlocked)
			{
				machGunShotsCount++;
				
				if(machGunShotsCount >= 200)
				{
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
						{
							UM_GameServiceManager.instance.UnlockAchievement("mach_gun_shots");
							SecPlayerPrefs.SecurePlayerPrefs.SetInt("mach_gun_achievement_unlocked", 1);
						}
					}
				}
			}

			// MARK: disable learning gestures
			if(Time.timeScale < 1 && 
			   SecPlayerPrefs.SecurePlayerPrefs.HasKey("learning_gesture") && 
			   SecPlayerPrefs.SecurePlayerPrefs.GetString("learning_gesture").Equals("Triangle"))
			{
				timeScaleRestoreTimer = 1.0f;
				
				SecPlayerPrefs.SecurePlayerPrefs.SetInt("v_is_learned", 1);
				SecPlayerPrefs.SecurePlayerPrefs.SetString("learning_gesture", string.Empty);

				ResetAnimator();
				DisableMachGunHint();
			}

			return;
		}
		
		if (gesture.RecognizedTemplate.name.Equals("GestureRocket"))
		{
			playerScript.ShootRocketLauncher();

			// MARK: trace roket achievement
			if(!rocketUnlocked)
			{
				rocketShotsCount++;
				
				if(rocketShotsCount >= 100)
				{
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
						{
							UM_GameServiceManager.instance.UnlockAchievement("rocket_shots");
							SecPlayerPrefs.SecurePlayerPrefs.SetInt("rocket_achievement_unlocked", 1);
						}
					}
				}
			}

			// MARK: disable learning gestures
			if(Time.timeScale < 1 && 
			   SecPlayerPrefs.SecurePlayerPrefs.HasKey("learning_gesture") && 
			   SecPlayerPrefs.SecurePlayerPrefs.GetString("learning_gesture").Equals("Rocket"))
			{
				timeScaleRestoreTimer = 1.0f;
				
				SecPlayerPrefs.SecurePlayerPrefs.SetInt("rocket_is_learned", 1);
				SecPlayerPrefs.SecurePlayerPrefs.SetString("learning_gesture", string.Empty);
				
				ResetAnimator();
				DisableRocketHint();
			}

			return;
		}

		if (gesture.RecognizedTemplate.name.Equals("GestureDrill"))
		{
			playerScript.ShootDrill();

			// MARK: disable learning gestures
			if(Time.timeScale < 1 && 
			   SecPlayerPrefs.SecurePlayerPrefs.HasKey("learning_gesture") && 
			   SecPlayerPrefs.SecurePlayerPrefs.GetString("learning_gesture").Equals("Drill"))
			{
				timeScaleRestoreTimer = 1.0f;
				
				SecPlayerPrefs.SecurePlayerPrefs.SetInt("drill_is_learned", 1);
				SecPlayerPrefs.SecurePlayerPrefs.SetString("learning_gesture", string.Empty);
				
				ResetAnimator();
				DisableDrillHint();
			}

			// MARK: trace drill shots achievement
			if(!drillUnlocked)
			{
				drillShotsCount++;
				
				if(drillShotsCount >= 50)
				{
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
						{
							UM_GameServiceManager.instance.UnlockAchievement("drill_shots");
							SecPlayerPrefs.SecurePlayerPrefs.SetInt("drill_achievement_unlocked", 1);
						}
					}
				}
			}

			return;
		}
	}

	void OnDestroy()
	{
		// Counters are persisted only here. For an achievement already unlocked at Start its
		// counter was not loaded and began at 0, so this write stores only the current session's
		// count under that key.
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("all_gestures_count", totoalGesturesCount);
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("laser_shots_count", laserShotsCount);
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("flamethrower_shots_count", flameThrowerShotsCount);
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("shield_activation_count", shieldActivationCount);
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("mach_gun_shots_count", machGunShotsCount);
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("rocket_shots_count", rocketShotsCount);
		SecPlayerPrefs.SecurePlayerPrefs.SetInt("drill_shots_count", drillShotsCount);
	}

	private void Update()
	{
		// MARK: set slowmotion for gestures when learning
		if(timeScaleRestoreTimer > 0)
		{
			// Counts down in unscaled time so the recovery lasts one real second even while
			// timeScale is low.
			timeScaleRestoreTimer -= Time.unscaledDeltaTime;

			if(timeScaleRestoreTimer <= 0)
			{
				timeScaleRestoreTimer = 0;
			}

			if(timeScaleRestoreTimer == 0.5f)
			{
				timeScaleRestoreTimer = 0.49f;
			}

			// SlowMotion receives the elapsed part of the second, rising from 0 toward 1; for
			// example 0.3 s after the trigger the timer is 0.7 and the call is SlowMotion(0.3).
			// The timer is clamped to 0 above, so the last call passes exactly 1 and later frames
			// skip the branch.
			SpecialEffectsHelper.SlowMotion(1 - timeScaleRestoreTimer);
		}
	}

	// MARK: scene gestures learning
	private void ResetAnimator()
	{
		// Sets clip_idx back to 0 on the shared hint animator; the per-weapon animators are
		// handled by the Disable methods below.
		HintAnimator.SetInteger("clip_idx", 0);
	}

	/// <summary>
	/// Each Disable hint method repeats the same three steps for its own weapon animator: remove
	/// the label's TypewriterEffect component, switch that animator's show_hint off, and empty the
	/// shared HintLabel text.
	/// </summary>
	private void DisableFlameThrowerHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		flameAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}
	
	private void DisableShieldHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		shieldAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}
	
	private void DisableRocketHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		rocketAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}
	
	private void DisableMachGunHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		machGunAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}
	
	private void DisableLLaserHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		lLaserAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}

	private void DisableDrillHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		drillAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}
	
	private void DisableULaserHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		uLaserAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}

	private void DisableUltraSoundHint()
	{
		Destroy (HintLabel.gameObject.GetComponent<TypewriterEffect>());
		ultraSoundAnimator.SetBool("show_hint", false);
		HintLabel.text = string.Empty;
	}
}
