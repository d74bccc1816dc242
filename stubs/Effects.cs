// Stands in for two effect assets: PigeonCoopToolkit's SmoothTrail (a type only) and the
// Forcefield_Mobile shield effect. A plain stand-in written for this project: nothing is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails {
	public class SmoothTrail : MonoBehaviour {
	}
}

public class Forcefield_Mobile : MonoBehaviour {
	public void OnHit (Vector3 position, float force) {
		EngineHost.Record ("forcefield hit " + position.x.ToString ("0.##") + " " + position.y.ToString ("0.##"));
	}
}
