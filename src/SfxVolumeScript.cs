/*
 * At start, applies the stored VolumeSfx level to the global AudioListener, then silences it
 * entirely when MuteSfx is stored as 0.
 */
using UnityEngine;
using SecPlayerPrefs;


public class SfxVolumeScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
        if (SecurePlayerPrefs.HasKey("VolumeSfx"))
        {
			AudioListener.volume = SecurePlayerPrefs.GetFloat("VolumeSfx");
		}
		if (SecurePlayerPrefs.HasKey("MuteSfx") && SecurePlayerPrefs.GetInt("MuteSfx") == 0){
			AudioListener.volume = 0.0f;
		}
	}
}
