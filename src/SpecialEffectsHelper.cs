/*
 * A scene-wide helper reached through the static Instance: it spawns pooled hit and explosion
 * effects, plays the rocket hit sound, and drives the weapon buttons and hint label used by
 * tutorials. Awake must run first, since it hides the buttons the stored Level has not unlocked,
 * caches each button's Animator, finds the FingerGestures component and records the rocket sound's
 * base volume. The Show...Button methods reveal a button, start its show_hint animation and put a
 * localized hint into the label's TypewriterEffect, which the Disable methods remove again. Each
 * spawn method starts the effect's ReturnParticleSysToPool timer so the effect goes back to the
 * pool.
 */
using UnityEngine;
using SecPlayerPrefs;

public class SpecialEffectsHelper : MonoBehaviour {
	// Our instance to allow this script to be called without a direct connection.
	public static SpecialEffectsHelper Instance;
	
	/// <summary>
	/// Prefab used by Explosion; the other Transform fields below are the pooled prefabs for the
	/// matching effect methods.
	/// </summary>
	public Transform bossLoadingEffect;
	
	public Transform badaboomEffect;
	public Transform hitEffect;
	public Transform hitEffectRocket;
	public Transform hitEffectMachiengun;
	public Transform drillEffect;
	public Transform overheatEffect;
	
    public GameObject MainCharacter;
    public GameObject MainCamera;
    public Animator HintAnimator;
    public GameObject ShieldButton;
    public GameObject LLaserButton;
    public GameObject FlameThrowerButton;
    public GameObject MachineGunButton;
    public GameObject RocketButton;
    public GameObject DrillButton;
    public GameObject ULaserButton;
    public GameObject UltrasoundButton;
    public UILabel HintLabel;

    /// <summary>
    /// Found once in Awake; setGestureRecognizerActive toggles it.
    /// </summary>
    private FingerGestures gestureRecognizerScript;
    private int spawnEnemyIdx;

    public AudioSource rocketHitAudio;
    private float rocketHitVolume;

    public int SpawnEnemyIdx
    {
        get { return spawnEnemyIdx; }
        set { spawnEnemyIdx = value; }
    }

    /// <summary>
    /// Sets the hidden animator flag and disables the collider on six weapon buttons so they can't
    /// be tapped; the shield and ultrasound buttons are left as they are. Needs Awake to have
    /// cached the animators.
    /// </summary>
    public void HideButtons() {
        lLaserAnimator.SetBool("hidden", true);
        lLaserAnimator.gameObject.GetComponent<Collider>().enabled = false;
        flameAnimator.SetBool("hidden", true);
        flameAnimator.gameObject.GetComponent<Collider>().enabled = false;
        machGunAnimator.SetBool("hidden", true);
        machGunAnimator.gameObject.GetComponent<Collider>().enabled = false;
        rocketAnimator.SetBool("hidden", true);
        rocketAnimator.gameObject.GetComponent<Collider>().enabled = false;
        drillAnimator.SetBool("hidden", true);
        drillAnimator.gameObject.GetComponent<Collider>().enabled = false;
        uLaserAnimator.SetBool("hidden", true);
        uLaserAnimator.gameObject.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Reverses HideButtons for the same six buttons by re-enabling their colliders; it does not
    /// reactivate buttons that Awake switched off by level.
    /// </summary>
    public void ShowButtons()
    {
        lLaserAnimator.SetBool("hidden", false);
        lLaserAnimator.gameObject.GetComponent<Collider>().enabled = true;
        flameAnimator.SetBool("hidden", false);
        flameAnimator.gameObject.GetComponent<Collider>().enabled = true;
        machGunAnimator.SetBool("hidden", false);
        machGunAnimator.gameObject.GetComponent<Collider>().enabled = true;
        rocketAnimator.SetBool("hidden", false);
        rocketAnimator.gameObject.GetComponent<Collider>().enabled = true;
        drillAnimator.SetBool("hidden", false);
        drillAnimator.gameObject.GetComponent<Collider>().enabled = true;
        uLaserAnimator.SetBool("hidden", false);
        uLaserAnimator.gameObject.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// A second instance logs an error but still replaces Instance, so the last one to wake wins.
    /// </summary>
    void Awake() {
        if (Instance != null) {
		    Debug.LogError("Multiple instances of SpecialEffectsHelper!");
	    }
        Instance = this;

        // Without a stored Level the player counts as level 1, which hides all eight weapon
        // buttons.
        int level = 1;
        if (SecurePlayerPrefs.HasKey("Level")) {
            level = SecurePlayerPrefs.GetInt("Level");
        }

        // The thresholds are cumulative: at level 4, for example, ultrasound, uber laser and drill
        // stay hidden, while laser, machine gun, flamethrower, shield and rocket remain visible.
        if (level < 7)
        {
            UltrasoundButton.SetActive(false);
        }
        if (level < 6)
        {
            ULaserButton.SetActive(false);
            DrillButton.SetActive(false);
        }
        if (level < 4)
        {
            LLaserButton.SetActive(false);
        }
        if (level < 3)
        {
            MachineGunButton.SetActive(false);
        }
        if (level < 2)
        {
            FlameThrowerButton.SetActive(false);
            ShieldButton.SetActive(false);
            RocketButton.SetActive(false);
        }

        // GetComponent also works on inactive objects, so animators are cached for hidden buttons
        // too, ready for the Show methods.
        shieldAnimator = ShieldButton.GetComponent<Animator>();
        lLaserAnimator = LLaserButton.GetComponent<Animator>();
        flameAnimator = FlameThrowerButton.GetComponent<Animator>();
        machGunAnimator = MachineGunButton.GetComponent<Animator>();
        rocketAnimator = RocketButton.GetComponent<Animator>();
        drillAnimator = DrillButton.GetComponent<Animator>();
        uLaserAnimator = ULaserButton.GetComponent<Animator>();
        ultraSoundAnimator = UltrasoundButton.GetComponent<Animator>();

        gestureRecognizerScript = FindObjectOfType<FingerGestures>();

        spawnEnemyIdx = 0;
        // Read once here, so RocketHitExplosion applies its random offsets to a fixed base rather
        // than to the last hit's value.
        rocketHitVolume = rocketHitAudio.volume;
    }

    /// <summary>
    /// Applies one scale to both game time and the pitch of every active AudioSource found at call
    /// time. For example, 0.5 runs the game at half speed with sounds an octave lower, and 1
    /// restores normal speed. Sources created later keep their own pitch.
    /// </summary>
    public static void SlowMotion(float scale) {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();

        foreach (AudioSource source in audioSources)
        {
            source.pitch = scale;
        }
        Time.timeScale = scale;
    }

    /// <summary>
    /// Requires Awake to have found a FingerGestures object in the scene.
    /// </summary>
    public void setGestureRecognizerActive(bool isActive) {
        gestureRecognizerScript.enabled = isActive;
    }

    private Animator shieldAnimator;
    private Animator lLaserAnimator;
    private Animator flameAnimator;
    private Animator machGunAnimator;
    private Animator rocketAnimator;
    private Animator drillAnimator;
    private Animator uLaserAnimator;
    private Animator ultraSoundAnimator;
    public Animator UltrasoundHintArrow;

    /// <summary>
    /// Each Show...Button method activates its button, sets the button's show_hint animator flag
    /// and adds a TypewriterEffect to HintLabel, whose MFullText is then set to that weapon's
    /// localized tutorial text.
    /// </summary>
    public void ShowFlamethrowerButton() {
        FlameThrowerButton.SetActive(true);
        flameAnimator.SetBool("show_hint", true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("shoot_flamethrower_tutoral");
    }

    public void ShowShieldButton()
    {
        shieldAnimator.SetBool("show_hint", true);
        ShieldButton.SetActive(true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("activate_flamethrower_tutoral");
    }

    public void ShowRocketButton()
    {
        RocketButton.SetActive(true);
        rocketAnimator.SetBool("show_hint", true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("shoot_rocket_tutoral");
    }

    public void ShowMachGunButton()
    {
        MachineGunButton.SetActive(true);
        machGunAnimator.SetBool("show_hint", true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("shoot_machinegun_tutoral");
    }

    public void ShowLLaserButton()
    {
        LLaserButton.SetActive(true);
        lLaserAnimator.SetBool("show_hint", true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("shoot_laser_tutoral");
    }

    public void ShowDrillButton()
    {
        DrillButton.SetActive(true);
        drillAnimator.SetBool("show_hint", true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("shoot_drill_tutoral");
    }

    public void ShowULaserButton()
    {
        ULaserButton.SetActive(true);
        uLaserAnimator.SetBool("show_hint", true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("shoot_uberlaser_tutoral");
    }

    /// <summary>
    /// Also raises the separate UltrasoundHintArrow; DisableUltraSoundHint clears both flags and
    /// the label.
    /// </summary>
    public void ShowUltraSoundButton()
    {
        UltrasoundButton.SetActive(true);
        ultraSoundAnimator.SetBool("show_hint", true);
        UltrasoundHintArrow.SetBool("show_hint", true);
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("use_ultrasound_tutoral");
    }

    /// <summary>
    /// Only sets the hint text and shows no button; DisableTeslaTutorial removes the
    /// TypewriterEffect and empties the label.
    /// </summary>
    public void EnableTeslaTutorial() {
        HintLabel.gameObject.AddComponent<TypewriterEffect>();
        HintLabel.GetComponent<TypewriterEffect>().MFullText = Localization.Get("use_tesla_tutoral");
    }

    public void DisableTeslaTutorial() {
        Destroy(HintLabel.gameObject.GetComponent<TypewriterEffect>());
        HintLabel.text = string.Empty;
    }

	/// <summary>
	/// Spawns the bossLoadingEffect prefab at position, optionally parented, and returns its
	/// ParticleSystem so the caller can control it.
	/// </summary>
	public ParticleSystem Explosion(Vector3 position, Transform parent = null) {
        return instantiate(bossLoadingEffect, position, parent);
    }

    /// <summary>
    /// Spawns the badaboom effect and starts its return timer, then replays the single shared
    /// rocketHitAudio, so a new hit restarts any hit sound still playing.
    /// </summary>
    public void RocketHitExplosion(Vector3 position) {
        Transform badaboomEffectInstance = PoolBoss.SpawnInPool(badaboomEffect, position, Quaternion.identity);
		badaboomEffectInstance.GetComponent<ReturnParticleSysToPool>().InitEffect();
        // Volume varies around the scene's volume and pitch around the time scale, so neither
        // drifts from hit to hit.
        rocketHitAudio.volume = rocketHitVolume + Random.Range(-0.1f, 0.1f);
        rocketHitAudio.pitch = Time.timeScale + Random.Range(-0.2f, 0.2f);
        rocketHitAudio.Play();
    }

    /// <summary>
    /// The hit methods differ only in the prefab they spawn; each one skips the timer setup when
    /// SpawnInPool gives back null.
    /// </summary>
    public void HitExplosion(Vector3 position, float scale = 0.1f)
    {
        Transform hitEffectInstance = PoolBoss.SpawnInPool(hitEffect, position, Quaternion.identity);
        if (hitEffectInstance != null)
        {
            hitEffectInstance.GetComponent<ReturnParticleSysToPool>().InitEffect();
        }
    }

    public void HitExplosionBig(Vector3 position, float scale = 0.1f)
    {
        Transform hitEffectInstance = PoolBoss.SpawnInPool(hitEffectRocket, position, Quaternion.identity);
        if (hitEffectInstance != null)
        {
            hitEffectInstance.GetComponent<ReturnParticleSysToPool>().InitEffect();
        }
    }

    public void BulletHitEffect(Vector3 position, float scale = 0.1f)
    {
        Transform hitEffectInstance = PoolBoss.SpawnInPool(hitEffectMachiengun, position, Quaternion.identity);
        if (hitEffectInstance != null)
        {
            hitEffectInstance.GetComponent<ReturnParticleSysToPool>().InitEffect();
        }
    }

    public void DrillGroundHitEffect(Vector3 position, float scale = 0.1f)
    {
        Transform hitEffectInstance = PoolBoss.SpawnInPool(drillEffect, position, Quaternion.identity);
        if (hitEffectInstance != null)
        {
            hitEffectInstance.GetComponent<ReturnParticleSysToPool>().InitEffect();
        }
    }

    /// <summary>
    /// The effect is reparented even when parent is null, which puts it at the scene root instead
    /// of keeping any earlier parent.
    /// </summary>
    public void OverheatEffect(Vector3 position, Transform parent = null, float scale = 0.1f) {
        Transform hitEffectInstance = PoolBoss.SpawnInPool(overheatEffect, position, Quaternion.identity);
        if (hitEffectInstance != null)
        {
            hitEffectInstance.parent = parent;
            hitEffectInstance.GetComponent<ReturnParticleSysToPool>().InitEffect();
        }
    }
	
	/// <summary>
	/// Used by Explosion: spawns prefab at position with no rotation, reparents it only when a
	/// parent is given, starts the return timer and returns the ParticleSystem. The prefab must
	/// carry both ReturnParticleSysToPool and ParticleSystem.
	/// </summary>
	private ParticleSystem instantiate(Transform prefab, Vector3 position, Transform parent) {
		Transform newParticleSystem = PoolBoss.SpawnInPool(prefab, position, Quaternion.identity);

        if (parent != null) {
            newParticleSystem.transform.parent = parent;
        }
        newParticleSystem.GetComponent<ReturnParticleSysToPool>().InitEffect();

		return newParticleSystem.GetComponent<ParticleSystem>();
	}

    /// <summary>
    /// Undoes ShowUltraSoundButton's hint: removes the typewriter, lowers both show_hint flags and
    /// empties the label, but leaves the button active.
    /// </summary>
    public void DisableUltraSoundHint()
    {
        Destroy(HintLabel.gameObject.GetComponent<TypewriterEffect>());
        ultraSoundAnimator.SetBool("show_hint", false);
        UltrasoundHintArrow.SetBool("show_hint", false);
        HintLabel.text = string.Empty;
    }
}
