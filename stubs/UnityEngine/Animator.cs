// Stand-in for the Unity engine: Animator (parameters kept by name; no clips, so no animation events)
// and ParticleSystem (playing or not). State only. Written for this project; a plain stand-in, not a
// rebuilt engine.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public float speed = 1f;

		T Get<T> (string name) { object v; return parameters.TryGetValue (name, out v) && v is T ? (T)v : default (T); }

		public void SetBool (string name, bool value) { parameters[name] = value; }
		public bool GetBool (string name) { return Get<bool> (name); }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public float GetFloat (string name) { return Get<float> (name); }
		public void SetInteger (string name, int value) { parameters[name] = value; }
		public int GetInteger (string name) { return Get<int> (name); }
		// A trigger stays set until reset (no state machine consumes it here).
		public void SetTrigger (string name) { parameters[name] = true; }
		public void ResetTrigger (string name) { parameters[name] = false; }
		public void Play (string stateName) { }
	}

	// Play and Stop also reach the particle systems under it, as Unity's do by default.
	public class ParticleSystem : Component {
		bool playing, paused;
		public bool loop = true, playOnAwake;
		public float duration = 5f, startLifetime = 5f, startSize = 1f, startSpeed = 5f, emissionRate = 10f;
		public Color startColor = Color.white;
		public bool enableEmission = true;

		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing && !paused; } }
		public bool isPaused { get { return paused; } }

		public void Play () { Play (true); }
		public void Play (bool withChildren) { foreach (ParticleSystem p in Systems (withChildren)) { p.playing = true; p.paused = false; } }
		public void Stop () { Stop (true); }
		public void Stop (bool withChildren) { foreach (ParticleSystem p in Systems (withChildren)) { p.playing = false; p.paused = false; } }
		public void Pause () { foreach (ParticleSystem p in Systems (true)) if (p.playing) { p.playing = false; p.paused = true; } }
		public void Clear () { }
		public void Clear (bool withChildren) { }
		public void Emit (int count) { }
		public void Simulate (float t) { }

		IEnumerable<ParticleSystem> Systems (bool withChildren) {
			return withChildren ? GetComponentsInChildren<ParticleSystem> (true) : new[] { this };
		}
	}
}
