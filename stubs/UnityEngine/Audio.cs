// Stand-in for the Unity engine: audio state only (AudioSource, AudioListener); no sound.
// Written for this project; a plain stand-in, not a rebuilt engine.
namespace UnityEngine {
	public class AudioSource : Behaviour {
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute, loop, ignoreListenerVolume;
		public float minDistance = 1f;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
	}
}
