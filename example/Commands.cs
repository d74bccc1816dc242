using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's commands: load, frames, gesture, key, drag, click, event, prefs and screen. An
/// unknown command, object or method is reported and skipped.
/// </summary>
public static class Commands {

	// How far the stand-ins' record has been printed by screen.
	private static int logPrinted;

	public static void Start () {
		EngineHost.Reset ();
		logPrinted = 0;
		Application.platform = RuntimePlatform.Android;
		Scenes.Register ();
		EngineHost.LoadScene ("MenuScene");
	}

	public static string Run (string line) {
		string[] w = line.Trim ().Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith ("#"))
			return "";
		try {
			switch (w[0]) {
			case "load":
				EngineHost.LoadScene (w[1]);
				return "";
			case "frames":
				Frames (int.Parse (w[1]));
				return "";
			case "gesture":
				FingerGestures.Recognize (w[1], Number (w[2]));
				return "";
			case "key":
				Input.SetKeyDown ((KeyCode)Enum.Parse (typeof(KeyCode), w[1], true));
				Frames (1);
				return "";
			case "drag":
				Input.SetMouse (true, new Vector3 (Number (w[1]), Number (w[2]), 0f));
				Frames (int.Parse (w[3]));
				Input.SetMouse (false, new Vector3 (Number (w[1]), Number (w[2]), 0f));
				Frames (1);
				return "";
			case "click":
				return Click (w[1], w[2], w.Length > 3 ? w[3] : null);
			case "event":
				GameObject target = EngineHost.Find (w[1]);
				if (target == null)
					return "no object " + w[1];
				target.SendMessage (w[2]);
				return "";
			case "prefs":
				return Prefs (w[1], w[2]);
			case "screen":
				return Screen ();
			default:
				return "unknown command: " + w[0];
			}
		} catch (IndexOutOfRangeException) {
			return "missing arguments: " + line;
		} catch (FormatException) {
			return "bad number: " + line;
		} catch (ArgumentException) {
			return "bad argument: " + line;
		} catch (TargetInvocationException e) {
			// as the engine does: a script's exception is printed and the game goes on
			return "Exception: " + e.InnerException;
		}
	}

	public static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			EngineHost.Frame ();
			Scenes.AfterFrame ();
		}
	}

	private static float Number (string text) {
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A button: a handler the scene wires to several methods is one named button; any other
	/// name calls the public method of that name on the object's components.
	/// </summary>
	private static string Click (string objectName, string method, string arg) {
		Action button;
		if (Scenes.Buttons.TryGetValue (objectName + " " + method, out button)) {
			try {
				button ();
			} catch (Exception e) {
				// reported as the other buttons' exceptions are
				return "Exception: " + e;
			}
			return "";
		}
		GameObject target = EngineHost.Find (objectName);
		if (target == null)
			return "no object " + objectName;
		foreach (Component component in target.GetComponents<Component> ()) {
			foreach (MethodInfo info in component.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance)) {
				ParameterInfo[] parameters = info.GetParameters ();
				if (info.Name != method || parameters.Length != (arg == null ? 0 : 1))
					continue;
				object[] values = arg == null ? new object[0] : new[] { Convert.ChangeType (arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
				info.Invoke (component, values);
				return "";
			}
		}
		return "no method " + method + " on " + objectName;
	}

	/// <summary>
	/// Saves a value to try a state: a number with a point is a float, a whole number an int and
	/// anything else a string. The premium currency is changed only by the game's own paths.
	/// </summary>
	private static string Prefs (string key, string value) {
		if (key == "donat_currency")
			return "donat_currency is changed only by the game";
		int whole;
		if (value.Contains ("."))
			SecPlayerPrefs.SecurePlayerPrefs.SetFloat (key, Number (value));
		else if (int.TryParse (value, out whole))
			SecPlayerPrefs.SecurePlayerPrefs.SetInt (key, whole);
		else
			SecPlayerPrefs.SecurePlayerPrefs.SetString (key, value);
		return "";
	}

	/// <summary>
	/// What the screen shows: visible menus, the text of the labels on active objects, pictures, the
	/// enemies in view, the time scale, the music playing, the listener's (SFX) volume and what the
	/// stand-ins recorded since the last screen.
	/// </summary>
	public static string Screen () {
		StringBuilder text = new StringBuilder ();
		text.AppendLine ("scene " + EngineHost.CurrentScene + ", time scale " + Time.timeScale.ToString ("0.##", CultureInfo.InvariantCulture));
		IEnumerable<string> menus = UnityEngine.Object.FindObjectsOfType<BaseUIMenu> ().Where (m => m.visible).Select (m => m.name);
		text.AppendLine ("menus: " + string.Join (", ", menus));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel> ()) {
			if (!string.IsNullOrEmpty (label.text))
				text.AppendLine ("  " + label.name + ": " + label.text);
		}
		foreach (UITexture texture in UnityEngine.Object.FindObjectsOfType<UITexture> ()) {
			if (texture.mainTexture != null)
				text.AppendLine ("  " + texture.name + ": picture " + texture.mainTexture.width + "x" + texture.mainTexture.height);
		}
		foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite> ()) {
			if (sprite.fillAmount > 0f && sprite.fillAmount < 1f)
				text.AppendLine ("  " + sprite.name + ": " + sprite.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture));
		}
		foreach (EnemyScript enemy in UnityEngine.Object.FindObjectsOfType<EnemyScript> ()) {
			if (enemy.IsOnCamera)
				text.AppendLine ("  enemy " + enemy.name + " " + enemy.gestureType + (enemy.Dead ? " dead" : " hp " + Mathf.Round (enemy.GetComponent<HealthScript> ().CurrentHpPercent * 100) + "%"));
		}
		MusicControllerScript music = MusicControllerScript.instance;
		if (music != null) {
			foreach (AudioSource source in new[] { music.menuMusic, music.levelMusic }) {
				if (source.isPlaying)
					text.AppendLine ("  music " + source.name + ": volume " + source.volume.ToString ("0.##", CultureInfo.InvariantCulture) + (source.mute ? ", muted" : ""));
			}
		}
		text.AppendLine ("  listener volume " + AudioListener.volume.ToString ("0.##", CultureInfo.InvariantCulture));
		for (; logPrinted < EngineHost.Log.Count; logPrinted++)
			text.AppendLine ("  > " + EngineHost.Log[logPrinted]);
		return text.ToString ().TrimEnd ();
	}
}
