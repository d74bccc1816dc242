// Stand-in for the Unity engine: audio state only (AudioSource, AudioListener, AudioClip); no sound.
// Written for this project; a plain stand-in, not a rebuilt engine.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute, loop, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause;
		public float minDistance = 1f, maxDistance = 500f;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play () { playing = true; }
		public void Play (ulong delay) { playing = true; }
		public void PlayDelayed (float delay) { playing = true; }
		public void PlayOneShot (AudioClip clip) { }
		public void PlayOneShot (AudioClip clip, float volumeScale) { }
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
		public void UnPause () { playing = true; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
		public static bool pause;
	}
}
