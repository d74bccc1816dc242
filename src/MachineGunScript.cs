/*
 * Burst-firing weapon: Attack starts a burst lasting shootingTime, and Update fires a pooled shot
 * every shootingRate seconds while it lasts. When the burst ends, the gun stops its sound and
 * waits cooldownBetweenAttacks before CanAttack is true again. ShowCooldown reports the time left
 * until then.
 */
using UnityEngine;

public class MachineGunScript : WeaponScript
{

    public float yMax;
    public float yMin;

    public float cooldownBetweenAttacks = 1;

    public float shootingTime = 1;

    private float shootingTimer;

    /// <summary>
    /// Full cycle length, e.g. 1 second of firing plus 1 second of cooldown gives 2.
    /// </summary>
    public float GetFullCooldown
    {
        get
        {
            return cooldownBetweenAttacks + shootingTime;
        }
    }

    public bool attacking = false;

    private AudioSource audio;

    void Awake()
    {
        audio = gameObject.GetComponent<AudioSource>();

    }

    private float mShootCooldown;
    private float attackCooldown = 0;
    // Update is called once per frame
    void Update()
    {
        if (attackCooldown > 0)
        {
            attackCooldown -= Time.deltaTime;
            if (attackCooldown < 0)
            {
                attackCooldown = 0;
            }
        }

        // This shot timer is not clamped; Shoot fires whenever it is at or below 0.
        if (mShootCooldown > 0)
            mShootCooldown -= Time.deltaTime;

        if (shootingTimer > 0)
        {
            shootingTimer -= Time.deltaTime;
            // End of burst: firing stops and the cooldown between attacks starts. Only a player
            // gun shows the overheat effect, and a NullReferenceException from it is caught so the
            // reset above still stands.
            if (shootingTimer <= 0)
            {
                shootingTimer = 0;
                attacking = false;
                attackCooldown = cooldownBetweenAttacks;
                audio.Stop();
				try
				{
				if (!isEnemy)
					SpecialEffectsHelper.Instance.OverheatEffect(transform.position, this.transform, 0.1f);
				}
				catch(System.NullReferenceException e)
				{
				}
            }

        }
        if (attacking)
        {
            Shoot();
        }
    }

    /// <summary>
    /// While firing, this is the remaining burst plus the whole cooldown; e.g. 0.4 s of burst left
    /// and a 1 s cooldown gives 1.4. After the burst it is the remaining cooldown.
    /// </summary>
    public float ShowCooldown
    {
        get
        {
            float cdTime = 0;
            if (shootingTimer > 0)
            {
                cdTime = shootingTimer + cooldownBetweenAttacks;
            }
            else
            {
                cdTime = attackCooldown;
            }
            return cdTime;
        }
    }

    public override void ResetWeapon()
    {
        audio.Stop();
        // Pitch follows the current time scale, e.g. 0.5 in slow motion.
        audio.pitch = Time.timeScale;
        attackCooldown = 0;
        attacking = false;
        shootingTimer = 0;
    }

    /// <summary>
    /// The parameter only decides the random aim for enemies; the isEnemy field, not this
    /// parameter, marks the shots and controls the overheat effect.
    /// </summary>
    public override void Attack(bool isEnemy)
    {
        if (!attacking && CanAttack)
        {

            attacking = true;
            shootingTimer = shootingTime;
            audio.Play();
            if (isEnemy)
            {
                float angle = Random.Range(angleMin, angleMax);

                gameObject.transform.eulerAngles = new Vector3(0, 0, angle);


            }
        }
    }

	public bool isEnemy;
    /// <summary>
    /// Spawns a shot from the pool with a random vertical offset between yMin and yMax. When the
    /// components exist, it gives the shot this weapon's damage, miss chance and side and sends it
    /// along the gun's right axis.
    /// </summary>
    private void Shoot(bool randomY = true)
    {
        if (mShootCooldown <= 0)
        {
            mShootCooldown = shootingRate;
            float yVal = Random.Range(yMin, yMax);
            Transform shotTransform = PoolBoss.SpawnInPool(shotPrefab, new Vector3(transform.position.x, transform.position.y + yVal, transform.position.z), gameObject.transform.rotation);

            ShotScript shot = shotTransform.gameObject.GetComponent<ShotScript>();

            if (shot != null)
            {
                shot.damage = damag;
                shot.missChance = missChance;
                shot.isEnemyShot = isEnemy;
				shot.InitShot();
            }
            MoveScript move = shotTransform.gameObject.GetComponent<MoveScript>();
            if (move != null)
            {
                move.direction = this.transform.right;
                move.ResetSpeed();
            }


        }
    }
    /// <summary>
    /// True only when no burst is running and the cooldown has fully elapsed.
    /// </summary>
    public override bool CanAttack
    {
        get
        {
            return !attacking && attackCooldown <= 0;
        }
    }
}
