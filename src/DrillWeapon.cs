using UnityEngine;

/// <summary>
/// The robot's drill. PlayerScript starts the drilling and deals the damage at the drill
/// animation's event (makeDrillDamag), which calls Attack for the ground effect and the wait.
/// </summary>
public class DrillWeapon : WeaponScript {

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

	public void Attack (GameObject target) {
		SpecialEffectsHelper.Instance.DrillGroundHitEffect (target.transform.position);
		cooldownTimer = shootingRate;
	}
}
