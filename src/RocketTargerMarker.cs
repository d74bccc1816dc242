/*
 * Declares an empty MonoBehaviour that adds no fields, methods or behaviour of its own.
 */
using UnityEngine;

public class RocketTargerMarker : MonoBehaviour {
}
