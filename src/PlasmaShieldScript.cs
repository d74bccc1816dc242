/*
 * Runs a shield that switches on, fades its material tint in, stays up for a set time, fades out,
 * then waits out a cooldown. ActivateShield enables the collider and mesh and starts the timers.
 * Update counts them down each frame, driving the fade-in, then the fade-out, then the cooldown.
 * CanActivate, ShowCooldown and GetFullCooldown read the same timers to report readiness and
 * remaining time. Activation without cooldown ignores readiness and skips the cooldown after its
 * fade-out.
 */
using UnityEngine;
using SecPlayerPrefs;

public class PlasmaShieldScript : MonoBehaviour
{
	// How long the shield is active
	public float shieldActivationTime=1;
	/// <summary>
	/// Seconds of shield time left. Reaching zero in Update is what starts the fade-out.
	/// </summary>
	private float shieldActivationTimer=0;
	
	//Cooldown timer after deactivation
	public float Cooldown=1;
	private float cooldownTimer=0;

    public float stateChangeDuration = 0.8f;

	public bool IsShieldOn
	{
		get{return isShieldOn;}
		set {isShieldOn = value;}
	}
	private bool isShieldOn=false;
	/// <summary>
	/// Cleared by a no-cooldown activation and set back when that shield finishes fading, so only
	/// that one cycle skips the cooldown.
	/// </summary>
	private bool shouldUseCooldown = true;

	private Material material;
	// shield colors
	private Color32 startInnerColor;
	private Color32 startOuterColor;
    private float turningOnProgress = 0;
    private float turningOnTimer = 0;
    private float turningOffTimer = 0;
    private float turningOffProgress = 0;

	private Collider2D shieldCollider;
	private MeshRenderer meshRenderer;

    public Color32 firstInner;
    public Color32 firstOuter;
    public Color32 secondInner;
    public Color32 secondOuter;
    public Color32 thirdInner;
    public Color32 thirdOuter;
    public Color32 fourthInner;
    public Color32 fourthOuter;
    public Color32 fifthInner;
    public Color32 fifthOuter;

	private AudioSource audio;
	private Color32 tmpColor;
	private Color32 blackColor;
	public bool enemyShield=false;
	
	public float GetFullCooldown
	{
		get{
			// The defaults give 1 + 0.8 + 1 = 2.8 seconds from activation until ready again.
			return shieldActivationTime + stateChangeDuration + Cooldown;
		}
	}
	
	void Start()
	{
		shieldCollider = gameObject.GetComponent<Collider2D>();
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
		audio = gameObject.GetComponent<AudioSource>();

		material = gameObject.GetComponent<Renderer>().material;
		startInnerColor = firstInner;
		startOuterColor = firstOuter;
	}
	/// <summary>
	/// Maps the saved color index to a tint pair: 0–3 pick first to fourth, any other value picks
	/// fifth, and a missing key means 0. Start resets to the first pair, so this only sticks when
	/// called after Start.
	/// </summary>
	public void LoadShieldColor()
	{
		int color=0;
		if (SecurePlayerPrefs.HasKey ("CurrentShieldPowerColor")) {
			color=SecurePlayerPrefs.GetInt("CurrentShieldPowerColor");
		}
		if (color==0) {
			startInnerColor = firstInner;
			startOuterColor = firstOuter;
		} else if (color ==1) {
			startInnerColor = secondInner;
			startOuterColor = secondOuter;
		} else if (color ==2) {
			startInnerColor = thirdInner;
			startOuterColor = thirdOuter;
		} else if (color ==3) {
			startInnerColor = fourthInner;
			startOuterColor = fourthOuter;
		} else{
			startInnerColor = fifthInner;
			startOuterColor = fifthOuter;
		}
		
	}
	
	void Update()
	{
		// Calculate cooldown timer
		if(cooldownTimer>0)
		{
			cooldownTimer -= Time.deltaTime;
			if(cooldownTimer<=0)
				cooldownTimer=0;
		}
		
		// Calculate shield timer
		if(shieldActivationTimer>0)
		{
			shieldActivationTimer -= Time.deltaTime;
			if(shieldActivationTimer<=0)
			{
				shieldActivationTimer=0;

                turningOffProgress = 0.0f;
                turningOffTimer = stateChangeDuration;
			}
		}

        // The fade-in runs while the shield is up and takes precedence over the fade-out in the
        // same frame. Progress grows by deltaTime/stateChangeDuration, so 0.8 reaches 1 after
        // about 0.8 s; Color32.Lerp clamps any overshoot.
        if(turningOnTimer > 0)
        {
            turningOnTimer -= Time.deltaTime;
            tmpColor = Color32.Lerp(blackColor, startInnerColor, turningOnProgress);
            material.SetColor("_InnerTint", tmpColor);
            tmpColor = Color32.Lerp(blackColor, startOuterColor, turningOnProgress);
            material.SetColor("_OuterTint", tmpColor);
            if (turningOnProgress < 1.0f)
                turningOnProgress += Time.deltaTime / stateChangeDuration;
        }
        else if(turningOffTimer > 0)
        {
            turningOffTimer -= Time.deltaTime;
            tmpColor = Color32.Lerp(startInnerColor, blackColor, turningOffProgress);
            material.SetColor("_InnerTint", tmpColor);
            tmpColor = Color32.Lerp(startOuterColor, blackColor, turningOffProgress);
            material.SetColor("_OuterTint", tmpColor);
            if (turningOffProgress < 1.0f)
                turningOffProgress += Time.deltaTime / stateChangeDuration;
            // The end of the fade-out is the only place the shield is turned off and the cooldown
            // started.
            if (turningOffTimer <= 0)
            {
                turningOffTimer = 0;
                shieldCollider.enabled = false;
                meshRenderer.enabled = false;
                isShieldOn = false;
                if (shouldUseCooldown)
                {
                    cooldownTimer = Cooldown;
                }
                else
                {
                    shouldUseCooldown = true;
                }
            }
        }
	}

    public void ActivateShield(float activationTime = 0, bool useCooldown = true)
    {
        // An enemy shield that is already on is not restarted; a player shield can be.
        if (IsShieldOn && enemyShield)
            return;
        // No-cooldown activation ignores CanActivate and runs for activationTime rather than
        // shieldActivationTime.
        if (!useCooldown)
        {
            if (audio != null)
                audio.Play();
            shieldCollider.enabled = true;
            meshRenderer.enabled = true;
            isShieldOn = true;
            shieldActivationTimer = activationTime;
            shouldUseCooldown = false;
        }
        else
        {
            if (CanActivate)
            {
                if (audio != null)
                    audio.Play();
                shieldCollider.enabled = true;
                meshRenderer.enabled = true;
                isShieldOn = true;
                shieldActivationTimer = shieldActivationTime;
            }
            else
                return;
        }
        // Both paths restart the fade-in from blackColor.
        material.SetColor("_InnerTint", blackColor);
        material.SetColor("_OuterTint", blackColor);
        turningOnTimer = stateChangeDuration;
        turningOnProgress = 0f;
    }
	public bool CanActivate
	{
		get
		{
			// Ready only once the active time, the fade-out and the cooldown have all run out.
			return shieldActivationTimer <= 0 && cooldownTimer <= 0 && turningOffTimer <= 0;
		}
	}
	
	public float ShowCooldown
	{
		get{
			float final_val = 0;
			// Time until CanActivate. While active, it is the rest of the active time plus the
			// full fade-out and cooldown, e.g. 0.3 s left with defaults gives 0.3 + 0.8 + 1 = 2.1.
			if(shieldActivationTimer > 0)
			{
				final_val = shieldActivationTimer + stateChangeDuration + Cooldown;
			}
            else if (turningOffTimer > 0)
            {
                final_val = turningOffTimer + Cooldown;
            }
            else
            {
                final_val = cooldownTimer;
            }
			return final_val;
		}
	}
}
