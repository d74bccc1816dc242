using UnityEngine;

/// <summary>
/// A background layer at offset (the robot's x, set by PlayerScript) times speed, so with speed
/// under 1 it lags behind the robot.
/// </summary>
public class ParallaxScroll : MonoBehaviour {
	public float offset;
	public float speed = 0.5f;

	private Vector3 tempVector;

	void Update () {
		tempVector = transform.position;
		tempVector.x = offset * speed;
		transform.position = tempVector;
	}
}
