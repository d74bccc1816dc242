using UnityEngine;

/// <summary>
/// Fires one homing rocket from the pool at the target, then waits shootingRate seconds.
/// </summary>
public class WeaponRocketLauncherScript : MonoBehaviour {
	public float damage = 1;
	public float shootingRate = 1;
	public Transform rocketPrefab;

	private float cooldownTimer = 0;

	public float GetFullCooldown {
		get {
			return shootingRate;
		}
	}

	public float ShowCooldown {
		get {
			return cooldownTimer;
		}
	}

	public bool CanAttack {
		get {
			return cooldownTimer <= 0;
		}
	}

	void Update () {
		if (cooldownTimer > 0) {
			cooldownTimer -= Time.deltaTime;
			if (cooldownTimer < 0)
				cooldownTimer = 0;
		}
	}

	public void Attack (bool isEnemy, GameObject target) {
		if (CanAttack) {
			cooldownTimer = shootingRate;
			Transform rocketTransform = PoolBoss.SpawnInPool (rocketPrefab, transform.position, transform.rotation);

			ShotScript shot = rocketTransform.gameObject.GetComponent<ShotScript> ();
			shot.damage = damage;
			shot.isPlayerRocket = !isEnemy;
			shot.isEnemyShot = isEnemy;
			shot.InitShot ();

			// The target must be set before the waypoints, which aim at it.
			MoveRocketScript move = rocketTransform.gameObject.GetComponent<MoveRocketScript> ();
			move.Target = target;
			move.SetRocketWaypoints ();
		}
	}
}
