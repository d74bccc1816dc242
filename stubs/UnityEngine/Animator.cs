// Stand-in for the Unity engine: Animator (parameters kept by name; no clips, so no animation events)
// and ParticleSystem (playing or not). State only. Written for this project; a plain stand-in, not a
// rebuilt engine.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object> ();

		T Get<T> (string name) { object v; return parameters.TryGetValue (name, out v) && v is T ? (T)v : default (T); }

		public void SetBool (string name, bool value) { parameters[name] = value; }
		public bool GetBool (string name) { return Get<bool> (name); }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public float GetFloat (string name) { return Get<float> (name); }
		public void SetInteger (string name, int value) { parameters[name] = value; }
	}

	// Play and Stop also reach the particle systems under it, as Unity's do by default.
	public class ParticleSystem : Component {
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play () { Play (true); }
		public void Play (bool withChildren) { foreach (ParticleSystem p in Systems (withChildren)) { p.playing = true; } }
		public void Stop () { Stop (true); }
		public void Stop (bool withChildren) { foreach (ParticleSystem p in Systems (withChildren)) { p.playing = false; } }

		IEnumerable<ParticleSystem> Systems (bool withChildren) {
			return withChildren ? GetComponentsInChildren<ParticleSystem> (true) : new[] { this };
		}
	}
}
