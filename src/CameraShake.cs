using UnityEngine;

/// <summary>
/// On the camera. Shakes it around its rest position by up to the intensity, which falls by decay
/// every frame, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour {
	public static CameraShake Instance;

	// Used when DoShake is given 0.
	public float defaultIntensity = 0.1f;
	public float defaultDecay = 0.004f;

	private float shakeIntensity;
	private float shakeDecay;
	private Vector3 restPosition;
	private Vector3 tempVector;

	void Awake () {
		Instance = this;
	}

	void Update () {
		if (shakeIntensity > 0) {
			tempVector = restPosition;
			tempVector.x += Random.Range (-shakeIntensity, shakeIntensity);
			tempVector.y += Random.Range (-shakeIntensity, shakeIntensity);
			transform.localPosition = tempVector;
			shakeIntensity -= shakeDecay;
			if (shakeIntensity <= 0) {
				shakeIntensity = 0;
				transform.localPosition = restPosition;
			}
		}
	}

	public void DoShake (float intensity, float decay) {
		if (intensity == 0)
			intensity = defaultIntensity;
		if (decay == 0)
			decay = defaultDecay;
		// A shake during a shake keeps the first rest position.
		if (shakeIntensity <= 0)
			restPosition = transform.localPosition;
		shakeIntensity = intensity;
		shakeDecay = decay;
	}
}
