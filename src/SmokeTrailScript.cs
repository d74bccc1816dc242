/*
 * A pooled trail that despawns itself through PoolBoss after the delay passed to
 * ReturnToPoolAfterTime.
 */
using UnityEngine;

public class SmokeTrailScript : MonoBehaviour {
	
	public void ReturnToPoolAfterTime (float time){
		Invoke ("ReturnSelfToPool", time);
	}
	
	void ReturnSelfToPool(){
		PoolBoss.Despawn(transform);
	}
}
