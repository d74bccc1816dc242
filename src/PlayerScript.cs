/*
 * Runs the player robot during a level. At start it loads upgrades, score and currencies from
 * SecPlayerPrefs. It moves the robot by walking steps or jetpack bursts, and on request fires one
 * of several weapons, each choosing its target from generator.objects by the enemy's gestureType
 * and by its x position against fireRange. Enemy contact and enemy shots lower currentHp, which
 * updates the HP bar, the label and the damage particles; at zero hp OnDeath shows DeadMenu, and
 * ContinueButtonPresssed can spend power to revive. Kills raise score, energy and combo, and
 * StartWinAnimation saves progress, advances Level and reports achievements. Start must run before
 * the public methods, because it caches every component they use, while the dead, levelComplete
 * and isPause flags gate most actions and Time.timeScale is shared by pause, slow motion, death
 * and win.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// Expects an Animator, a Rigidbody2D and a GeneratorScript on the same GameObject, and
/// PlasmaShieldScript, Forcefield_Mobile and TeslaGunScript among its children; Start fetches all
/// of them.
/// </summary>
public class PlayerScript : MonoBehaviour
{
		/// <summary>
		/// Set only by StartWinAnimation. Once true, Damage, every weapon, the shield and StartStep
		/// ignore calls for the rest of the level.
		/// </summary>
		private bool levelComplete;
		private Animator RobotAnimator; // animator component for state machine
		public ParticleSystem flamethrower; // Particle system with all effect, also - collider
		public float jetpackForce = 75f; //force applied to the robot while he flying
		public float flyingSpeed = 1f; //spid applied to the robot while he flying
		public float forwardMovementSpeed = 3f; //spid of the robot while he running
		private bool dead; // robot is dead
		public float maxHp = 1f; //max hp of the robot
		private float currentHp = 1f; // current hp of the robot
		/// <summary>
		/// A fraction of maxHp rather than a flat amount: with maxHp 200 and 0.10, each heal
		/// through CurrentHp adds 20. LoadUpgradeValues replaces it from the "HpBoost" key.
		/// </summary>
		private float healHpPercnt = 0.10f; // how much robot will be healled after he kills enemy
		/// <summary>
		/// Seconds of jetpack flight granted by each SpeedBoost, also added to the flight total
		/// that counts toward an achievement; loaded from "FastBoost".
		/// </summary>
		private float flyingTime = 1f; // time of the flyin
		private float score; // player score for current game session;
		/// <summary>
		/// Multiplies enemyScore in OnEnemyKilling. ComboMultipayer raises it by 0.2 per kill up to
		/// 5, and an enemy touching the robot without the shield resets it to 1.
		/// </summary>
		private float combo = 1f; // combo multipler of the killed enemy score
 
		public float stepLen = 0.8f; // step len
		public float aimingTime = 1f; // time needed to aiming in one target
		/// <summary>
		/// Overall level counter, read from and saved to the "Level" key. Start splits it into
		/// world and zone for the label, and StartWinAnimation increments it.
		/// </summary>
		private int Level = 1;

		/// <summary>
		/// Written by PauseTime and read by UnPauseTime to decide which scale to resume with.
		/// </summary>
		private float lastTimeScale = 1.0f; //last time scale we set on time sacler during playing game.

		private float slowMotionTime = 2.0f; // time during slow motion
		/// <summary>
		/// Also applied as the pitch of every AudioSource through SetTimeScale. UnPauseTime
		/// compares against it exactly, so the saved scale must equal this value to be restored.
		/// </summary>
		private float slowMotionScale = 0.5f; // scale of time during slow motion
		/// <summary>
		/// Grows by enemyScore / 10 per kill and is saved under "energy" on every kill, not only
		/// when the level ends.
		/// </summary>
		private float energy;
		/// <summary>
		/// Stored under "donat_currency"; ContinueButtonPresssed spends it and saves the rest.
		/// </summary>
		private int power;
		/// <summary>
		/// Starts true. Any successful weapon or ability use while hp is above 20% of max clears
		/// it, and if it is still true at the win the "handicap" achievement is unlocked.
		/// </summary>
		private bool handicapGiven = true;

		/// <summary>
		/// The setter pushes each new value to the animator's "speed" parameter, so RobotAnimator
		/// must already be cached by Start before anything assigns it.
		/// </summary>
		public float ForwardMovementSpeed 
		{
				get{ return forwardMovementSpeed;} 
				set
				{ 
						forwardMovementSpeed = value; 
						RobotAnimator.SetFloat ("speed", forwardMovementSpeed);
				}
		}

		public bool Dead
		{
				get{ return dead;}
				set{ dead = value;}
		}

		// heals the robot by healHpPercnt of max hp, the assigned value is not used
		public float CurrentHp
		{
				get{ return currentHp;}
				set
				{
						// While dead this does nothing, so a kill that lands after death cannot
						// raise hp; a revive goes through ContinueButtonPresssed instead.
						if (!dead) {
								currentHp += maxHp * healHpPercnt;
								if (currentHp > maxHp)
										currentHp = maxHp;
								AdjustDamageEffects ();
								HpProgressBar.value = currentHp / maxHp;
								// A fractional hp between 0 and 1 would truncate to "0/…" while
								// the robot still lives, so that range is shown as "1/max"; for
								// example 0.4 of 100 shows "1/100".
								if (currentHp >= 1f || currentHp <= 0f)
										HpLabel.text = ((int)currentHp).ToString () + "/" + ((int)maxHp).ToString ();
								else
										HpLabel.text = "1/" + ((int)maxHp).ToString ();
						}
				}
		}

		public ParallaxScroll parallax; //the scrips that make parallax look
		private GeneratorScript generator; // script that contain game level serference
		/// <summary>
		/// Scratch list shared by several weapon methods and KillAllEnemies; each clears it before
		/// filling it, so its contents only mean something within one call.
		/// </summary>
		private List< GameObject > onScreenList; // list of the enemies that are on the screen
		/// <summary>
		/// Used only by ShootRocketLauncher, next to onScreenList.
		/// </summary>
		private List< GameObject > farObjects; //list of the enemies that are far

		private GameObject littleLaserTarget; // current target for the little laser`
		private GameObject flameThrowerTarget; //current target for the flame thower
		private GameObject machinegunTarget; // current target for the machin gun
		private GameObject drillTarget; // current target for the drill weapon

		private PlasmaShieldScript shieldScript; //script of the shield
		private Forcefield_Mobile shieldForceField; // scrit of the forcefield, that apear when we hit by bullet

		public  GameObject uberLaser; //reference to the uber laser gameobject
		public  GameObject littleLaser; //reference to the little laser gameobject
		public  GameObject rocketLauncher; //reference to the rocket laucnher gameobject
		public  GameObject machineGun; //reference to the machine gun gameobject
		public  GameObject drll; //reference to the drill gameobject
		public  GameObject ultraSoundBeam; //reference to the ultra sound gameobject

		private FlamethrowerScript flamethrowerScript; // refence to the falmethowerScript
		private MachineGunScript machineGunScript; // refernece to the machineGUnScript
		private WeaponLaserScript littleLaserScript; // referenec to littleLaserScrip
		private WeaponLaserScript uberLaserScript; // reference to the UberLaserScript
		private WeaponRocketLauncherScript rocketLauncherScript; // reference to the rocketLauncherScript
		private DrillWeapon drillScript; // reference to the drillScript
		private UltraSoundBeamScript ultraSoundBeamScript; // reference to the ultraSoundBeamScript
		private TeslaGunScript teslaGunScript; // reference to the teslaGunScript
		/// <summary>
		/// Positive while the robot flies. FixedUpdate counts it down and applies jetpack force,
		/// and while it is above zero Update does not step the robot forward and ShootDrill refuses
		/// to start.
		/// </summary>
		private float speedUpTimer; // timer fo the jumping action
		/// <summary>
		/// While true and not flying, Update slides the robot forward by stepLen units per second.
		/// StartStep sets it; StopStep, the drill, death and the win clear it.
		/// </summary>
		private bool makingStep;  //flag if player is making a step, or FLYING
		/// <summary>
		/// Set to aimingTime when a flamethrower or machine-gun shot locks the hands; a new lock
		/// happens only once both this and shootingTimer have run out.
		/// </summary>
		private float aimingTimer; // timer for the aiming time
		/// <summary>
		/// Set to aimingTime by ShootFlameThrower. Update fires the flamethrower when it crosses
		/// zero, and while it is positive ShootFlameThrower rejects new shots.
		/// </summary>
		private float shootFlameThrowerDeleyTimer = 0f; // timer fo the delay when we shoot flameThrower
		private float shootMachineGunDeleyTimer = 0f; // timer fo the delay when we shoot machine gun

		/// <summary>
		/// Time the hands stay locked after a delayed attack. When it crosses zero, Update sets
		/// "can_move_hands" back to true.
		/// </summary>
		private float shootingTimer = 0f; // timer for shooting

		/// <summary>
		/// Set by DisplayPauseMenu and cleared by ResumeGame; it blocks all weapons and the shield.
		/// </summary>
		private bool isPause = false; // flag if game is pause

		//damageParticles
		public GameObject obj80HpDamagEffect; // on the gameObject that contain particle system that represent 80% damage
		public GameObject obj50HpDamagEffect; // on the gameObject that contain particle system that represent 50% damage
		public GameObject obj30HpDamagEffect; // on the gameObject that contain particle system that represent 30% damage
		public GameObject obj0HpDamagEffect; // on the gameObject that contain particle system that represent 0% damage
		/// <summary>
		/// These four are cached in Start from the obj…HpDamagEffect objects, and
		/// AdjustDamageEffects starts and stops them by hp ratio.
		/// </summary>
		private ParticleSystem particleSys80Hp; 
		private ParticleSystem particleSys50Hp; 
		private ParticleSystem particleSys30Hp; 
		private ParticleSystem particleSys0Hp; 

		//controls artists
		public UILabel ScoreLabel; //labels for the score

		public UILabel EnergyLabel; //labels for the energy

		public UILabel PowerLabel; //labels for the power

		public UILabel lvlLabel; //lable for the game level number

		public UILabel ComboLabel; //label for the combo
		public Animator comboLabelAnimator; // animator for the combo lables Animations
		public GameObject LvlCompleteMenu; //gameobject with all lvl complte menu components
		private LevelCompleteMenu completeMenuScript; //levelComptete script
		public DeadMenuScript DeadMenu; //gameObject with deadMenu components;
		public  NotEnoughPowerDialog NotEnoughPower;

		private  Transform PlayerTransform;//transofmr of the gameObject
		private Rigidbody2D PlayerRigidBody; //rigidbody of the robot
		private Vector3 dir; //direcion of the flyin
		private Vector3 angleVector; // rotation of the rotating weapon
		private Vector2 newVelocity;
		/// <summary>
		/// X threshold for targeting: laser, flamethrower, machine gun, drill and rocket only
		/// consider enemies whose x is strictly greater than this transform's x.
		/// </summary>
		public Transform fireRange;
		
		public UILabel reloadingLabel;
		/// <summary>
		/// Its "showReloading" bool shows reloadingLabel when a weapon or the shield cannot fire;
		/// ResetReloadingAnimator clears it 0.5 s later.
		/// </summary>
		private Animator reloadingLabelAnimator;
  
		public EscHandler EscHandlerScript; //reference to the EscHandlerScript
 
		public GameHUDScript GameHud; //reference to the HUDscript

		/// <summary>
		/// StopStep plays one entry chosen at random, so the array must hold at least one source.
		/// </summary>
		public AudioSource[] FootstepAudio;
		public AudioSource JetpackSource;

		public UIProgressBar HpProgressBar; // progress bar for the Hp
		public UILabel  HpLabel; //hp label
		

		public UIFont MyBitmapfont;
		

		/// <summary>
		/// Each value is read only when its key exists; otherwise the current field or weapon value
		/// stays as it is. All weapon scripts must already be cached, which Start ensures by
		/// calling this after its lookups. Passing loadHp true refills hp and also restores the
		/// saved score.
		/// </summary>
		public void LoadUpgradeValues (bool loadHp = false)
		{
				float oldMaxHp = maxHp;
				if(SecPlayerPrefs.SecurePlayerPrefs.HasKey ("HP"))
					maxHp = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("HP");
			
				// Refills hp when asked to, or whenever the stored max changed. For example, a
				// saved "HP" of 150 against the default 1 sets both maxHp and currentHp to 150.
				if (loadHp || maxHp != oldMaxHp) {
						currentHp = maxHp;
				}
				HpProgressBar.value = currentHp / maxHp;
				if (currentHp >= 1f || currentHp <= 0f)
						HpLabel.text = ((int)currentHp).ToString () + "/" + ((int)maxHp).ToString ();
				else
						HpLabel.text = "1/" + ((int)maxHp).ToString ();



				//Flame Thrower upgrades
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("FireThrowerPower")) {
						flamethrowerScript.damage = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("FireThrowerPower");
				}
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("FireThrowerCooldown")) {
						flamethrowerScript.Cooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("FireThrowerCooldown");
				}
				//
				// Shield Upgrades
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("ShieldPower")) {
						shieldScript.shieldActivationTime = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("ShieldPower");
						shieldScript.LoadShieldColor ();
				}
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("ShieldCooldown")) {
						shieldScript.Cooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("ShieldCooldown");
				}
				//
				// Little Laser Upgrades
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("LittleLaserPower")) {							
						littleLaserScript.damage = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("LittleLaserPower");
				} 
				// Runs whether or not a power key exists, so the laser color is always refreshed.
				littleLaserScript.LoadLaserColor ();
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("LittleLaserCooldown")) {
						littleLaserScript.Cooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("LittleLaserCooldown");
				}

				//
				// MachineGUN Upgrades
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("MachineGunPower")) {
						machineGunScript.damag = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("MachineGunPower");
				}
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("MachineGunCooldown")) {
						machineGunScript.cooldownBetweenAttacks = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("MachineGunCooldown");
				}
				//
				//Rocket Upgrades
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("RocketPower")) {
						rocketLauncherScript.damage = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("RocketPower");
				}
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("RocketCooldown")) {
						rocketLauncherScript.shootingRate = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("RocketCooldown");
				}
				//
				//Drill UPgrades
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("DrillPower")) {
						drillScript.damag = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("DrillPower");
				}
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("DrillCooldown")) {
						drillScript.shootingRate = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("DrillCooldown");
				}
				//
				//Uber Laser upgrades
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("UberLaserCooldown")) {
						uberLaserScript.Cooldown = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("UberLaserCooldown");
				}
				//
				//fast
				
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("FastBoost")) {
						flyingTime = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("FastBoost");
				}

				//heal
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("HpBoost")) {
						healHpPercnt = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("HpBoost");
				}
				//
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("score") && loadHp) {
						score = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("score");
				}

				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("energy")) {
						energy = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("energy");
				}

				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("donat_currency")) {
						power = SecPlayerPrefs.SecurePlayerPrefs.GetInt ("donat_currency");
				}

				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("SlowBoost")) {
						slowMotionTime = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("SlowBoost");
				}

				// The int casts truncate toward zero, so an energy of 12.9 shows "12".
				EnergyLabel.text = ((int)energy).ToString ();
				PowerLabel.text = power.ToString ();
				ScoreLabel.text = ((int)score).ToString ();
		}
		/// <summary>
		/// Read once in Awake. While it is false, SpeedBoost keeps adding to totalFlyTime and
		/// checks the 60-second threshold.
		/// </summary>
		private bool iBeleveICanFlyUnlocked;
		private float totalFlyTime;
		/// <summary>
		/// madeAShot and touchAnEnemy start false each level; StartWinAnimation reads them for the
		/// "bulldozer" and "uncontact" achievements.
		/// </summary>
		private bool madeAShot;
		private bool touchAnEnemy;
		/// <summary>
		/// Switches from menu music to level music, initializes advertising when the platform
		/// supports it, and loads the saved flight-time progress. Runs before Start.
		/// </summary>
		void Awake ()
		{
				if (MusicControllerScript.instance != null) {
						MusicControllerScript.instance.StopMenuMusic ();
						MusicControllerScript.instance.PlayLevelMusic ();
				}
				if (UnityEngine.Advertisements.Advertisement.isSupported) {
						UnityEngine.Advertisements.Advertisement.allowPrecache = true;

						// This key is passed to Advertisement.Initialize unchanged; only on
						// IPhonePlayer is it swapped for the iOS variant.
						string key = "UNITY_ADS_GAME_ID";

						if (Application.platform == RuntimePlatform.IPhonePlayer) {
								key = "UNITY_ADS_IOS_GAME_ID";
						}

						Advertisement.Initialize (key, false);

				} else {
						Debug.Log ("Platform not supported"); 
				}

				iBeleveICanFlyUnlocked = SecPlayerPrefs.SecurePlayerPrefs.HasKey ("i_beleve_i_can_fly_unlocked");

				// Saved flight time is loaded only while the achievement is still locked; once
				// unlocked, totalFlyTime stays at 0 and is never used.
				if (!iBeleveICanFlyUnlocked && SecPlayerPrefs.SecurePlayerPrefs.HasKey ("total_fly_time")) {
						totalFlyTime = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("total_fly_time");

				}
		}

		/// <summary>
		/// Replaces the bitmap font on every UILabel present in the scene at call time, so labels
		/// created later keep their own font. For Arabic it also tightens spacingX to -4.
		/// </summary>
		private void SetFontForLang (bool arab)
		{
				UILabel[] labels = FindObjectsOfType < UILabel > ();
				foreach (UILabel label in labels) {
						label.bitmapFont = MyBitmapfont;
						if (arab)
								label.spacingX = -4;
				}
		}

		void Start ()
		{

				// Any language other than the four listed switches to MyBitmapfont, and Arabic
				// additionally gets the tighter spacing.
				if (!Localization.language.Equals ("English") && !Localization.language.Equals ("Italian") && 
						!Localization.language.Equals ("Russian") && !Localization.language.Equals ("Ukrainian")) {
						SetFontForLang (Localization.language.Equals ("Arabic"));
				}

				angleVector = Vector3.zero;

				//loading level count
		if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("Level"))
				Level = SecPlayerPrefs.SecurePlayerPrefs.GetInt ("Level");

		// Levels 1–9 give world 1 and zone = Level. A multiple of ten stays in the previous world
		// as zone 10: Level 10 gives (20/10)=2, then zone 0 becomes 10 and world becomes 1. Level
		// 23 gives world 3, zone 3. A stored Level of 0 ends at world 0, which the next check
		// raises to 1.
		int world = (Level + 10) / 10;

				int zone = Level % 10;
				if(zone == 0){
						zone = 10;
						world--;
				}
		if (world == 0) {
				world = 1;
		}

		lvlLabel.text = Localization.Get ("Game_world") + ": " + world + " - " + Localization.Get ("Game_zone") + ": " + zone;



				// Clears any slow-motion scale left from an earlier scene; resetSlowMotion also
				// puts the audio pitch back to 1.
				if (Time.timeScale != 1.0f)
						resetSlowMotion ();

				completeMenuScript = LvlCompleteMenu.GetComponent < LevelCompleteMenu > ();

				RobotAnimator = gameObject.GetComponent < Animator > (); //taking robot animator

				RobotAnimator.SetFloat ("speed", forwardMovementSpeed); //adding speed variable to the duunerAnimator
		
				// These lists must exist before any weapon method runs, because each one calls
				// Clear on them.
				onScreenList = new List< GameObject > ();
				farObjects = new List< GameObject > ();
				generator = gameObject.GetComponent < GeneratorScript > ();
				flamethrowerScript = flamethrower.GetComponentInChildren < FlamethrowerScript > ();
				shieldScript = gameObject.GetComponentInChildren < PlasmaShieldScript > ();
				shieldForceField = gameObject.GetComponentInChildren < Forcefield_Mobile > ();
				littleLaserScript = littleLaser.GetComponent < WeaponLaserScript > ();
				uberLaserScript = uberLaser.GetComponent < WeaponLaserScript > ();
				machineGunScript = machineGun.GetComponentInChildren < MachineGunScript > ();
				rocketLauncherScript = rocketLauncher.GetComponent < WeaponRocketLauncherScript > ();
				drillScript = drll.GetComponent < DrillWeapon > ();
				ultraSoundBeamScript = ultraSoundBeam.GetComponent < UltraSoundBeamScript > ();
				teslaGunScript = gameObject.GetComponentInChildren < TeslaGunScript > ();
		
				particleSys80Hp = obj80HpDamagEffect.GetComponentInChildren < ParticleSystem > ();
				particleSys50Hp = obj50HpDamagEffect.GetComponentInChildren < ParticleSystem > ();
				particleSys30Hp = obj30HpDamagEffect.GetComponentInChildren < ParticleSystem > ();
				particleSys0Hp = obj0HpDamagEffect.GetComponentInChildren < ParticleSystem > ();

				PlayerTransform = transform; 
				PlayerRigidBody = gameObject.GetComponent < Rigidbody2D > ();

				reloadingLabelAnimator = reloadingLabel.GetComponent < Animator > ();

				// Must come after every component lookup above, because it writes into the weapon
				// and shield scripts. Passing true refills hp and restores the saved score.
				LoadUpgradeValues (true);

				// Lifetime count of level starts, incremented and saved each time this scene
				// starts.
				int lvlStartedCount = 0;
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("lvels_started"))
						lvlStartedCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt ("lvels_started");
				lvlStartedCount++;
				SecPlayerPrefs.SecurePlayerPrefs.SetInt ("lvels_started", lvlStartedCount);



		}

		/// <summary>
		/// Keeps the laser, flamethrower and machine gun pointed at their targets while they
		/// attack, steps the robot forward, and counts down the aiming and shooting timers. The
		/// delayed flamethrower and machine-gun attacks and the hand unlock are fired here when
		/// their timers reach zero.
		/// </summary>
		void Update ()
		{
				//littlelaserLockup
				if ((littleLaserScript.IsLaserOn) && (littleLaserTarget != null) && (littleLaserTarget.activeSelf)) {
						// The direction is converted into the target's local space and turned into
						// a z angle with Atan2. Only z rotation is set, so the laser turns in the
						// 2D plane.
						dir = littleLaserTarget.transform.position - littleLaser.transform.position;
						dir = littleLaserTarget.transform.InverseTransformDirection (dir);
						angleVector.x = 0;
						angleVector.y = 0;
						angleVector.z = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
						littleLaser.transform.eulerAngles = angleVector;
				}

				//flameThrowerLockup
				if ((flamethrowerScript.Attacking) && (flameThrowerTarget != null) && (flameThrowerTarget.activeSelf)) {
						// The flamethrower is pointed with LookAt instead of a z angle, to match
						// the (angle, 90, 0) orientation that ShootFlameThrower gives it.
						flamethrower.transform.LookAt (flameThrowerTarget.transform);
				
				}
				//machineGunLockup
				if ((machineGunScript.attacking) && (machinegunTarget != null) && (machinegunTarget.activeSelf)) {
						dir = machinegunTarget.transform.position - machineGunScript.transform.position;
						dir = machinegunTarget.transform.InverseTransformDirection (dir);
						angleVector.x = 0;
						angleVector.y = 0;
						angleVector.z = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
						machineGun.transform.eulerAngles = angleVector;
				}

				if (makingStep) {
						if ((speedUpTimer <= 0.0f) && !dead) {
								// Multiplying by Time.deltaTime makes stepLen a distance per
								// second, independent of frame rate. Nothing moves while flying or
								// dead.
								PlayerTransform.position = new Vector2 (transform.position.x + stepLen * Time.deltaTime, transform.position.y);
						}
				}

				if (aimingTimer > 0.0f) //timer fo aiming
				{
						aimingTimer -= Time.deltaTime;
				}

				if (shootFlameThrowerDeleyTimer > 0.0f)   //timer delay before shoot flamethrow;
				{

						shootFlameThrowerDeleyTimer -= Time.deltaTime;


						// When the delay runs out, the flamethrower attacks only if the target is
						// still active, but shootingTimer is set either way so the hands still
						// unlock afterwards.
						if (shootFlameThrowerDeleyTimer <= 0.0f) {
								if (flameThrowerTarget != null && flameThrowerTarget.activeSelf) {
										flamethrowerScript.Attack ();
										GameHud.IsFlameCooldown = true;
								}
								shootingTimer = flamethrowerScript.flameTrowerTime;
						} 


				}

				if (shootMachineGunDeleyTimer > 0.0f) {
						shootMachineGunDeleyTimer -= Time.deltaTime;

						// Once the delay ends the machine gun attacks without checking whether
						// machinegunTarget is still active.
						if (shootMachineGunDeleyTimer <= 0.0f) {
								machineGunScript.Attack (false);
								GameHud.IsMachGunCooldown = true;
				shootingTimer = machineGunScript.shootingTime;
						} 


				}

				// When this crosses zero the hands are freed again; it only ever counts down here
				// and is never raised in this method.
				if (shootingTimer > 0.0f) {
						shootingTimer -= Time.deltaTime;
						if (shootingTimer <= 0.0f) {
								RobotAnimator.SetBool ("can_move_hands", true);
						}
				}
		}

		/// <summary>
		/// Need fixed Update to apply jetpack force to the robot and to display parallax
		/// </summary>
		void FixedUpdate ()
		{
				// Flight runs in FixedUpdate, so Time.deltaTime here is the fixed step. The force
				// and the velocity below are still applied on the step where the timer runs out,
				// after the flying flag is cleared.
				if (!dead) {
						if (speedUpTimer > 0.0f) {
								speedUpTimer -= Time.deltaTime;
								if (speedUpTimer <= 0.0f) {
										RobotAnimator.SetBool ("flying", false);
										StopJetpackSound ();
								}


								// Below y 0.4 the robot is always pushed up. Above it,
								// Random.Range(0, 100) returns 0–99, so the push happens on 60 of
								// 100 values, roughly 60% of steps, which makes the robot hover
								// instead of climbing without limit.
								if (PlayerTransform.position.y < 0.4) {
										PlayerRigidBody.AddForce (new Vector2 (0f, jetpackForce));
								} else if (Random.Range (0, 100) >= 40) {
										PlayerRigidBody.AddForce (new Vector2 (0f, jetpackForce));

								}
				

				

				

								// Horizontal velocity is forced to flyingSpeed every step while
								// flying, whatever the physics would do, so flight always moves
								// forward at a fixed rate.
								newVelocity = PlayerRigidBody.velocity;
								newVelocity.x = flyingSpeed;
								PlayerRigidBody.velocity = newVelocity;
						}
				}
				// Runs even when dead, so the parallax always follows the robot's x.
				parallax.offset = PlayerTransform.position.x;
		}

		/// <summary>
		/// Starts a flight of flyingTime seconds and turns on the shield for one second longer than
		/// the flight. Progress toward the 60-second flight achievement is saved on every boost,
		/// and the unlocked flag is saved only when the service is connected, so offline play keeps
		/// adding to the total.
		/// </summary>
		public void SpeedBoost ()
		{
				speedUpTimer = flyingTime;
				shieldScript.ActivateShield (speedUpTimer + 1f, false);
				RobotAnimator.SetBool ("flying", true);

				PlayJetpackSound ();

				if (!iBeleveICanFlyUnlocked) {
						totalFlyTime += flyingTime;
						SecPlayerPrefs.SecurePlayerPrefs.SetFloat ("total_fly_time", totalFlyTime);
						if (totalFlyTime >= 60f)
								if (Application.platform == RuntimePlatform.Android ||
										Application.platform == RuntimePlatform.IPhonePlayer) {
										if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
												UM_GameServiceManager.instance.UnlockAchievement ("i_beleve_i_can_fly");
												SecPlayerPrefs.SecurePlayerPrefs.SetInt ("i_beleve_i_can_fly_unlocked", 1);
										}
								}
				}
		}

		private void ResetReloadingAnimator ()
		{
				reloadingLabelAnimator.SetBool ("showReloading", false);
		}

		/// <summary>
		/// Returns true only when the shield actually turns on. It returns false when dead, paused
		/// or the level is won, and also when the shield is overheated, in which case the reloading
		/// label flashes.
		/// </summary>
		public bool ActvatePlasmaShield ()
		{
				if (!dead && !levelComplete && !isPause) {
						if (!shieldScript.CanActivate) {
								reloadingLabel.text = Localization.Get ("shield_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								// Every refused attempt schedules another clear 0.5 s later, so
								// rapid taps queue several ResetReloadingAnimator calls.
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {
								shieldScript.ActivateShield (0f, true);
								completeMenuScript.ShieldUseCount = 1;
								GameHud.IsShieldCooldown = true;
								return true;
						}
				}
				return false;
		}

		/// <summary>
		/// Targets the first active, on-camera "ZigZag" enemy in generator.objects order and stops
		/// searching there. A boss is defeated through BossDefeat; any other enemy takes uberLaser
		/// damage through HealthScript. With no such enemy it returns false and the laser does not
		/// fire.
		/// </summary>
		public bool ShootUberLaser ()
		{
				if (!dead && !levelComplete && !isPause) {
						if (!uberLaserScript.CanAttack) {
								reloadingLabel.text = Localization.Get ("uberlaser_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {

								onScreenList.Clear ();
								foreach (GameObject obj in generator.objects) {
										if (obj != null) {
												if (obj.activeSelf) {
														EnemyScript objScript = obj.GetComponent < EnemyScript > ();
														if (objScript.IsOnCamera && objScript.gestureType.Equals ("ZigZag")) {
																onScreenList.Add (obj);
																break;
														}
												}
										}
										
								}

								if (onScreenList.Count != 0) {
										uberLaserScript.Attack ();
										completeMenuScript.ShotsCount = 1;
										BossScript bossScript = onScreenList [0].GetComponent < BossScript > ();
										if (bossScript == null)
												onScreenList [0].GetComponent < HealthScript > ().Damage (uberLaserScript.damage, uberLaserScript.laserFireTime, "uberLaser");
										else
												bossScript.BossDefeat (uberLaserScript.laserFireTime);
					
										GameHud.IsUberLaserCooldown = true;
										madeAShot = true;
										// Each weapon that fires successfully clears handicapGiven
										// if hp is above 20% of max. For example, 30 of 100 clears
										// it and 15 of 100 does not.
										if (currentHp / maxHp > 0.2f)
												handicapGiven = false;
										return true;

					
								}
						}
				}
				return false;
		}

		/// <summary>
		/// Picks an active, on-camera "Alpha" enemy right of fireRange that is not almost dead.
		/// Because the inner position test matches the outer one, the loop stops at the first match
		/// in generator.objects order. Damage is applied at once, before the laser's Attack call.
		/// </summary>
		public bool ShootLaser ()
		{
				if (!dead && !levelComplete && !isPause) {
						if (!littleLaserScript.CanAttack) {
								reloadingLabel.text = Localization.Get ("laser_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {

								// Reset before the search so that a miss leaves it null, which
								// also stops Update from turning the laser toward an old target.
								littleLaserTarget = null;
								foreach (GameObject obj in generator.objects) {
										if (obj != null) {
												if (obj.activeSelf) {
														if (obj.transform.position.x > fireRange.transform.position.x) {
																EnemyScript objScript = obj.GetComponent < EnemyScript > ();
																if (objScript.IsOnCamera && objScript.gestureType.Equals ("Alpha") && !objScript.IsAlmostDead) {
														
																		littleLaserTarget = obj;
																		if (obj.transform.position.x > fireRange.position.x) {
																				break;
																		}
																}
														}
												}
										}
								}

								if (littleLaserTarget != null) {
										dir = littleLaserTarget.transform.position - littleLaser.transform.position;
										dir = littleLaserTarget.transform.InverseTransformDirection (dir);
										float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
										littleLaser.transform.eulerAngles = new Vector3 (0, 0, angle);
										littleLaserTarget.GetComponent < HealthScript > ().Damage (littleLaserScript.damage, littleLaserScript.laserFireTime, "littleLaser");
										littleLaserScript.Attack ();
										completeMenuScript.ShotsCount = 1;
										completeMenuScript.MakeDamage = littleLaserScript.damage;

										GameHud.IsLaserCooldown = true;
					
										madeAShot = true;
										if (currentHp / maxHp > 0.2f)
												handicapGiven = false;
										return true;
								}
					
								

						}
				}
				return false;
		}

		/// <summary>
		/// Also refuses while an earlier flamethrower shot is still in its aiming delay. The shot
		/// itself is deferred: Update calls Attack once shootFlameThrowerDeleyTimer runs out, while
		/// HealthScript.Damage is called now.
		/// </summary>
		public bool ShootFlameThrower ()
		{
				if (!dead && !levelComplete && (shootFlameThrowerDeleyTimer <= 0f) && !isPause) {
						if (!flamethrowerScript.CanAttack) {
								reloadingLabel.text = Localization.Get ("flamethrower_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {

								flameThrowerTarget = null;
								foreach (GameObject obj in generator.objects) {
										if (obj != null) {
												if (obj.activeSelf) {
														if (obj.transform.position.x > fireRange.transform.position.x) {
																EnemyScript objScript = obj.GetComponent < EnemyScript > ();
																if (objScript.IsOnCamera && objScript.gestureType.Equals ("Gamma") && !objScript.IsAlmostDead) {
														
																		flameThrowerTarget = obj;
																		if (obj.transform.position.x > fireRange.position.x) {
																				break;
																		}
																}
														}
												}
										}
								}

								if (flameThrowerTarget != null) {

										dir = flameThrowerTarget.transform.position - flamethrower.transform.position;
										dir = flameThrowerTarget.transform.InverseTransformDirection (dir);
										float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
										// The aim angle goes on the x axis with a fixed 90° y,
										// which is the orientation Update's LookAt keeps while the
										// flame is attacking.
										flamethrower.transform.eulerAngles = new Vector3 (angle, 90.0f, 0);
										// Hands are locked and the aiming timer restarted only if
										// no aiming or shooting is already under way, so repeated
										// shots do not stretch the lock.
										if ((aimingTimer <= 0.0f) && (shootingTimer <= 0.0f)) {
												aimingTimer = aimingTime;
												RobotAnimator.SetBool ("can_move_hands", false);
										}
										shootFlameThrowerDeleyTimer = aimingTime;
										// The second argument is flameTrowerTime + aimingTime -
										// 0.5; with both at 1 it is 1.5.
										flameThrowerTarget.GetComponent < HealthScript > ().Damage (flamethrowerScript.damage, flamethrowerScript.flameTrowerTime + aimingTime - 0.5f, "flameThrower");
										completeMenuScript.ShotsCount = 1;
										completeMenuScript.MakeDamage = flamethrowerScript.damage;
										madeAShot = true;
										if (currentHp / maxHp > 0.2f)
												handicapGiven = false;
										return true;
								}

					

						}
				}
				return false;
		}

		/// <summary>
		/// Fires at a random on-camera enemy right of fireRange that is not almost dead, with no
		/// gestureType filter. Because both position tests are the same, farObjects ends up equal
		/// to onScreenList. Random.Range with int bounds excludes the max, so randomVal is always a
		/// valid index.
		/// </summary>
		public bool ShootRocketLauncher ()
		{
				if (!dead && !levelComplete && !isPause) {
						if (!rocketLauncherScript.CanAttack) {
								reloadingLabel.text = Localization.Get ("rocketlauncher_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {

								onScreenList.Clear ();
								farObjects.Clear ();
								foreach (GameObject obj in generator.objects) {
										if (obj != null && obj.activeSelf) {
												if (obj.transform.position.x > fireRange.transform.position.x) {
														EnemyScript objScript = obj.GetComponent < EnemyScript > ();
														if (objScript.IsOnCamera && !objScript.IsAlmostDead) {
																onScreenList.Add (obj);
																if (obj.transform.position.x > fireRange.position.x) {
																		farObjects.Add (obj);
																}
														}
												}
										}
								}

								if (onScreenList.Count != 0) {
										int randomVal = Random.Range (0, farObjects.Count != 0 ? farObjects.Count : onScreenList.Count);

										rocketLauncherScript.Attack (false, farObjects.Count > 0 ? farObjects [randomVal] : onScreenList [randomVal]);

										if (farObjects.Count > 0) {
												// The chosen enemy gets a zero-amount Damage call
												// with -1 and "_"; the rocket itself receives the
												// target through Attack above.
												farObjects [randomVal].GetComponent < HealthScript > ().Damage (0f, -1f, "_");
										} else {
												onScreenList [randomVal].GetComponent < HealthScript > ().Damage (0f, -1f, "_");
										}

										completeMenuScript.ShotsCount = 1;
										completeMenuScript.MakeDamage = rocketLauncherScript.damage;

										GameHud.IsRocketCooldown = true;
					
										madeAShot = true;
										if (currentHp / maxHp > 0.2f)
												handicapGiven = false;
										return true;
					
								}
						}
				}
				return false;

		}

		/// <summary>
		/// Works like ShootFlameThrower for "Triangle" enemies. Damage is called at once with
		/// shootingTime + aimingTime, and Update fires the gun after the aiming delay. New shots
		/// are refused while that delay is pending.
		/// </summary>
		public bool ShootMachinegun ()
		{
				if (!dead && !levelComplete && shootMachineGunDeleyTimer <= 0f && !isPause) {
						if (!machineGunScript.CanAttack) {
								reloadingLabel.text = Localization.Get ("machinegun_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {

								machinegunTarget = null;
								foreach (GameObject obj in generator.objects) {
										if (obj != null) {
												if (obj.activeSelf) {
														if (obj.transform.position.x > fireRange.transform.position.x) {
																EnemyScript objScript = obj.GetComponent < EnemyScript > ();
																if (objScript.IsOnCamera && objScript.gestureType.Equals ("Triangle") && !objScript.IsAlmostDead) {
														
																		machinegunTarget = obj;
																		if (obj.transform.position.x > fireRange.position.x) {
																				break;
																		}
																}
														}
												}
										}
								}

								if (machinegunTarget != null) {
										dir = machinegunTarget.transform.position - machineGunScript.transform.position;
										dir = machinegunTarget.transform.InverseTransformDirection (dir);
										float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
										machineGun.transform.eulerAngles = new Vector3 (0, 0, angle);
										machinegunTarget.GetComponent < HealthScript > ().Damage (machineGunScript.damag, machineGunScript.shootingTime + aimingTime, "machinegun");
										completeMenuScript.ShotsCount = 1;
										completeMenuScript.MakeDamage = machineGunScript.damag;
										if ((aimingTimer <= 0.0f) && (shootingTimer <= 0.0f)) {
												aimingTimer = aimingTime;
												RobotAnimator.SetBool ("can_move_hands", false);
										}
										shootMachineGunDeleyTimer = aimingTime;
										madeAShot = true;
										if (currentHp / maxHp > 0.2f)
												handicapGiven = false;
										return true;
								}

					

						}
				}
				return false;
		}

		/// <summary>
		/// Only checks that at least one active, on-camera, non-boss enemy that is not almost dead
		/// exists; it stops at the first one and calls Attack with no target. Unlike the other
		/// weapons, it records no shot or damage in completeMenuScript.
		/// </summary>
		public bool ShootUltraSoundBeam ()
		{
				if (!dead && !levelComplete && !isPause) {
						if (!ultraSoundBeamScript.CanAttack) {
								reloadingLabel.text = Localization.Get ("ultrasound_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {

								onScreenList.Clear ();
								foreach (GameObject obj in generator.objects) {
										if (obj != null) {
												if (obj.activeSelf) {
														if ((obj.GetComponent < BossScript > () == null)) {       
																EnemyScript objScript = obj.GetComponent < EnemyScript > ();
																if (objScript.IsOnCamera && !objScript.IsAlmostDead) {
																		onScreenList.Add (obj);
																		break;
																}
														}
												}
										}
								}

								if (onScreenList.Count != 0) {
										ultraSoundBeamScript.Attack ();
					 			
										GameHud.IsUltraSoundCooldown = true;
										madeAShot = true;
										if (currentHp / maxHp > 0.2f)
												handicapGiven = false;
					
										return true;
								}
					

						}
				}
				return false;
		}

		/// <summary>
		/// Not allowed while flying. This only starts the drilling animation and stops the step;
		/// the drill deals damage later in makeDrillDamag.
		/// </summary>
		public bool ShootDrill ()
		{
				if (!dead && !levelComplete && !isPause && speedUpTimer <= 0.0f) {
						if (!drillScript.CanAttack) {
								reloadingLabel.text = Localization.Get ("drill_overheated");
								if (!reloadingLabelAnimator.GetBool ("showReloading"))
										reloadingLabelAnimator.SetBool ("showReloading", true);
								Invoke ("ResetReloadingAnimator", 0.5f);
								return false;
						} else {
							
								drillTarget = null;
								foreach (GameObject obj in generator.objects) {
										if (obj != null) {
												if (obj.activeSelf) {
														if (obj.transform.position.x > fireRange.transform.position.x) {
																EnemyScript objScript = obj.GetComponent < EnemyScript > ();
																if (objScript.IsOnCamera && objScript.gestureType.Equals ("Drill") && !objScript.IsAlmostDead) {
																		drillTarget = obj;

																		if (obj.transform.position.x > fireRange.position.x) {
																				break;
																		}
																}
														}
												}
										}
								}

								// ShotsCount and MakeDamage are recorded here, when the drill
								// starts, even though the damage itself comes later.
								if (drillTarget != null) {
										completeMenuScript.ShotsCount = 1;
										completeMenuScript.MakeDamage = drillScript.damag;
					
					 		
										RobotAnimator.SetBool ("startDrilling", true);
										RobotAnimator.SetBool ("can_move_hands", false);
										StopStep ();

										madeAShot = true;
										if (currentHp / maxHp > 0.2f)
												handicapGiven = false;
										return true;
					
								}
					
					

						}
				}
				return false;
		}

		/// <summary>
		/// Attacks and damages drillTarget only if it is still active, but always ends the drilling
		/// animation and frees the hands 2 s later, so the robot recovers even when the target is
		/// gone.
		/// </summary>
		public void makeDrillDamag ()
		{
				if (drillTarget != null && drillTarget.activeSelf) {
						drillScript.Attack (drillTarget);
						drillTarget.GetComponent < HealthScript > ().Damage (drillScript.damag, 1.2f, "drill");
			
						GameHud.IsDrillCooldown = true;
				} 
				RobotAnimator.SetBool ("startDrilling", false);
				Invoke ("allowHandAnimationAfterDrill", 2f);
		}

		private void allowHandAnimationAfterDrill ()
		{
				RobotAnimator.SetBool ("can_move_hands", true);
		}

		public void SetTeslaGunEnabled (bool isEnabled)
		{
				teslaGunScript.SetEnabled (isEnabled);
		}

		/// <summary>
		/// Damages every active non-boss object whose Renderer is visible, so every active object
		/// in generator.objects must carry a Renderer. Bosses and off-screen enemies are left
		/// alone.
		/// </summary>
		public void KillAllEnemies (int Damage)
		{
				onScreenList.Clear ();
				foreach (GameObject obj in generator.objects) {
						if (obj != null) {
								if (obj.activeSelf && obj.GetComponent < Renderer > ().isVisible == true && (obj.GetComponent < BossScript > () == null)) {       
										onScreenList.Add (obj);
								}
						}
				}

				if (onScreenList.Count != 0) {
						completeMenuScript.ShotsCount = 1;
						foreach (GameObject enemy in onScreenList) {
								HealthScript enemyHp = enemy.GetComponent < HealthScript > ();
								enemyHp.Damage (Damage, 0f, "ultraSound");
								// Reads the enemy's hp after the Damage call and passes it as
								// MakeDamage.
								completeMenuScript.MakeDamage = enemyHp.hp;

						}  
			 
				}
		}

		/// <summary>
		/// Ignored after a win or death. Hp is clamped at 0: from 2 hp, a hit of 3 leaves 0, shows
		/// "0/100" with maxHp 100, and calls OnDeath. After death the time scale is forced back to
		/// 1 so the death screen runs at normal speed.
		/// </summary>
		public void Damage (float damageCount)
		{
				if (levelComplete || dead) {
						return;
				}


				currentHp -= damageCount;
				if (currentHp < 0f)
						currentHp = 0f;
				completeMenuScript.TakeDamage = damageCount;
				AdjustDamageEffects ();
				HpProgressBar.value = currentHp / maxHp;

				if (currentHp >= 1f || currentHp <= 0f)
						HpLabel.text = ((int)currentHp).ToString () + "/" + ((int)maxHp).ToString ();
				else
						HpLabel.text = "1/" + ((int)maxHp).ToString ();


				if (currentHp <= 0f) {
						OnDeath ();
						if (Time.timeScale != 1.0F)
								Time.timeScale = 1.0F;
				}

		}

		/// <summary>
		/// An enemy touching the robot is always destroyed through Die unless it was already killed
		/// by a shot. Without the shield, that contact also resets the combo, applies its collision
		/// damage and counts as a missed enemy. Other colliders are handled only if they carry a
		/// ShotScript.
		/// </summary>
		void OnTriggerEnter2D (Collider2D otherCollider)
		{
				if (otherCollider.gameObject.CompareTag ("Enemy")) {
						touchAnEnemy = true;
						EnemyScript otherEnemy = otherCollider.gameObject.GetComponent < EnemyScript > ();
						if (otherEnemy.KilledByShot) {
								return;
						}

						// A NullReferenceException raised inside this block is caught and ignored,
						// so the rest of the collision handling still runs.
						try {
								if(otherEnemy.colliisionDamage > 0) {
						
										SpecialEffectsHelper.Instance.RocketHitExplosion (otherCollider.transform.position);
								}
						} catch (System.NullReferenceException) {
				
						}

						if (!shieldScript.IsShieldOn) {
								
								combo = 1;
								ComboLabel.text = Localization.Get ("Game_combo") + ": " + combo + "X";
								comboLabelAnimator.SetBool ("visible", false);

								if (otherEnemy.colliisionDamage > 0)
										Damage (otherEnemy.colliisionDamage);
								completeMenuScript.MissedEnemesCount++;
				 
						}

						otherEnemy.Die ();

				} else {
						ShotScript otherShot = otherCollider.gameObject.GetComponent < ShotScript > ();
						if (otherShot != null) {
								// Camera shake needs a damaging "ShakeCamera" shot while neither
								// the ultrasound beam is attacking nor the shield is on.
								if (otherShot.modifier.Equals ("ShakeCamera") && otherShot.damage > 0f && !ultraSoundBeamScript.Attacking && !shieldScript.IsShieldOn) {
										CameraShake.Instance.DoShake (0f, 0f);
								}
								// Each damaging enemy shot shows an effect chosen by its modifier.
								// Without the shield it damages the robot; with the shield it
								// makes a forcefield ripple instead. In both cases the shot is
								// returned to the pool.
								if (otherShot.isEnemyShot && otherShot.damage > 0.0f) {




										if (otherShot.modifier.Equals ("ShakeCamera")) {
												
												SpecialEffectsHelper.Instance.HitExplosionBig (otherShot.transform.position, 0.1f);
										} else if (otherShot.modifier.Equals ("Machinegun")) {
					
												SpecialEffectsHelper.Instance.BulletHitEffect (otherShot.transform.position, 0.1f);
										} else {
					
												SpecialEffectsHelper.Instance.HitExplosion (otherShot.transform.position, 0.1f);
										}
				

										if (!shieldScript.IsShieldOn)
						 
												Damage (otherShot.damage);
										else
						 				
												shieldForceField.OnHit (new Vector3 (otherShot.transform.position.x, otherShot.transform.position.y, Random.Range (-4.5f, -4.2f)), 1.0f);
										PoolBoss.Despawn (otherShot.transform);
					
								} else if(shieldScript.IsShieldOn && otherShot.damage <= 0f && Random.Range(0,10) > 5) {
										shieldForceField.OnHit (new Vector3 (otherShot.transform.position.x, otherShot.transform.position.y, Random.Range (-4.5f, -4.2f)), 1.0f);
										PoolBoss.Despawn (otherShot.transform);
										SpecialEffectsHelper.Instance.HitExplosion (otherShot.transform.position, 0.1f);
								}
				
						}      
				}

		}

		/// <summary>
		/// The dead guard makes this run once per life. Besides the death screen it updates the
		/// lifetime and in-a-row death counters, resets the win streak, and checks two
		/// achievements.
		/// </summary>
		private void OnDeath ()
		{
				if (dead)
						return;
				dead = true;
				StopStep ();

				GameHud.DeactivateControls ();
				RobotAnimator.SetBool ("dead", true);
				

				uberLaserScript.StopShooting ();

				DeadMenu.Show ();
				SetTeslaGunEnabled (false);

				int deathCount = 0;
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("deathCount"))
						deathCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt ("deathCount");
				deathCount++;
				SecPlayerPrefs.SecurePlayerPrefs.SetInt ("deathCount", deathCount);

				int deathInARow = 0;
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("death_in_a_row"))
						deathInARow = SecPlayerPrefs.SecurePlayerPrefs.GetInt ("death_in_a_row");
				deathInARow++;
				SecPlayerPrefs.SecurePlayerPrefs.SetInt ("death_in_a_row", deathInARow);

				SecPlayerPrefs.SecurePlayerPrefs.SetInt("lvl_complete_in_a_row", 0);

				if (Application.platform == RuntimePlatform.Android ||
					Application.platform == RuntimePlatform.IPhonePlayer) {
						if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
								if (deathInARow == 5)
										UM_GameServiceManager.instance.UnlockAchievement ("achievement_5_death_in_a_row");
								Vector2 killedEnemyCount = generator.GetLevelCompletePercent ();
								// Zones 7–9 of a world qualify when the two values from
								// GetLevelCompletePercent differ by exactly 1 (y minus x).
								if (Level % 10 >= 7 && Level % 10 <= 9 && killedEnemyCount.y - killedEnemyCount.x == 1.0f) {
										UM_GameServiceManager.instance.UnlockAchievement ("achievement_aaagghhrrr");
								}
						}
				}
		}

		/// <summary>
		/// Example: enemyScore 50 at combo 1.4 adds 70 score and 5 energy, after which the combo
		/// rises to 1.6.
		/// </summary>
		public void OnEnemyKilling (float enemyScore)
		{
				completeMenuScript.KilledEnemesCount = 1;
				completeMenuScript.ScoreEarned = enemyScore;
				// Score takes the combo before this kill's increase, while energy is always enemyScore/10,
				// untouched by combo, and is saved on each kill.
				score += enemyScore * combo;
				completeMenuScript.EnergyEarned = enemyScore / 10f;
				energy += enemyScore / 10f;
				SecPlayerPrefs.SecurePlayerPrefs.SetFloat ("energy", energy);
				EnergyLabel.text = ((int)energy).ToString ();
				ScoreLabel.text = ((int)score).ToString ();

				ComboMultipayer ();

		}

		/// <summary>
		/// Adds 0.2 per kill. Past 5 it is clamped, the label reads "MAX!", and the achievement
		/// unlock is attempted again on every further kill. Otherwise the label shows one decimal,
		/// e.g. "1.6X".
		/// </summary>
		private void ComboMultipayer ()
		{
				combo += 0.2f;
				if (combo > 5) {
						combo = 5;
						ComboLabel.text = Localization.Get ("Game_combo") + ": MAX!" ;
						
						if (Application.platform == RuntimePlatform.Android ||
							Application.platform == RuntimePlatform.IPhonePlayer) {
								if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
										UM_GameServiceManager.instance.UnlockAchievement ("achievement_rage");
										
								}
						}
				} else {
						ComboLabel.text = Localization.Get ("Game_combo") + ": " + combo.ToString ("F1") + "X";
				}

				completeMenuScript.MaxCombo = combo;

				// The combo label becomes visible only once combo reaches 1.4; OnTriggerEnter2D
				// hides it again on reset.
				if (combo >= 1.4f) {
						comboLabelAnimator.SetBool ("visible", true);
						if (!comboLabelAnimator.enabled)
								comboLabelAnimator.enabled = true;
				}
		}

		public void StartWinAnimation () //starting win animation for player and saving score to the player prefs
		{
				if (levelComplete) //sometime, petty many time's this method is getting called due to the long hit from the levelend triger action,
						return; //so we need to do something with It. We do it by setting this short Fix. :)
						
				// Freezes the robot in its win pose, hides the HUD, and sets levelComplete before
				// saving, so later hits and Damage calls are ignored.
				RobotAnimator.SetBool ("win", true);
				RobotAnimator.SetBool ("can_move_hands", false);
				makingStep = false;
				GameHud.gameObject.SetActive (false);
				levelComplete = true;
				
				ForwardMovementSpeed = 0;
				
				SecPlayerPrefs.SecurePlayerPrefs.SetFloat ("score", score);
				Application.CaptureScreenshot ("tmp_screenshot.png");
				
				if (Time.timeScale != 1.0f)
						Time.timeScale = 1.0f;
				SetTeslaGunEnabled (false);
		
				// On every tenth level the saved tesla gun damage doubles before Level is
				// incremented: the default 1 becomes 2, then 4 at the next such level.
				if (Level % 10 == 0) {
						float dmg = 1f;
						if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("tesla_gun_dmg"))
								dmg = SecPlayerPrefs.SecurePlayerPrefs.GetFloat ("tesla_gun_dmg");
						dmg *= 2f;

						SecPlayerPrefs.SecurePlayerPrefs.SetFloat ("tesla_gun_dmg", dmg);
				}
		// The saved Level is advanced here, so a later Start in this scene would show the next
		// world and zone.
		Level++;
				SecPlayerPrefs.SecurePlayerPrefs.SetInt ("Level", Level);

				int lvlCompleteCountInARow = 0;
		if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("lvl_complete_in_a_row"))
						lvlCompleteCountInARow = SecPlayerPrefs.SecurePlayerPrefs.GetInt ("lvl_complete_in_a_row");
				lvlCompleteCountInARow++;
				SecPlayerPrefs.SecurePlayerPrefs.SetInt ("lvl_complete_in_a_row", lvlCompleteCountInARow);


				// A win breaks the death streak that OnDeath builds up.
				SecPlayerPrefs.SecurePlayerPrefs.SetInt ("death_in_a_row", 0);

				if (Application.platform == RuntimePlatform.Android ||
					Application.platform == RuntimePlatform.IPhonePlayer) {
						if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
								// The score is truncated to int before being widened to long for
								// the leaderboard.
								UM_GameServiceManager.instance.SubmitScore ("leaderboard_best_scores", (long)(int)score);
								if (lvlCompleteCountInARow == 10)
										UM_GameServiceManager.instance.UnlockAchievement ("achievement_2_easy");

								// For example, 4 hp left of 100 qualifies for "so_close".
								if (currentHp / maxHp <= 0.05)
										UM_GameServiceManager.instance.UnlockAchievement ("so_close");
								if (!madeAShot)
										UM_GameServiceManager.instance.UnlockAchievement ("bulldozer");
								if (!touchAnEnemy)
										UM_GameServiceManager.instance.UnlockAchievement ("uncontact");
								if (handicapGiven)
										UM_GameServiceManager.instance.UnlockAchievement ("handicap");
						}
				}
		}

		public void LevelComplete ()
		{
				// The ad is shown only when the "defaultZone" placement is ready and Level equals
				// 4 at the time of this call.
				if (Advertisement.isReady ("defaultZone") && Level == 4) {
						Advertisement.Show ("defaultZone", new ShowOptions ());
				}
				completeMenuScript.Show ();
		}

		/// <summary>
		/// The isPause guard keeps a second call from saving the already-zero time scale as
		/// lastTimeScale.
		/// </summary>
		public void DisplayPauseMenu ()
		{
				if (!isPause) {
						PauseTime ();
						isPause = true;
				}
		}

		/// <summary>
		/// Called twice without the guard, it would store 0 as lastTimeScale, and UnPauseTime would
		/// then keep time stopped.
		/// </summary>
		public void PauseTime ()
		{
				lastTimeScale = Time.timeScale;
				Time.timeScale = 0f;
		}

		public void UnPauseTime ()
		{
				// Only slow motion and 0 are restored. Any other saved scale resumes at 1.
				if (lastTimeScale == slowMotionScale || lastTimeScale == 0.0f)
						Time.timeScale = lastTimeScale;
				else
						Time.timeScale = 1.0f;

		}

		/// <summary>
		/// Does nothing unless paused, so it cannot overwrite a slow-motion scale that is running.
		/// </summary>
		public void ResumeGame ()
		{
				if (isPause) {
						UnPauseTime ();
						isPause = false;
				}
		}

		/// <summary>
		/// The time scale is reset before leaving, so the loading scene never starts slowed or
		/// frozen.
		/// </summary>
		public void RestartButtonPressed ()
		{
				if (Time.timeScale != 1.0F)
						Time.timeScale = 1.0F;
				GameHud.ActivateControls ();

				Application.LoadLevel ("LoadingScene");
		}

		/// <summary>
		/// Needs power of at least the current price. Each continue raises the price by 3, e.g. 5
		/// then 8 then 11. Hp is set straight to maxHp, because the CurrentHp setter only adds a
		/// fraction and does nothing while dead. The tesla gun is re-enabled if the generator is
		/// still in burst mode.
		/// </summary>
		public void ContinueButtonPresssed ()
		{
				if (power >= DeadMenu.ContinuePrice) {
						Dead = false;
						currentHp = maxHp;
						HpProgressBar.value = currentHp / maxHp;
						HpLabel.text = ((int)currentHp).ToString () + "/" + ((int)maxHp).ToString ();
						AdjustDamageEffects ();
				
						power -= DeadMenu.ContinuePrice;
						DeadMenu.ContinuePrice += 3;
		
						SecPlayerPrefs.SecurePlayerPrefs.SetInt ("donat_currency", power);
						PowerLabel.text = power.ToString ();
						RobotAnimator.SetBool ("dead", false);
						GameHud.ActivateControls ();
						EscHandlerScript.AddMenuToStack ("game");

						if(generator.inBurstMode) {
								SetTeslaGunEnabled(true);
						}
				} else {
						NotEnoughPower.Show ();
				}
		}

		public void LevelCompleteButtonPressed ()
		{
				GameHud.ActivateControls ();

				Application.LoadLevel ("LoadingScene");
		}

		public void StartStep ()
		{
				// Starting is blocked while the speed is almost zero (0.1 or less) or after the
				// win.
				if (!makingStep && ForwardMovementSpeed > 0.1f && !levelComplete) {
						makingStep = true;
				}
		}
	
		/// <summary>
		/// A footstep sound plays on every call, including calls from the drill and from death
		/// while no step was in progress.
		/// </summary>
		public void StopStep ()
		{
				makingStep = false;
				FootstepAudio [Random.Range (0, FootstepAudio.Length)].Play ();
		}

		/// <summary>
		/// Thresholds add up: below 85% of max the first effect runs, below 55% the second joins,
		/// below 35% the third, and at 0 hp all four. At 40% hp, for example, the 80 and 50 systems
		/// play. Play is called only when a system is not already playing, so existing particles
		/// are not restarted.
		/// </summary>
		private void AdjustDamageEffects ()
		{
				if (currentHp / maxHp < 0.85f) {
						if (!particleSys80Hp.isPlaying)
								particleSys80Hp.Play ();
				} else {
						if (particleSys80Hp.isPlaying) {
								particleSys80Hp.Stop ();
						}
				}

				if (currentHp / maxHp < 0.55f) {
						if (!particleSys50Hp.isPlaying)
								particleSys50Hp.Play ();
				} else {
						if (particleSys50Hp.isPlaying) {
								particleSys50Hp.Stop ();
						}
				}

				if (currentHp / maxHp < 0.35f) {
						if (!particleSys30Hp.isPlaying)
								particleSys30Hp.Play ();
				} else {
						if (particleSys30Hp.isPlaying) {
								particleSys30Hp.Stop ();
						}
				}
				if (currentHp <= 0f) {
						if (!particleSys0Hp.isPlaying)
								particleSys0Hp.Play ();
				} else {
						if (particleSys0Hp.isPlaying) {
								particleSys0Hp.Stop ();
						}
				}
		}
	
		/// <summary>
		/// These three forward single events to completeMenuScript for the level statistics.
		/// </summary>
		public void GestureCorrectInput ()
		{
				completeMenuScript.CurrectGesturesCount = 1;
		}
	
		public void GestureIncorrectInput ()
		{
				completeMenuScript.MistakeGesturesCount = 1;
		}
	
		public void EnemyMissed ()
		{
				completeMenuScript.MissedEnemesCount = 1;
		}
	
		/// <summary>
		/// Invoke counts scaled time, so at slowMotionScale 0.5 and slowMotionTime 2 the slow
		/// motion lasts about 4 real seconds, and it waits further while the game is paused. The
		/// "so_slow" achievement is attempted when the lifetime count reaches exactly 10.
		/// </summary>
		public void SlowMotion ()
		{
				SetTimeScale (slowMotionScale);

				Invoke ("resetSlowMotion", slowMotionTime);

				int slowMotionCount = 0;
				if (SecPlayerPrefs.SecurePlayerPrefs.HasKey ("slow_motion_count"))
						slowMotionCount = SecPlayerPrefs.SecurePlayerPrefs.GetInt ("slow_motion_count");
				slowMotionCount++;
				SecPlayerPrefs.SecurePlayerPrefs.SetInt ("slow_motion_count", slowMotionCount);
				if (slowMotionCount == 10) {
						if (Application.platform == RuntimePlatform.Android ||
								Application.platform == RuntimePlatform.IPhonePlayer) {
								if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
										UM_GameServiceManager.instance.UnlockAchievement ("so_slow");
								
								}
						}
				}
		}

		/// <summary>
		/// Matches the pitch of every AudioSource present at call time to the new scale; sources
		/// created afterwards keep their own pitch.
		/// </summary>
		private void SetTimeScale (float scale)
		{
				Time.timeScale = scale;
				AudioSource[] sources = FindObjectsOfType < AudioSource > ();
				foreach (AudioSource addSource in sources) {
						addSource.pitch = scale;
				}				
		}

		/// <summary>
		/// Invoked by name from SlowMotion and also called from Start; it restores both time scale
		/// and pitch to 1.
		/// </summary>
		private void resetSlowMotion ()
		{
				SetTimeScale (1.0f);
		}

		public void PlayJetpackSound ()
		{
				JetpackSource.Play ();
		}

		public void StopJetpackSound ()
		{
				JetpackSource.Stop ();
		}
}
