using UnityEngine;

/// <summary>
/// Base gun: one pooled shot every shootingRate seconds. Enemy guns use it as it is (or as a
/// MachineGunScript, which fires bursts instead).
/// </summary>
public class WeaponScript : MonoBehaviour {
	public float damag = 1;
	public int missChance = 50;
	public float shootingRate = 1;
	public Transform shotPrefab;
	// An enemy gun turns to a random angle between these before it fires (180 points left).
	public float angleMin = 170;
	public float angleMax = 190;

	protected float cooldownTimer = 0;

	void Update () {
		// Clamped at zero so CanAttack sees exactly 0 once the wait ends.
		if (cooldownTimer > 0) {
			cooldownTimer -= Time.deltaTime;
			if (cooldownTimer < 0)
				cooldownTimer = 0;
		}
	}

	public virtual bool CanAttack {
		get {
			return cooldownTimer <= 0;
		}
	}

	public virtual void Attack (bool isEnemy) {
		if (CanAttack) {
			cooldownTimer = shootingRate;
			if (isEnemy) {
				float angle = Random.Range (angleMin, angleMax);
				gameObject.transform.eulerAngles = new Vector3 (0, 0, angle);
			}
			// Shots come from the pool, so damage, owner and speed are reset on every spawn.
			Transform shotTransform = PoolBoss.SpawnInPool (shotPrefab, transform.position, gameObject.transform.rotation);

			ShotScript shot = shotTransform.gameObject.GetComponent<ShotScript> ();
			if (shot != null) {
				shot.damage = damag;
				shot.missChance = missChance;
				shot.isEnemyShot = isEnemy;
				shot.InitShot ();
			}
			MoveScript move = shotTransform.gameObject.GetComponent<MoveScript> ();
			if (move != null) {
				move.direction = this.transform.right;
				move.ResetSpeed ();
			}
		}
	}

	public virtual void ResetWeapon () {
		cooldownTimer = 0;
	}
}
