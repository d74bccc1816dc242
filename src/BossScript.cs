using UnityEngine;
using SecPlayerPrefs;

/// <summary>
/// A boss: an enemy (EnemyScript) whose HealthScript has isBoss. Each hit is capped by the
/// weapon's maximum; only the uber laser beats it at once.
/// </summary>
public class BossScript : MonoBehaviour {
	public float MaxRocketDmg = 1f;
	public float MaxSimpleWeaponDmg = 0.5f;

	private EnemyScript enemyScript;

	void Awake () {
		enemyScript = GetComponent<EnemyScript> ();
	}

	/// <summary>
	/// Dies as an enemy killed by a shot, so the robot is paid, and counts the defeat once.
	/// </summary>
	public void BossBeated () {
		// The uber laser's delayed defeat and a killing hit may both arrive.
		if (enemyScript.Dead)
			return;
		enemyScript.KilledByShot = true;
		enemyScript.Die ();

		int bossDefeatedCount = 0;
		if (SecurePlayerPrefs.HasKey ("bossDefeatedCount"))
			bossDefeatedCount = SecurePlayerPrefs.GetInt ("bossDefeatedCount");
		bossDefeatedCount++;
		SecurePlayerPrefs.SetInt ("bossDefeatedCount", bossDefeatedCount);
	}

	/// <summary>
	/// The uber laser beats the boss when its beam has burnt for delay seconds.
	/// </summary>
	public void BossDefeat (float delay) {
		enemyScript.KilledByWeapon = "uberLaser";
		Invoke ("BossBeated", delay);
	}

	/// <summary>
	/// A hit stops the attack under way.
	/// </summary>
	public void AttackShotedDown () {
		foreach (WeaponScript weapon in enemyScript.weapons) {
			if (weapon != null)
				weapon.ResetWeapon ();
		}
		enemyScript.ResetShootngState ();
	}
}
