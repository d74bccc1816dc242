/*
 * An ultrasound weapon that cycles through an attack and then a cooldown: Attack, when allowed,
 * schedules KillEnemies after KillTime, plays the sound, shakes the camera and starts the attack
 * timer. Update counts the attack down and then runs the cooldown.
 */
using UnityEngine;

public class UltraSoundBeamScript : MonoBehaviour {
    public int Damage = 99999;
    public float Cooldown = 1f;
    public float AttackTime = 2f;
    public float KillTime = 1.5f;

    private float cooldownTimer = 0f;
    private float attackTimer = 0f;

    public float GetFullCooldown {
        get {
            return Cooldown + AttackTime;
        }
    }

    public bool Attacking {
        get {
            return attackTimer > 0f;
        }
    }

    public bool CanAttack {
        get {
            return cooldownTimer <= 0f && attackTimer <= 0f;
        }
    }

    public void Attack() {
        if (CanAttack) {
            Invoke("KillEnemies", KillTime);
            audio.Play();
            CameraShake.Instance.DoShake(0.05f, 0.00035f);
            attackTimer = AttackTime;
        }
    }

    /// <summary>
    /// The total wait before the next attack: with the defaults, 0.5 s into an attack shows 1.5 + 1
    /// = 2.5, while GetFullCooldown gives the full 3.
    /// </summary>
    public float ShowCooldown {
        get {
            float value = 0f;
            if (attackTimer > 0f) {
                value = attackTimer + Cooldown;
            } else {
                value = cooldownTimer;
            }
            return value;
        }
    }

    private AudioSource audio; 
    void Start() {
        audio = gameObject.GetComponent<AudioSource>();
    }

	void Update () {
        if (attackTimer > 0f) {
            attackTimer -= Time.deltaTime;
            if (attackTimer <= 0f) {
                attackTimer = 0f;
                // The cooldown starts in the same frame the attack ends, and the block below
                // already subtracts that frame's deltaTime.
                cooldownTimer = Cooldown;
                audio.Stop();
            }
        }

        if (cooldownTimer > 0f) {
            cooldownTimer -= Time.deltaTime;
            if (cooldownTimer < 0f) {
                cooldownTimer = 0f;
            }
        }
	}

    /// <summary>
    /// Passes Damage to the PlayerScript found on this object or a parent.
    /// </summary>
    private void KillEnemies() {
        GetComponentInParent<PlayerScript>().KillAllEnemies(Damage);
    }
}
