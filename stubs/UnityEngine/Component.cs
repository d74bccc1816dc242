// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (enabled, Invoke, coroutines),
// with the yield instructions. Written for this project; a plain stand-in, not a rebuilt engine.
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transformC; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		// After Instantiate copied the component: engine state starts afresh.
		internal virtual void OnCloned () { }

		public bool CompareTag (string tag) { return go.CompareTag (tag); }
		public T GetComponent<T> () { return go.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return go.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return go.GetComponentInParent<T> (); }
	}

	public class Behaviour : Component {
		bool enabledB = true;
		public bool enabled {
			get { return enabledB; }
			set { enabledB = value; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal override void OnCloned () { awoken = started = false; }

		public void Invoke (string methodName, float time) { EngineHost.AddInvoke (this, methodName, time); }
		public void CancelInvoke (string methodName) { EngineHost.CancelInvokes (this, methodName); }

		// Runs the routine to its first yield at once; Unity refuses on an inactive object.
		public Coroutine StartCoroutine (IEnumerator routine) {
			if (!go.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine (this, routine);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine.
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int resumeFrame;
	}
}
