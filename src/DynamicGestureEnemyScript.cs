using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The gesture symbol under an enemy. On a dynamic enemy it switches the enemy's gesture through
/// gestures every changeTime seconds and shows that gesture's sprite; other enemies keep theirs.
/// </summary>
public class DynamicGestureEnemyScript : MonoBehaviour {
	public List<string> gestures; // Gamma, Triangle, Alpha
	public List<Sprite> gestureSprites; // one for each gesture, same order
	public float changeTime = 2f;

	private EnemyScript enemyScript;
	private SpriteRenderer symbolRenderer;
	private int gestureIdx;
	private float changeTimer;
	private bool changingEnabled = true;

	void Awake () {
		enemyScript = GetComponentInParent<EnemyScript> ();
		symbolRenderer = GetComponent<SpriteRenderer> ();
	}

	void Update () {
		if (enemyScript.DynamicEnemy && changingEnabled) {
			changeTimer -= Time.deltaTime;
			if (changeTimer <= 0) {
				SetGesture ((gestureIdx + 1) % gestures.Count);
			}
		}
	}

	private void SetGesture (int idx) {
		gestureIdx = idx;
		changeTimer = changeTime;
		enemyScript.gestureType = gestures [idx];
		symbolRenderer.sprite = gestureSprites [idx];
	}

	/// <summary>
	/// False freezes the symbol (the enemy is almost dead).
	/// </summary>
	public void SetGestureChangingEnebled (bool isEnabled) {
		changingEnabled = isEnabled;
	}

	public void ResetEnemySymbol () {
		changingEnabled = true;
		if (enemyScript.DynamicEnemy)
			SetGesture (0);
	}
}
