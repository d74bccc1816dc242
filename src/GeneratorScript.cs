using UnityEngine;
using SecPlayerPrefs;
using System.Collections.Generic;

/// <summary>
/// On the robot. Spawns the level's enemies from the pool one after another ahead of the robot,
/// removes the ones left behind (a living one counts as missed), starts burst mode with the tesla
/// gun, and wins the level once every enemy was spawned and none of them is alive.
/// </summary>
public class GeneratorScript : MonoBehaviour {
	public List<Transform> levelEnemies; // the level: enemy prefabs registered in PoolBoss, in order
	public float spawnDistance = 12f; // enemies appear this far ahead of the robot
	public float spawnSpacing = 4f; // how far the robot goes between two spawns
	public float removeDistance = 6f; // enemies this far behind the robot are removed
	public float burstStartX = 40f; // burst mode from this x of the robot on
	public float levelCompleteDelay = 2f; // time for the win animation before the results menu

	public List<GameObject> objects = new List<GameObject> (); // the spawned enemies
	public bool inBurstMode;

	private PlayerScript player;
	private int nextEnemyIdx;
	private float nextSpawnX;
	private int removedKilledCount;
	private bool levelEnded;
	private bool teslaLessonStarted;

	void Start () {
		player = GetComponent<PlayerScript> ();
		// The first enemy comes at once.
		nextSpawnX = transform.position.x;
	}

	void Update () {
		if (nextEnemyIdx < levelEnemies.Count && transform.position.x >= nextSpawnX) {
			SpawnEnemy (levelEnemies [nextEnemyIdx]);
			nextEnemyIdx++;
			nextSpawnX = transform.position.x + spawnSpacing;
		}

		// Enemies left behind are removed; one still alive was missed.
		for (int i = objects.Count - 1; i >= 0; i--) {
			if (objects [i].transform.position.x < transform.position.x - removeDistance) {
				EnemyScript enemy = objects [i].GetComponent<EnemyScript> ();
				if (enemy.Dead)
					removedKilledCount++;
				else
					player.EnemyMissed ();
				enemy.RemoveFromScene ();
				objects.RemoveAt (i);
			}
		}

		if (!inBurstMode && transform.position.x >= burstStartX) {
			inBurstMode = true;
			player.SetTeslaGunEnabled (true);
		}
		// The tesla lesson waits until no other lesson runs; a lesson left from an earlier level
		// starts again.
		if (inBurstMode && !teslaLessonStarted && !SecurePlayerPrefs.HasKey ("tesla_is_learned")) {
			string lesson = SecurePlayerPrefs.GetString ("learning_gesture");
			if (lesson.Equals (string.Empty) || lesson.Equals ("Tesla")) {
				teslaLessonStarted = true;
				SecurePlayerPrefs.SetString ("learning_gesture", "Tesla");
				SpecialEffectsHelper.Instance.EnableTeslaTutorial ();
			}
		}

		// No level-end trigger calls StartWinAnimation, so the generator does, and shows the
		// results after the win animation's time (the animation's own event needs its clip).
		if (!levelEnded && nextEnemyIdx == levelEnemies.Count && !player.Dead && NoEnemyAlive ()) {
			levelEnded = true;
			player.StartWinAnimation ();
			Invoke ("ShowLevelComplete", levelCompleteDelay);
		}
	}

	private void SpawnEnemy (Transform prefab) {
		EnemyScript prefabEnemy = prefab.GetComponent<EnemyScript> ();
		Vector3 pos = new Vector3 (transform.position.x + spawnDistance, Random.Range (prefabEnemy.objectsMinY, prefabEnemy.objectsMaxY), prefab.position.z);
		Transform enemyTransform = PoolBoss.SpawnInPool (prefab, pos, prefab.rotation);
		enemyTransform.GetComponent<EnemyScript> ().ResetEnemy ();
		objects.Add (enemyTransform.gameObject);
	}

	private bool NoEnemyAlive () {
		foreach (GameObject obj in objects) {
			if (!obj.GetComponent<EnemyScript> ().Dead)
				return false;
		}
		return true;
	}

	private void ShowLevelComplete () {
		player.LevelComplete ();
	}

	/// <summary>
	/// x: enemies of the level dead so far (killed or crushed), y: enemies in the level.
	/// </summary>
	public Vector2 GetLevelCompletePercent () {
		int killed = removedKilledCount;
		foreach (GameObject obj in objects) {
			if (obj.GetComponent<EnemyScript> ().Dead)
				killed++;
		}
		return new Vector2 (killed, levelEnemies.Count);
	}
}
