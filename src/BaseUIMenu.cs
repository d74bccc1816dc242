using UnityEngine;

/// <summary>
/// Base of every menu and dialog. The menu object stays active, so Start and Update run while it
/// is hidden; Show and Hide only set visible, which Update passes to the menu's Animator. Show
/// puts the menu's id on the back-key stack; popping it is EscHandler's.
/// </summary>
public class BaseUIMenu : MonoBehaviour {
	// id on the back-key stack: "pause", "upgrade", "dead_menu", ... as EscHandler tests them
	public string menuId;
	public EscHandler escHandler;
	public UIFont OtherLangFont;

	private bool isVisible;
	private Animator menuAnimator;

	public bool visible {
		get { return isVisible; }
	}

	protected void Start () {
		menuAnimator = GetComponent<Animator> ();
	}

	protected void Update () {
		// the Animator plays the menu in and out
		if (menuAnimator != null) {
			menuAnimator.SetBool ("visible", isVisible);
		}
	}

	public void Show () {
		// the scene may leave it empty: every scene has one handler
		if (escHandler == null) {
			escHandler = FindObjectOfType<EscHandler> ();
		}
		isVisible = true;
		escHandler.AddMenuToStack (menuId);
	}

	public void Hide () {
		isVisible = false;
	}
}
