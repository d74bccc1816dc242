/*
 * Steers a pooled rocket along two waypoints toward a target using physics forces, then applies
 * direct and splash damage on contact. SetRocketWaypoints must run after Target is assigned: it
 * spawns a smoke trail, builds the route and sets canMove, which gates FixedUpdate. FixedUpdate
 * turns the rocket toward the current waypoint and pushes its Rigidbody2D there, and the final
 * waypoint follows the target. On a trigger hit, or when the target disappears, the trail is
 * detached and handed back to the pool after a delay, and the rocket is despawned.
 */
using System.Collections.Generic;
using System;
using System.Timers;
using UnityEngine;

public class MoveRocketScript : MonoBehaviour {
	
	Vector2 movement;
	public float MaxSpeed;
	public GameObject Target;
	int currrentWayPointIdx;//path index
	/// <summary>
	/// Holds the route. trajectoryPoints refers to this same list, so clearing it also clears the
	/// route being followed.
	/// </summary>
	List<Vector3> Points;//routes
	List<Vector3> trajectoryPoints;
	public Transform smokeTrailPrefub;
	private ParticleSystem smokeTrail;
	private Rigidbody2D rocketRigid;
	private Transform rocketTransform;
	/// <summary>
	/// Horizontal offset subtracted from the target's x for the final waypoint. It is the target's
	/// renderer width when the target has a MoveScript, otherwise zero.
	/// </summary>
	private float deflection;
	public float splashRadius=3.2f;
	/// <summary>
	/// Fraction of the ShotScript damage dealt to each splashed enemy, e.g. 0.25 of 40 is 10.
	/// </summary>
	public float splashDmgPercent=0.25f;
	private float dist;//distance from the current owaypoint
	private Vector3 CurrentWaypoint;
	private Vector3 tempEulerAngle;
	private float rotationSpeed=2.0f;
	private Vector2 direction;
	private Vector2 desiredVelocity;
	private Vector2 steeringForce;
	private Quaternion rot;
	private SmokeTrailScript smokeScript;
	private bool canMove=false;
	
	
	void Start ()
	{
		Points = new List<Vector3>();
		
		rocketRigid = GetComponent<Rigidbody2D>();
		rocketTransform = transform;
	}
	
	public void SetRocketWaypoints()
	{
		tempEulerAngle = Vector3.zero;
		
		// Covers a call that arrives before Start has run, when the list and component caches are
		// still unset; otherwise the previous route is cleared for reuse.
		if (Points != null) {
			Points.Clear();
		} else {
			Points = new List<Vector3>();
			
			rocketRigid = GetComponent<Rigidbody2D>();
			rocketTransform = transform;
		}
		
		
		// The trail is parented to the rocket so it follows it until the rocket's end detaches it.
		smokeTrail = (PoolBoss.SpawnInPool(smokeTrailPrefub, rocketTransform.position, rocketTransform.rotation)).GetComponent<ParticleSystem>();
		smokeTrail.transform.parent = rocketTransform;
		smokeScript = smokeTrail.GetComponent<SmokeTrailScript>();
		
		// The first waypoint sits 1 unit right of and 1.5 units above the launch position.
		Vector3 last = new Vector3 (rocketTransform.position.x  + 1,rocketTransform.position.y + 1.5f , rocketTransform.position.z);
		Points.Add(last);
		// The second waypoint is 3–6 units further right. Its y is an absolute world height in
		// -5..3, raised to -1.5 if lower, e.g. a roll of -4 becomes -1.5.
		last = new Vector3 (last.x + UnityEngine.Random.Range(3f,6f),UnityEngine.Random.Range(-5.0f,3.0f) ,rocketTransform.position.z);
		if(last.y<-1.5)
			last.y = -1.5f;
		Points.Add(last);	
		
		trajectoryPoints = Points;
		currrentWayPointIdx = 0;
		CurrentWaypoint = trajectoryPoints[0];
		// Target must already be set here, since it is read without a null check.
		if (Target.GetComponent<MoveScript>() != null) {
			deflection = Target.GetComponent<Renderer>().bounds.size.x;
		} else {
			deflection = 0;
		}
		canMove = true;
	}
	
	void FixedUpdate () {
		if (!canMove)
			return;
		// Losing the target mid-flight ends the rocket the same way as an impact, but deals no
		// damage.
		if(Target == null)
		{
			if(smokeTrail != null)
			{
				smokeTrail.Stop();
				// Unparenting keeps the trail in the scene after the rocket is despawned, so its
				// remaining particles can fade.
				smokeTrail.gameObject.transform.parent=null;
			}
			if(smokeScript != null)
			{
				smokeScript.ReturnToPoolAfterTime(2f);
			}
			PoolBoss.Despawn(rocketTransform);
			canMove=false;
			SpecialEffectsHelper.Instance.RocketHitExplosion (gameObject.transform.position);
			
			return;
		}
		
		// On the last index, the stored point is replaced every step by the target's current
		// position, so the rocket homes on a moving target.
		if (currrentWayPointIdx == trajectoryPoints.Count - 1) {
			CurrentWaypoint.x = Target.transform.position.x - deflection; //transform CurrentWaypoint  to the Target's position
			CurrentWaypoint.y = Target.transform.position.y;
		}
		
		rot = rocketTransform.rotation;
		direction = (CurrentWaypoint - rocketTransform.position).normalized;//pakeitimas i kazkoki panasu i 1
		float angle = Mathf.Atan2 (CurrentWaypoint.y - rocketTransform.position.y, CurrentWaypoint.x - rocketTransform.position.x) * 180 / Mathf.PI;
		tempEulerAngle.z = angle;
		rocketTransform.eulerAngles = tempEulerAngle;
		// The euler assignment snaps to the exact heading. Lerping from the saved rotation by
		// rotationSpeed*deltaTime then keeps only part of that turn, e.g. 2*0.02 = 4% per fixed
		// step.
		rocketTransform.rotation= Quaternion.Lerp(rot,rocketTransform.rotation,rotationSpeed* Time.deltaTime);
		desiredVelocity= direction * MaxSpeed;
		// Desired velocity minus current velocity, so the push shrinks as the rocket nears
		// MaxSpeed toward the waypoint.
		steeringForce = (desiredVelocity - rocketRigid.velocity);
		dist = (rocketTransform.position - CurrentWaypoint).sqrMagnitude;//kvadratas del to kad geriau veiktu.
		
		// A squared distance of 0.5 means within about 0.71 units. The index never passes the last
		// point.
		if (dist <= 0.5f && currrentWayPointIdx < trajectoryPoints.Count-1) {
			currrentWayPointIdx++;
			CurrentWaypoint = trajectoryPoints[currrentWayPointIdx];

		}
		
		rocketRigid.AddForce(steeringForce);
		
	}

	void OnTriggerEnter2D(Collider2D otherCollider) {
		// Colliders with these tags are passed through without exploding.
		if (otherCollider.gameObject.CompareTag("Player") || otherCollider.gameObject.CompareTag("Bullets") || otherCollider.gameObject.CompareTag("GroundCeiling")) {
			return;
		}		
		// A NullReferenceException from the explosion effect is swallowed, so the damage below
		// still runs.
		try{SpecialEffectsHelper.Instance.RocketHitExplosion (gameObject.transform.position);}		catch (NullReferenceException e){}
		int enemiesHit = 0;

		if (otherCollider.gameObject.CompareTag("Enemy")) {
			HealthScript enemyHealth = otherCollider.gameObject.GetComponent<HealthScript>(); // the one i want to add damage to
			if (enemyHealth != null) {
				// The side is chosen by position: "rocket" when the rocket is right of the hit
				// object, "rocket_left" otherwise.
				if (rocketTransform.position.x > otherCollider.gameObject.transform.position.x)
					enemyHealth.Damage (gameObject.GetComponent<ShotScript>().damage, 0, "rocket");
				else
					enemyHealth.Damage (gameObject.GetComponent<ShotScript>().damage, 0, "rocket_left");
				enemiesHit += 1;
			}
		} else if (Target != null) {
				HealthScript health = Target.GetComponentInParent<HealthScript>();
				if (health != null) {
					if (rocketTransform.position.x > Target.transform.position.x)
						health.Damage (gameObject.GetComponent<ShotScript>().damage, 0, "rocket");
					else
						health.Damage (gameObject.GetComponent<ShotScript>().damage, 0, "rocket_left");
					enemiesHit += 1;
				}
			}

		if(smokeTrail != null)
		{
			smokeTrail.Stop();
			smokeTrail.gameObject.transform.parent=null;
		}
		if(smokeScript != null)
		{
			smokeScript.ReturnToPoolAfterTime(2f);
		}
		// Stops FixedUpdate from steering from here on.
		canMove=false;
		//splash rocket dmg
		GameObject[] aoeTargets = GameObject.FindGameObjectsWithTag ("Enemy");
		// Every Enemy-tagged object is checked, including one just hit. An enemy is splashed when
		// its squared distance is at most splashRadius, e.g. 3.2 reaches about 1.79 units. Bosses
		// are skipped.
		foreach (GameObject aoeTarget in aoeTargets) {
			if((rocketTransform.position - aoeTarget.transform.position).sqrMagnitude<=splashRadius)
			{
				HealthScript splashableHealth = aoeTarget.GetComponent<HealthScript>();
				if (splashableHealth != null && !aoeTarget.GetComponent<HealthScript>().isBoss) {
					if(rocketTransform.position.x > aoeTarget.transform.position.x)
					splashableHealth.Damage (gameObject.GetComponent<ShotScript>().damage*splashDmgPercent,0,"rocket");
					else
					splashableHealth.Damage (gameObject.GetComponent<ShotScript>().damage*splashDmgPercent,0,"rocket_left");
					// enemiesHit counts each Damage call in this method, so an enemy hit directly
					// and also splashed counts twice.
					enemiesHit+=1;
				}
			}
		}

		// Achievements unlock only on Android or iOS with a connected game service. Three or more
		// hits unlock both.
		if (enemiesHit > 1)
		{

		    if ((Application.platform == RuntimePlatform.Android
		        || Application.platform == RuntimePlatform.IPhonePlayer) && UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		        UM_GameServiceManager.instance.UnlockAchievement("hit_rocket_2_enemies");
		}

		if (enemiesHit > 2)
		{

		    if ((Application.platform == RuntimePlatform.Android
		        || Application.platform == RuntimePlatform.IPhonePlayer) && UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		        UM_GameServiceManager.instance.UnlockAchievement("hit_rocket_3_enemies");
		}
		PoolBoss.Despawn(rocketTransform);

	}
}
