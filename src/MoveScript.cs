/*
 * Drives a Rigidbody2D at a fixed velocity, the per-axis product of speed and direction, rewritten
 * every physics step so outside forces don't persist.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour {
	public Vector2 speed = new Vector2(10,10);
	public Vector2 direction = new Vector2(-1,0);
	private Vector2 currentSpeed;
	private Vector2 movement;
	
	Rigidbody2D shotRigidbody2D;
	
	void Start() {
		shotRigidbody2D = GetComponent<Rigidbody2D>();
		// Start resets currentSpeed from speed, so ChangeSpeed calls made before Start are lost.
		currentSpeed= speed;
		movement= Vector2.zero;
		movement.x = currentSpeed.x * direction.x;
		movement.y= currentSpeed.y * direction.y;
	}
	
	void FixedUpdate () {
		shotRigidbody2D.velocity = movement;
	}
	public void ResetSpeed() {
		currentSpeed= speed;
		movement.x = currentSpeed.x * direction.x;
		movement.y= currentSpeed.y * direction.y;
	}
	public void ChangeSpeed(float addSpeed) {
		// x always grows, y only when already positive. E.g. speed (10,10) with direction (-1,0):
		// ChangeSpeed(2) gives movement (-12,0).
		currentSpeed.x += addSpeed;
		if(currentSpeed.y > 0)
			currentSpeed.y += addSpeed;
		movement.x = currentSpeed.x * direction.x;
		movement.y= currentSpeed.y * direction.y;
	}
	public void Stop() {
		currentSpeed.x = 0;
		currentSpeed.y= 0;
		movement.x = currentSpeed.x * direction.x;
		movement.y= currentSpeed.y * direction.y;
	}
}
