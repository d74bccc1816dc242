// Stand-in for the Unity engine: Input (keys down for one frame, mouse button 0 and position, no
// touches), fed by the host through SetKeyDown and SetMouse. Written for this project; a plain
// stand-in, not a rebuilt engine.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Moved = 1 }

	public struct Touch {
		public TouchPhase phase;
	}

	public static class Input {
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode> ();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		static bool held, wasHeld, pressed;
		static Vector3 mouse;

		// Host side: the key is down during the next frame only.
		public static void SetKeyDown (KeyCode key) { pendingKeys.Add (key); }
		// Host side: mouse button 0 held (or not) at a screen point, from the next frame on.
		public static void SetMouse (bool held, Vector3 screenPosition) { Input.held = held; mouse = screenPosition; }

		internal static void BeginFrame () {
			keysDown = pendingKeys;
			pendingKeys = new HashSet<KeyCode> ();
			pressed = held && !wasHeld;
			wasHeld = held;
		}

		internal static void Clear () {
			pendingKeys.Clear (); keysDown.Clear ();
			held = wasHeld = pressed = false;
			mouse = Vector3.zero;
		}

		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton (int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && pressed; }

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch (int index) { throw new System.ArgumentException ("Index out of bounds."); }
	}
}
