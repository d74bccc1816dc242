// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (enabled, Invoke, coroutines),
// with the yield instructions. Written for this project; a plain stand-in, not a rebuilt engine.
using System;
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
		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public T[] GetComponents<T> () { return go.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return go.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return go.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return go.GetComponentInParent<T> (); }
		public T[] GetComponentsInParent<T> (bool includeInactive = false) { return go.GetComponentsInParent<T> (includeInactive); }
		public void SendMessage (string methodName) { go.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage (methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage (methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage (methodName, value, options); }
		public void BroadcastMessage (string methodName, object value = null) { go.BroadcastMessage (methodName, value); }
	}

	public class Behaviour : Component {
		bool enabledB = true;
		public bool enabled {
			get { return enabledB; }
			set {
				if (enabledB == value) return;
				enabledB = value;
				EngineHost.EnabledChanged (this);
			}
		}
		public bool isActiveAndEnabled { get { return enabledB && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, enableSent;

		internal override void OnCloned () { awoken = started = enableSent = false; }

		public void Invoke (string methodName, float time) { EngineHost.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { EngineHost.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke () { EngineHost.CancelInvokes (this, null); }
		public void CancelInvoke (string methodName) { EngineHost.CancelInvokes (this, methodName); }
		public bool IsInvoking () { return EngineHost.HasInvoke (this, null); }
		public bool IsInvoking (string methodName) { return EngineHost.HasInvoke (this, methodName); }

		// Runs the routine to its first yield at once; Unity refuses on an inactive object.
		public Coroutine StartCoroutine (IEnumerator routine) {
			if (!go.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine (this, routine);
		}
		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine ((IEnumerator)EngineHost.Call (this, methodName, null, false));
		}
		public void StopCoroutine (Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine (IEnumerator routine) { EngineHost.StopCoroutines (this, routine); }
		public void StopAllCoroutines () { EngineHost.StopCoroutines (this, null); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs to its end first).
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator> ();
		internal bool done, endOfFrame;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;
	}
}
