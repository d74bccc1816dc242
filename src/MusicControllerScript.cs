/*
 * Keeps one persistent music player across scenes, with separate menu and level AudioSources whose
 * mute and volume come from saved preferences. The first instance applies the settings, starts
 * menu music and survives scene loads. Later copies restart that instance's menu music and destroy
 * themselves. Other scripts reach it through the static instance.
 */
using UnityEngine;
using SecPlayerPrefs;

public class MusicControllerScript : MonoBehaviour {
	public static MusicControllerScript instance;
	public AudioSource menuMusic;
	public AudioSource levelMusic;
	bool settingsPending=true;
	
	void Awake() {
		
		// A duplicate (the menu scene loaded again) starts the kept player's menu music and destroys
		// itself.
		if (instance != null) {
			Debug.LogError ("Multiple instances of SpecialEffectsHelper!");
			instance.PlayMenuMusic();
			Destroy(gameObject);
			return;
		}
		
		// The sources ignore the global listener volume, so only the saved settings govern their
		// loudness.
		levelMusic.ignoreListenerVolume=true;
		menuMusic.ignoreListenerVolume=true;
		  if(SecurePlayerPrefs.HasKey("VolumeMute") && SecurePlayerPrefs.GetInt("VolumeMute") ==1)
		 	{
		 		levelMusic.mute=true;
			    menuMusic.mute=true;
		  	}
		   else{
		 	levelMusic.mute=false;
			 menuMusic.mute=false;
		 	}
		  if(SecurePlayerPrefs.HasKey("Volume"))
		  {
		   	// Here the saved value scales the inspector volume, and Update later overwrites it
		   	// with the saved value itself. E.g. 0.8 and a saved 0.5 give 0.4, then 0.5.
		   	levelMusic.volume*=SecurePlayerPrefs.GetFloat("Volume");
		 	menuMusic.volume*=SecurePlayerPrefs.GetFloat("Volume");

		  }
		
		PlayMenuMusic();
		
		// instance is set only after setup, so a later copy's null check sees a fully configured
		// player.
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void PlayMenuMusic() {
		if (!menuMusic.isPlaying)
			menuMusic.Play();
	}
	public void StopMenuMusic() {
		menuMusic.Stop ();
	}

	public void PlayLevelMusic() {
		if (!levelMusic.isPlaying)
			levelMusic.Play ();
	}
	
	public void StopLevelMusic() {
			levelMusic.Stop ();
	}

	/// <summary>
	/// Reapplies the saved settings once, on the first frame where both sources exist.
	/// settingsPending keeps it from running again.
	/// </summary>
	void Update() {
		if (settingsPending == true) {
			if( menuMusic != null && levelMusic != null)
			{
				if(SecurePlayerPrefs.HasKey("Volume"))
				{
				menuMusic.volume = SecurePlayerPrefs.GetFloat ("Volume");
				menuMusic.ignoreListenerVolume = true;
				levelMusic.volume = SecurePlayerPrefs.GetFloat ("Volume");
				levelMusic.ignoreListenerVolume = true;
				}
				if (SecurePlayerPrefs.HasKey("VolumeMute") && SecurePlayerPrefs.GetInt ("VolumeMute") == 1) {
					levelMusic.mute=true;
					menuMusic.mute=true;
				} else {
					levelMusic.mute=false;
					menuMusic.mute=false;
				}
				
				settingsPending=false;
			}
			
		}
	}
}
