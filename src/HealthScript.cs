/*
 * Holds an object's health as a fraction of hp, its maximum hit points, and reports it to a child
 * health bar. Damage applies at once or after a delay and holds at most one delayed hit; a new
 * call first applies any pending one. Reaching 0 kills an ordinary enemy through EnemyScript.Die
 * or, for a boss, calls BossScript.BossBeated.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour 
{
	public float hp = 1f;
	public bool isEnemy = true;

	public bool isBoss;

	private float damageTimer;
	private float delayedDamage;

	private HealthBarScript hpBarScript;
	private DynamicGestureEnemyScript symbolScript;

	private BossScript bossScript;
	private EnemyScript enemyScript;

	private float currentHpPercent = 1f;
	public float CurrentHpPercent
	{
		get
		{
			return currentHpPercent;
		}
	}
	
	private void Awake()
	{
		hpBarScript = GetComponentInChildren<HealthBarScript>();
		symbolScript = GetComponentInChildren<DynamicGestureEnemyScript>();
		
		if (isBoss)
		{
			bossScript = GetComponent<BossScript>();
		}
		else
		{
			enemyScript = GetComponent<EnemyScript>();
		}
	}
	
	public void ResetHPObject()
	{
		damageTimer = 0f;
		delayedDamage = 0f;
		currentHpPercent = 1f;
		
		if (hpBarScript != null) hpBarScript.SetHPLevel(currentHpPercent);
	}
	
	private void Update()
	{
		if (damageTimer > 0f)
		{
			damageTimer -= Time.deltaTime;
			
			if (damageTimer <= 0f)
			{
				DecreaseHp(delayedDamage);
			}
		}
	}
	
	public void Damage(float damageCount, float timer = 0, string weapon = "_")
	{
		if(damageTimer > 0f)
		{
			DecreaseHp(delayedDamage);
			damageTimer = 0f;
		}

		// Lethal check made before any damage: with hp 10 at 0.3, a hit of 4 gives 0.3 - 0.4,
		// below 0. Such an enemy is marked almost dead, and a negative timer stops here without
		// dealing damage.
		if (currentHpPercent - damageCount / hp <= 0 && symbolScript != null && !isBoss)
		{
			enemyScript.KilledByWeapon = weapon;
			enemyScript.KilledByShot = true;
			enemyScript.IsAlmostDead = true;

			if (timer < 0f) return;
		}

		if (timer > 0)
		{
			if(isBoss)
			{
				// A boss caps each hit: rockets at MaxRocketDmg, other weapons at
				// MaxSimpleWeaponDmg.
				if (weapon.Equals("rocket"))
				{
					if (damageCount > bossScript.MaxRocketDmg)
					{
						damageCount = bossScript.MaxRocketDmg;
					}
				}
				else
				{
					if (damageCount > bossScript.MaxSimpleWeaponDmg)
					{
						damageCount = bossScript.MaxSimpleWeaponDmg;
					}
				}
			}

			damageTimer = timer;
			delayedDamage = damageCount;
		}
		else
		{
			if(isBoss)
			{
				if (weapon.Equals("rocket"))
				{
					if (damageCount > bossScript.MaxRocketDmg)
					{
						damageCount = bossScript.MaxRocketDmg;
					}
				}
				else
				{
					if (damageCount > bossScript.MaxSimpleWeaponDmg)
					{
						damageCount = bossScript.MaxSimpleWeaponDmg;
					}
				}
			}

			DecreaseHp(damageCount);
		}

		if(isBoss)
		{
			bossScript.AttackShotedDown ();
		}
	}
	
	private void DecreaseHp(float damageCount)
	{
		// Once at 0, further damage is ignored, so Die or BossBeated runs only once until
		// ResetHPObject.
		if (currentHpPercent <= 0f)
		{
			return;
		}
		
		currentHpPercent -= damageCount / hp;

		if (currentHpPercent < 0)
		{
			currentHpPercent = 0;
		}

		if (hpBarScript != null) hpBarScript.SetHPLevel(currentHpPercent);
		
		if (currentHpPercent <= 0f)
		{
			if (!isBoss)
			{
				if (enemyScript != null)
				{
					enemyScript.KilledByShot = true;
					enemyScript.Die();
				}
			}
			else
			{
				bossScript.BossBeated();
			}
		}
	}

	void OnTriggerEnter2D (Collider2D otherCollider) 
	{
		ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript>();
		if (shot != null)
		{
			// Only shots from the opposite side are despawned; player rockets are left in place.
			if (shot.isEnemyShot != isEnemy)
			{
				if (!shot.isPlayerRocket)
				{
					PoolBoss.Despawn(shot.transform);
				}
			}
		}
	}
}
