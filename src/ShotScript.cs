/*
 * Sets up a pooled projectile each time InitShot runs: enemy shots may become harmless misses,
 * player rockets take a stored colour sprite, and a despawn timer starts.
 */
using UnityEngine;
using SecPlayerPrefs;
using System.Collections.Generic;

public class ShotScript : MonoBehaviour {
	public List<Sprite> shotSprites;
	
	public float damage = 1;
	public string modifier;
	public bool isEnemyShot = false;
	public bool isPlayerRocket = false;
	public int missChance = 50;
	public float lifeTime = 10;
	
	public void InitShot(){
		// Random.Range(0, 100) yields 0 to 99, so a missChance of 50 makes half of enemy shots
		// miss; half of those misses also drop to sorting order 0.
		if (isEnemyShot && Random.Range (0, 100) < missChance) {
			damage = 0;
			if(Random.Range(0, 2) == 1){
				gameObject.GetComponent<Renderer>().sortingOrder = 0;
			}
		}

        if (isPlayerRocket && SecurePlayerPrefs.HasKey ("CurrentRocketPowerColor")) {
            int idx = SecurePlayerPrefs.GetInt ("CurrentRocketPowerColor");
            if (idx > 9) {
                idx = 9;
            }
            GetComponent<SpriteRenderer> ().sprite = shotSprites [idx];
		}
		// Clearing first keeps a repeated InitShot from leaving an earlier despawn pending.
		CancelInvoke ("autoDespawn");
		Invoke ("autoDespawn", lifeTime);
	}
	
	void autoDespawn(){
		PoolBoss.Despawn(transform);
	}
}
