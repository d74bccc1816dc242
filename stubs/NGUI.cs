// Stands in for the NGUI widgets, Localization and TypewriterEffect the game uses.
// A plain stand-in written for this project: state only, nothing is drawn.
using UnityEngine;

public class UIFont : MonoBehaviour {
}

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont bitmapFont;
	public int spacingX;
}

public class UISprite : UIWidget {
	public float fillAmount = 1f;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour {
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01 (value); } }
}

// Toggles of one group (not 0) are tabs: turning one on turns the others off.
public class UIToggle : MonoBehaviour {
	public int group;
	bool mValue;
	public bool value {
		get { return mValue; }
		set {
			mValue = value;
			if (value && group != 0)
				foreach (UIToggle other in FindObjectsOfType<UIToggle> ())
					if (other != this && other.group == group) other.mValue = false;
		}
	}
}

// No localization data ships: Get gives the key itself.
public static class Localization {
	public static string language = "English";

	public static string Get (string key) {
		return key;
	}
}

// Reveals MFullText into the UILabel on its object, a few characters a frame (real time, so slow motion does not stall it).
public class TypewriterEffect : MonoBehaviour {
	public int charsPerFrame = 2;
	string mFullText = "";
	int mShown;
	UILabel mLabel;

	public string MFullText {
		get { return mFullText; }
		set { mFullText = value ?? ""; mShown = 0; Label.text = ""; }
	}

	UILabel Label { get { if (mLabel == null) mLabel = GetComponent<UILabel> (); return mLabel; } }

	void Update () {
		if (mShown >= mFullText.Length) return;
		mShown = Mathf.Min (mShown + charsPerFrame, mFullText.Length);
		Label.text = mFullText.Substring (0, mShown);
	}
}
