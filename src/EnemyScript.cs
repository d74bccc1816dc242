/*
 * Runs one pooled enemy, from stat scaling to death and reuse. Awake scales health and damage once
 * from the saved level. Update drives a shared slow-motion timer and, while the enemy is alive and
 * on camera, fires the current weapon and rotates through the weapons array. Die plays the death
 * sound and animation, pays the score and advances the persisted gesture-tutorial state.
 * RemoveFromScene clears animator and health state and despawns through DespawnSelf half a second
 * later, and ResetEnemy restores the fields for the next spawn. OnBecameVisible may start a
 * tutorial that slows time and then calls ShowButtonHint.
 */
using UnityEngine;
using System.Linq;
using SecPlayerPrefs;
using System.Collections.Generic;

/// <summary>
/// Entry point for enemy. Handles weapon switching, enemy death, enemy removing and respawning from pool.
/// Every enemy has tag "Enemy", dead enemies tag changes to "DeadEnemy". Enemy with tag "HeroWeapon"
/// can't hit dead enemies.
/// </summary>
public class EnemyScript : MonoBehaviour
{
	/// <summary>
	/// Optional; every use is null-checked, so enemies without an Animator still fire and die.
	/// </summary>
	private Animator mAnimator;
	/// <summary>
	/// "_" means no weapon was recorded, and Die maps it to the crush animation; ResetEnemy
	/// restores it.
	/// </summary>
	private string killedByWeapon = "_";
	/// <summary>
	/// If true, then enemy was killed by Hero's weapon
	/// </summary>
	private bool killedByShot = false;
	/// <summary>
	/// If false, then enemy is not visible to player. Enemy becames visible when spawns (Invoke/HeroScript/SpawnEnemies)
	/// or when manually added to scene with editor (not recomended)
	/// </summary>
	private bool isOnCamera = false;
	/// <summary>
	/// Score that player will get if killed this enemy
	/// </summary>
	public float score = 1;
	/// <summary>
	/// Damage enemy does to player when collides with him
	/// </summary>
	public float colliisionDamage = 0;
	public WeaponScript[] weapons; // 1 weapon is base, 2 seconds weapon comes in use afterTimeBetweenWeaponChange 
	/// <summary>
	/// weapons array index
	/// </summary>
	private int currentShotWeaponIdx;
	/// <summary>
	/// Seconds of scaled time an enemy with more than one weapon waits after firing before moving
	/// to the next index.
	/// </summary>
	public float TimeBetweenWeaponChange;
	/// <summary>
	/// While above zero it blocks all firing; it is only armed when the weapons array has more than
	/// one entry.
	/// </summary>
	private float weaponSwitchTimer;
	public string gestureType;
	public bool DynamicEnemy;
	private HealthScript hpScript;
	private DynamicGestureEnemyScript symbolScript;
	private MoveScript moveScript;
	private SetTankGroundColliderPos setPosScript;
	private GameObject hpBar;
	/// <summary>
	/// Set through IsAlmostDead; ResetEnemy clears the field directly, so the gesture-changing lock
	/// is not undone there.
	/// </summary>
	private bool isAlmostDead = false;
	/// <summary>
	/// Guards Die against running twice and stops Update from firing or switching weapons.
	/// </summary>
	private bool dead = false;
	/// <summary>
	/// Computed once in Awake from the saved level, so a pooled instance keeps its scaling across
	/// respawns.
	/// </summary>
	private int World = 1;
	/// <summary>
	/// Counts down in unscaled seconds from 1 while time is slowed; startTimeSlowing arms it.
	/// </summary>
	private float timeSlowingTimer = 0;
	/// <summary>
	/// Counts down after a Tesla lesson is learned and eases time back to normal once
	/// timeSlowingTimer is zero.
	/// </summary>
	private float timeScaleRestoreTimer = 0;
	/// <summary>
	/// Arrow spawned by ShowButtonHint and parented under the symbol; it must be unparented before
	/// PoolBoss.Despawn, as done in Die, RemoveFromScene and ResetEnemy.
	/// </summary>
	private Transform tutorialArrowTransform;
	private Dictionary<Renderer, int> baseSortingOrders = new Dictionary<Renderer, int>();
	/// <summary>
	/// Re-read from SecurePlayerPrefs each time the enemy becomes visible.
	/// </summary>
	private bool isGammaLearned,isCircleLearned,isRocketLearned,isHookLearned,isVLearned,isDrillLearned,isTeslaLearned,isDynamicLearned;
	/// <summary>
	/// Player learning gesture
	/// </summary>
	private int learningGestureIdx;
	public float objectsMinY = -1.4f;
	public float objectsMaxY = 1.4f;
	public bool hasTwoAnimationsForRocket;
	
	public AudioSource[] deathSounds; // список звуков смерти обычной (не обязательно, может быть разный, в самой игре не задается)
	public AudioSource crushDeathSound; // звук смерти от гусеницы
  
	public	bool IsOnCamera{
		get{return isOnCamera;}
		set{isOnCamera = value;}
	}
  
	public	bool KilledByShot{
		get{return killedByShot;}
		set{killedByShot = value;}
	}

	public	string KilledByWeapon{
		get{return killedByWeapon;}
		set{killedByWeapon = value;}
	}
  
	public bool Dead{
		get{return dead;}
		set{dead = value;}
	}

	protected void Awake(){
		mAnimator = GetComponent<Animator> ();
		hpScript = GetComponent<HealthScript> ();
		moveScript = GetComponent<MoveScript> ();
		symbolScript = GetComponentInChildren<DynamicGestureEnemyScript>();
		setPosScript = GetComponentInChildren<SetTankGroundColliderPos> ();
		hpBar = GetComponentInChildren<HealthBarScript> ().gameObject;
    
		int nLevel=1;
		if(SecurePlayerPrefs.HasKey("Level") )
		{
			nLevel = SecurePlayerPrefs.GetInt("Level");
		}
		// Groups ten levels per world: level 1 gives 11/10 = 1, level 10 gives 20/10 = 2 minus 1 =
		// 1, level 11 gives 2, and level 20 gives 3 minus 1 = 2.
		World = (nLevel+10)/10;
		if (nLevel%10==0) {
			World--;
		}
		// Level 0 gives 1, then drops to 0 because 0 % 10 == 0, so it is clamped back to world 1.
		if (World==0) {
			World=1;
		}
		if (World>1) {
			float fHp = hpScript.hp;
			float fScore = score;
			float fDamage=colliisionDamage;
			// Base weapon damage is captured per index before the loop so each world adds half of
			// the base value rather than half of an already raised value.
			List<float> fWeaponDmg=new List<float>();
			foreach (var weapon in weapons){
				fWeaponDmg.Add(weapon.damag);
			}
			
			// Health compounds but damage grows linearly: world 3 gives hp × 4 while collision and
			// weapon damage become base × 2 (base + 0.5 + 0.5).
			for (int i=1; i<World; i++) {
				hpScript.hp *= 2f;
				colliisionDamage += fDamage*0.5f;
				for (int j=0; j<weapons.Count(); j++) {
					weapons[j].damag+=fWeaponDmg[j]*0.5f;
				}
			}
		}
		
	}
  
	private void Update(){
		// Runs before the dead/off-camera exit, so a slowdown or restore started by an enemy that
		// then dies still finishes. Unscaled delta time is used because the time scale itself is
		// being changed.
		if (timeSlowingTimer > 0f) {
			timeSlowingTimer -= Time.unscaledDeltaTime;
			if (timeSlowingTimer < 0f) {
				timeSlowingTimer=0f;
			}
			if (timeSlowingTimer == 0.5f) {
				timeSlowingTimer = 0.49f;
			}
			SpecialEffectsHelper.SlowMotion (timeSlowingTimer);
		}else if (timeScaleRestoreTimer > 0f) {
			timeScaleRestoreTimer -= Time.unscaledDeltaTime;
			if (timeScaleRestoreTimer <= 0f) {
				timeScaleRestoreTimer=0f;
			}
			if (timeScaleRestoreTimer == 0.5f) {
				timeScaleRestoreTimer = 0.49f;
			}

			// Passes 1 minus the remainder, so with the 0.7 set in Die the value starts near 0.3
			// and rises to 1 as the timer reaches zero.
			SpecialEffectsHelper.SlowMotion (1f-timeScaleRestoreTimer);
		}
		
		if (dead || !isOnCamera) {
			return;
		} else
		if (weaponSwitchTimer > 0f) {
			weaponSwitchTimer -= Time.deltaTime;
			if (weaponSwitchTimer <= 0f) {
				weaponSwitchTimer = 0f;
				++currentShotWeaponIdx;
				if (currentShotWeaponIdx == weapons.Length) {
					currentShotWeaponIdx = 0;
				}
			}
		} else {
			if (weapons[currentShotWeaponIdx] != null && weapons[currentShotWeaponIdx].CanAttack) {
				weapons[currentShotWeaponIdx].Attack(true);
				// With a single weapon the timer is never armed, so that weapon fires whenever its
				// own CanAttack allows.
				if (weapons.Length > 1) {
					weaponSwitchTimer = TimeBetweenWeaponChange;
				}
				//устанавливаем анимацию в зависимости от выбранной пушки
				if (mAnimator != null) {
					// Only indices 0 to 2 have an animator bool; a fourth weapon fires without a
					// matching animation.
					if (currentShotWeaponIdx == 0) {
						mAnimator.SetBool ("shooting", true);
					} else if (currentShotWeaponIdx == 1) {
						mAnimator.SetBool ("shooting_second_weapon", true);
					} else if (currentShotWeaponIdx == 2) {
						mAnimator.SetBool ("shooting_third_weapon", true);
					}
					Invoke("ResetShootngState",0.1f);//сбрасываем анимацию через некоторое время, чтобы не зависла 
				}
			}
		}
	}

	/// <summary>
	/// Clears the flags set in Update 0.1 s after a shot; the second and third flags are cleared
	/// only when there is more than one weapon.
	/// </summary>
	public void ResetShootngState(){
		if (mAnimator != null) {
			mAnimator.SetBool ("shooting", false);
			if (weapons.Length > 1) {
				mAnimator.SetBool("shooting_second_weapon",false);
				mAnimator.SetBool ("shooting_third_weapon", false);
			}
		}
	}
  
	public bool IsAlmostDead{
		get{ return isAlmostDead; }
		set{ 
			isAlmostDead = value;
			if (value) {
				// Only true disables gesture changing; setting false leaves the symbol as it was.
				symbolScript.SetGestureChangingEnebled(false);
			}
		}
	}
  
	public void Die(){
		if (dead) {
			return;
		}
		// Shot kills pick any death sound at random, because Random.Range with ints excludes the
		// upper bound. Crush kills, and shot kills with no death sounds, fall back to
		// crushDeathSound when it is set.
		if (deathSounds.Length > 0 && killedByShot) {
			if(deathSounds.Length == 1){
				deathSounds[0].Play();
			}else{
				deathSounds[Random.Range(0, deathSounds.Length)].Play();
			}
		}else
			if (crushDeathSound != null) {
				crushDeathSound.Play();
		}

		hpScript.enabled = false;
		dead = true;
		// Other scripts can tell dead enemies apart by this tag; RemoveFromScene sets it back to
		// "Enemy".
		tag = "DeadEnemy";
    
		if (moveScript != null)
			moveScript.Stop();

		symbolScript.gameObject.SetActive (false);

		if (tutorialArrowTransform != null) { //убираем стрелочки тутора
			tutorialArrowTransform.parent = null;
			PoolBoss.Despawn(tutorialArrowTransform);
		}

		if (mAnimator != null) {
			// The recorded weapon id picks one death-animation bool. An id not listed here sets
			// none, and "rocket_left" uses the plain rocket bool unless the prefab has a second
			// rocket animation.
			if (killedByWeapon.Equals("flameThrower")) {
				mAnimator.SetBool("killed_by_flamethrower", true);
			}else if (killedByWeapon.Equals("machinegun")) {
				mAnimator.SetBool("killed_by_machinegun", true);
			}else if (killedByWeapon.Equals("rocket")) {
				mAnimator.SetBool("killed_by_rocket", true);
			}else if (killedByWeapon.Equals("rocket_left")) {
				if (hasTwoAnimationsForRocket){
					mAnimator.SetBool("killed_by_rocket_left", true);
				}else {
					mAnimator.SetBool("killed_by_rocket", true);
				}
			}else if (killedByWeapon.Equals("littleLaser")) {
				mAnimator.SetBool("killed_by_laser", true);
			}else if (killedByWeapon.Equals("drill")) {
				mAnimator.SetBool("killed_by_drill", true);
			}else if (killedByWeapon.Equals("uberLaser")) {
				mAnimator.SetBool("killed_by_uberlaser", true);
			}else if (KilledByWeapon.Equals("TeslaGun")) {
				mAnimator.SetBool("killed_by_tesla", true);
			}else if (KilledByWeapon.Equals("ultraSound")) {
				mAnimator.SetBool("killed_by_ultrasound", true);
			}else if (KilledByWeapon.Equals("_")) {
				mAnimator.SetBool("killed_by_crush", true);
			}
		}
    
		// A NullReferenceException anywhere in this block silently skips the remaining reward and
		// tutorial steps.
		try {
			if (killedByShot) {//проигрываем анимацию смерти или что там есть
				//если убит выстрелом
				Invoke("HideHpBar",0.5f);
				try {
					SpecialEffectsHelper.Instance.MainCharacter.GetComponent<PlayerScript>().OnEnemyKilling(score);
				}catch (System.NullReferenceException){}
				//проверяем убился ли обычный враг от Теслы и изучен ли этот жест
				if(killedByWeapon.Equals("TeslaGun")&&
				   (!SecurePlayerPrefs.HasKey("ultra_sound_learned"))){
					// The persisted Tesla kill count only grows while "ultra_sound_learned" is
					// absent.
					int nKillByTesla = 0;
					if(SecurePlayerPrefs.HasKey("killedByTesla"))
					{
						nKillByTesla=SecurePlayerPrefs.GetInt("killedByTesla");
					}
					nKillByTesla++;
					SecurePlayerPrefs.SetInt("killedByTesla",nKillByTesla);
					// If the Tesla lesson is active, any Tesla kill completes it, clears the
					// lesson and starts a 0.7 s return to normal time.
					if (nKillByTesla>=1 && SecurePlayerPrefs.GetString("learning_gesture").Equals("Tesla")) {
						//учим тесле
						SecurePlayerPrefs.SetInt("tesla_is_learned",1);
						SecurePlayerPrefs.SetString("learning_gesture", string.Empty);
						
						try {
							SpecialEffectsHelper.Instance.DisableTeslaTutorial();
						}catch (System.NullReferenceException){}
						try {
							SpecialEffectsHelper.Instance.HintAnimator.SetInteger("clip_idx",0);
						}catch (System.NullReferenceException){}

						timeScaleRestoreTimer=0.7f;//немного времени на проигрывание спецэффекта
					}else if (nKillByTesla>=3 && 
					          SecurePlayerPrefs.GetString("learning_gesture").Equals(string.Empty) &&
					          Time.timeScale==1f) {//попробуем научить ульта звуку после убийства врага с пушки тесла
						SecurePlayerPrefs.SetString("learning_gesture", "UltraSound");
						startTimeSlowing();
						learningGestureIdx=6;
						ShowButtonHint();
					}
				}
				// Only dynamic enemies killed by a shot grant a player effect, chosen by
				// gestureType; "Alpha" sets the player's health to 30.
				if (DynamicEnemy) {
					try {
						if (gestureType == "Gamma") {
							SpecialEffectsHelper.Instance.MainCharacter.GetComponent<PlayerScript>().SlowMotion() ;
						}else if (gestureType == "Triangle") {
							SpecialEffectsHelper.Instance.MainCharacter.GetComponent<PlayerScript>().SpeedBoost() ;
						} else if (gestureType == "Alpha") {
							SpecialEffectsHelper.Instance.MainCharacter.GetComponent<PlayerScript>().CurrentHp = 30;
						}
					}catch (System.NullReferenceException){}
				}
			}else{
				HideHpBar();
			}	
		}catch (System.NullReferenceException){}
	}

	private void HideHpBar(){
		hpBar.SetActive (false);
	}

	/// <summary>
	/// Prepares the pooled object for reuse. It restores health and the health bar, clears every
	/// death and shooting bool so the next spawn starts in its idle state, then despawns 0.5 s
	/// later.
	/// </summary>
	public void RemoveFromScene(){
		//reseting enemy
		if (hpScript != null) {//for intro swipe
			hpScript.enabled=true;
			hpBar.SetActive(true);
			hpScript.ResetHPObject();
		}
		if (tutorialArrowTransform != null) {//убираем стрелочки тутора
			tutorialArrowTransform.parent = null;
			PoolBoss.Despawn(tutorialArrowTransform);
		}
		isOnCamera = false;
		tag = "Enemy";

		if (mAnimator != null) {
			//скидываем жестокие биты себя и файтера
			mAnimator.SetBool("killed_by_flamethrower", false);
			mAnimator.SetBool("killed_by_machinegun", false);
			mAnimator.SetBool("killed_by_rocket", false);
			mAnimator.SetBool("killed_by_rocket_left", false);
			mAnimator.SetBool("killed_by_laser", false);
			mAnimator.SetBool("killed_by_drill", false);
			mAnimator.SetBool("killed_by_uberlaser", false);
			mAnimator.SetBool("killed_by_tesla", false);
			mAnimator.SetBool("killed_by_crush", false);
			mAnimator.SetBool("killed_by_ultrasound", false);
			//Выключаем анимацию стрельбы
			mAnimator.SetBool("shooting", false);
			mAnimator.SetBool("shooting_second_weapon", false);
			mAnimator.SetBool("shooting_third_weapon", false);
		}
    
		Invoke("DespawnSelf", 0.5f);
	}

	private void DespawnSelf(){
		// Cancels pending delayed calls so a hint or health-bar hide queued for this instance
		// cannot fire after it is respawned.
		CancelInvoke("DespawnSelf");
		CancelInvoke ("HideHpBar");
		CancelInvoke("ShowButtonHint");
		PoolBoss.Despawn (transform);
	}

	/// <summary>
	/// Restores per-life state for a pooled instance; Awake does not run again, so world scaling is
	/// not reapplied.
	/// </summary>
	public void ResetEnemy(){
		/*Reseting enemy params*/
		isOnCamera = false;
		isAlmostDead = false;
		killedByShot = false;
		dead = false;
		killedByWeapon = "_";
		weaponSwitchTimer = 0;
		if (symbolScript != null) {
			symbolScript.ResetEnemySymbol();
			symbolScript.gameObject.SetActive(true);
		}

		foreach (var weapon in weapons) {
			if(weapon != null)
				weapon.ResetWeapon();
		}

		if (moveScript != null) {
			moveScript.ResetSpeed();
		}

		// Randomises the vertical position through the child script when the prefab has one.
		if (setPosScript != null) {//Поднимаем рандомно врагов
			setPosScript.SetRandomTankHeight();
		}

		Renderer[] rends = GetComponentsInChildren<Renderer>();
		try{
			foreach (var rend in rends) {//устанавливаем слои для рендеринга
				// Each spawn lifts all renderers by 10 sorting orders per spawn index so newer
				// enemies draw above older ones. The offset adds to the prefab's order, so it
				// doesn't stack across respawns of the same instance.
				if (!baseSortingOrders.ContainsKey(rend))
					baseSortingOrders[rend] = rend.sortingOrder;
				rend.sortingOrder = baseSortingOrders[rend] + SpecialEffectsHelper.Instance.SpawnEnemyIdx*10;
			}
			// Incremented once per call after all renderers are set, so the next spawned enemy
			// draws 10 orders higher.
			SpecialEffectsHelper.Instance.SpawnEnemyIdx++;
		}catch (System.NullReferenceException){}
		if (tutorialArrowTransform != null) {//убираем стрелочки тутора
			tutorialArrowTransform.parent = null;
			PoolBoss.Despawn(tutorialArrowTransform);
		}
	}

	/// <summary>
	/// Enemy became visible to Player
	/// </summary>
	private void OnBecameVisible(){
		// Turning this on lets Update start firing. Once the Tesla lesson is learned, no enemy
		// starts any tutorial.
		isOnCamera = true;
		isTeslaLearned = SecurePlayerPrefs.HasKey("tesla_is_learned");
		if (isTeslaLearned) {//учить пушки больше враги не будут
			return;
		}
		isGammaLearned =  SecurePlayerPrefs.HasKey("gamma_is_learned");
		isCircleLearned = SecurePlayerPrefs.HasKey("circle_is_learned");
		isRocketLearned =  SecurePlayerPrefs.HasKey("rocket_is_learned");
		isHookLearned =  SecurePlayerPrefs.HasKey("hook_is_learned");
		isVLearned =  SecurePlayerPrefs.HasKey("v_is_learned");
		isDrillLearned = SecurePlayerPrefs.HasKey("drill_is_learned");
		isDynamicLearned = SecurePlayerPrefs.HasKey("dynamic_is_learned");
    
		// Only the first matching branch runs, and every branch requires normal time so no lesson
		// starts while time is slowed. Gamma enemies teach Gamma, then Circle, then Rocket as each
		// "learned" key appears. Slowdown starts after 1 s and the hint after 1.5 s (1 s for
		// Drill).
		if (gestureType.Equals("Gamma") 
		    && !DynamicEnemy
		    && !isGammaLearned 
		    && Time.timeScale==1f ) {
			Invoke("startTimeSlowing",1f);
			SetHintAnimatorClip(1);
			SecurePlayerPrefs.SetString("learning_gesture","Gamma");
			learningGestureIdx=0;
			Invoke("ShowButtonHint",1.5f);
		}else if (gestureType.Equals("Gamma") && 
		          !isCircleLearned && 
		          isGammaLearned && 
		          Time.timeScale==1f) {
			Invoke("startTimeSlowing",1f);
			SetHintAnimatorClip(2);
			SecurePlayerPrefs.SetString("learning_gesture","Circle");
			learningGestureIdx=1;
			Invoke("ShowButtonHint",1.5f);
		}else if (gestureType.Equals("Gamma") &&
		          !isRocketLearned && 
		          isCircleLearned && 
		          Time.timeScale==1f) {
			Invoke("startTimeSlowing",1f);
			SetHintAnimatorClip(3);
			SecurePlayerPrefs.SetString("learning_gesture","Rocket");
			learningGestureIdx=2;
			Invoke("ShowButtonHint",1.5f);
		}else if (gestureType.Equals("Alpha") && 
		          !DynamicEnemy &&
		          !isHookLearned && 
		          Time.timeScale==1f) {
			Invoke("startTimeSlowing",1f);
			SetHintAnimatorClip(4);
			SecurePlayerPrefs.SetString("learning_gesture","Alpha");
			learningGestureIdx=3;
			Invoke("ShowButtonHint",1.5f);
		}else if (DynamicEnemy && 
		          !isDynamicLearned && 
		          Time.timeScale==1f){
			Invoke("startTimeSlowing",1f);
			SecurePlayerPrefs.SetString("learning_gesture","Dynamic");
			learningGestureIdx=7;
			Invoke("ShowButtonHint",1.5f);
		}else if (gestureType.Equals("Triangle") && 
		          !DynamicEnemy &&
		          !isVLearned && 
		          Time.timeScale==1f) {
			Invoke("startTimeSlowing",1f);
			SetHintAnimatorClip(5);
			SecurePlayerPrefs.SetString("learning_gesture","Triangle");
			learningGestureIdx=4;
			Invoke("ShowButtonHint",1.5f);
		}else if (gestureType.Equals("Drill") && 
		          !DynamicEnemy &&
		          !isDrillLearned && 
		          Time.timeScale==1f) {
			Invoke("startTimeSlowing",1f);
			SetHintAnimatorClip(6);
			SecurePlayerPrefs.SetString("learning_gesture","Drill");
			learningGestureIdx=5;
			Invoke("ShowButtonHint",1f);
		}
		
	}
  
	/// <summary>
	/// Enemy became invisible to Player
	/// </summary>
	private void OnBecameInvisible(){
		// While off camera, Update neither fires nor advances the weapon switch timer.
		isOnCamera = false;
	}

	private void ShowButtonHint(){
		try{
			// Circle (1) and Dynamic (7) get no arrow. For the others an arrow is spawned at (-6,
			// 1), then parented under the gesture symbol and scaled up fivefold.
			if(learningGestureIdx!=1 && 
			   learningGestureIdx!=7){//круг рисуется в центре экрана, руни рисуется над врагом
				tutorialArrowTransform = PoolBoss.SpawnInPool("TutorialArrow", 
				                                              new Vector2(-6f, 1f), 
				                                              Quaternion.identity);
				tutorialArrowTransform.parent = this.symbolScript.gameObject.transform;
				tutorialArrowTransform.localScale=new Vector2(5f,5f);
			}
			// Shows the button for the lesson index set by OnBecameVisible or Die; index 7 opens
			// the dynamic-enemy hint menu instead.
			if (learningGestureIdx==0) {
				SpecialEffectsHelper.Instance.ShowFlamethrowerButton();
			}else if (learningGestureIdx==1) {
				SpecialEffectsHelper.Instance.ShowShieldButton();
			}else if (learningGestureIdx==2) {
				SpecialEffectsHelper.Instance.ShowRocketButton();
			}else if (learningGestureIdx==3) {
				SpecialEffectsHelper.Instance.ShowLLaserButton();
			}else if (learningGestureIdx==4) {
				SpecialEffectsHelper.Instance.ShowMachGunButton();
			}else if (learningGestureIdx==5) {
				SpecialEffectsHelper.Instance.ShowDrillButton();
			}else if (learningGestureIdx==6) {
				SpecialEffectsHelper.Instance.ShowUltraSoundButton();
			} else if (learningGestureIdx==7) {
				try {
					FindObjectOfType<DynamicEnemyHintMenu>().Show();
				}catch (System.NullReferenceException){}
			}
		}catch (System.NullReferenceException){Debug.Log("Show hint null pointer");}
	}

	protected void SetHintAnimatorClip(int idx){
		try {
			// A missing helper or hint animator is ignored, so the lesson still runs without its
			// clip.
			SpecialEffectsHelper.Instance.HintAnimator.SetInteger("clip_idx",idx);
		}catch (System.NullReferenceException){}
	}

	private void startTimeSlowing(){
		// Arms a fresh 1 s slowdown only when time runs at half speed or faster, so an ongoing
		// slowdown below 0.5 is not restarted.
		if (Time.timeScale >= 0.5f) {
			timeSlowingTimer=1f;
		}
	}
}
