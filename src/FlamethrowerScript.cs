using UnityEngine;

/// <summary>
/// Flamethrower dinamic enemy script, demands weapon flare mount object under Dinamic enemy
/// </summary>
public class FlamethrowerScript : MonoBehaviour {
	/// <summary>
	/// Flamethrower works time
	/// </summary>
	public float flameTrowerTime = 1.0f;
	/// <summary>
	/// Flamethrower damage
	/// </summary>
	public float damage = 1.0f;
	/// <summary>
	/// Flamethrower cooldown time
	/// </summary>
	public float Cooldown = 1.0f;
	private float flameTrowerTimer = 0;
	private float cooldownTimer = 0;
	private ParticleSystem particleSystem;
	private AudioSource audio;

	public float GetFullCooldown{
		// Full cycle time: burn plus cooldown, e.g. 1 + 1 = 2 s with the defaults.
		get{return Cooldown + flameTrowerTime;}
	}
	
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
		audio = gameObject.GetComponent<AudioSource>();
	}
	
	void Update () {
		if (flameTrowerTimer > 0) {
			flameTrowerTimer -= Time.deltaTime;
			// When the burn ends, particles stop and the cooldown starts; cooldown does not run
			// during the burn.
			if (flameTrowerTimer <= 0) {
				flameTrowerTimer = 0;			
				particleSystem.Stop();
				cooldownTimer = Cooldown;
				try{
					SpecialEffectsHelper.Instance.OverheatEffect( transform.position, transform,0.1f );
				}catch (System.NullReferenceException){}
			}
		}
		
		if (cooldownTimer > 0) {
			cooldownTimer -= Time.deltaTime;
			if (cooldownTimer < 0) {
				cooldownTimer = 0;
			}
		}
	}
	/// <summary>
	/// Show remained cooldown
	/// </summary>
	public float ShowCooldown {
		get {
			float v = 0.0f;
			// During the burn the remaining time includes the full cooldown still to come.
			if (flameTrowerTimer > 0) {
				v = flameTrowerTimer + Cooldown;
			} else {
				v = cooldownTimer;
			}
			return v;
		}
	}
	
	public bool CanAttack {
		get {
			return (flameTrowerTimer <= 0 && cooldownTimer <= 0);
		}
	}
	
	public bool Attacking {
		get {
			return (flameTrowerTimer > 0);
		}
	}
	/// <summary>
	/// Attacks if can attack
	/// </summary>
	public void Attack() {
		// Calls while burning or cooling down are ignored, so a burn is never extended.
		if (CanAttack) {
			audio.Play();
			particleSystem.Play();
			flameTrowerTimer = flameTrowerTime;
		}
	}
}
