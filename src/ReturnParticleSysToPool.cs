/*
 * A pooled effect that, once InitEffect is called, despawns itself through PoolBoss after time
 * seconds.
 */
using UnityEngine;

public class ReturnParticleSysToPool : MonoBehaviour {
	public float time;
	
	public void InitEffect(){
		Invoke ("ReturnSelfToPool", time);
	}
	
	void ReturnSelfToPool(){
		PoolBoss.Despawn(transform);
	}
}
