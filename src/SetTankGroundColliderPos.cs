/*
 * Places this object at a random local height between minYpos and maxYpos, with local x and z kept
 * at zero, each time SetRandomTankHeight is called after Awake.
 */
using UnityEngine;

public class SetTankGroundColliderPos : MonoBehaviour {
    public float minYpos;
    public float maxYpos = -1.5f;

    private Transform colliderTransform;
    private Vector3 vectorPos;

    void Awake() {
        colliderTransform = transform;
        vectorPos = new Vector3(0f, 0f, 0f);
    }

    public void SetRandomTankHeight() {
        vectorPos.y = Random.Range(minYpos, maxYpos);
        colliderTransform.localPosition = vectorPos;
    }
}
