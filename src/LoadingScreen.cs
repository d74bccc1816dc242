/*
 * Loading scene that sets label fonts for the current language, shows the next rotating tip and
 * fits the story image to the screen shape. It switches to GameScene once at least 3.2 seconds
 * have passed and the scene's streamed data is fully available.
 */
using UnityEngine;
using System.Collections;
using SecPlayerPrefs;

public class LoadingScreen : MonoBehaviour {

    public UILabel HintLabel;
    public GameObject StoryImage;
    public UIFont MyBitmapfont;
    void Awake()
    {
        
        // Languages other than English, Italian, Russian and Ukrainian get the bitmap font on
        // every label; Arabic also gets tighter letter spacing.
        if (!Localization.language.Equals("English") && !Localization.language.Equals("Italian") && !Localization.language.Equals("Russian") && !Localization.language.Equals("Ukrainian"))
        {
            SetFontForLang(Localization.language.Equals("Arabic"));
        }
		int currenthintIndex = 0;
        if (SecurePlayerPrefs.HasKey("current_hint_index"))
        {
			currenthintIndex = SecurePlayerPrefs.GetInt ("current_hint_index");
        }
		HintLabel.text = Localization.Get ("tip_"+currenthintIndex);
		// Tips cycle from tip_0 to tip_20: after tip_20 is shown, the stored index wraps to 0.
		currenthintIndex++;
		if (currenthintIndex == 21) {
			currenthintIndex = 0;
		}
		SecurePlayerPrefs.SetInt ("current_hint_index", currenthintIndex);
        // Wide screens such as 16:9 (aspect about 1.78) stretch the image to 1.1 horizontally, and
        // narrow ones such as 4:3 (1.33) shrink it to 0.9; aspects in between keep 1.
        if (this.GetComponentInChildren<Camera>().aspect >= 1.7)
        {
            StoryImage.transform.localScale = new Vector2(1.1f, 1);
        }
        else if (this.GetComponentInChildren<Camera>().aspect < 1.35)
        {
            StoryImage.transform.localScale = new Vector2(0.9f, 1);
        }
    }
    void SetFontForLang(bool arab)
    {
        UILabel[] labels = GameObject.FindObjectsOfType<UILabel>();
        foreach (UILabel lbl in labels)
        {
            lbl.bitmapFont = MyBitmapfont;
            if (arab)
            {
                lbl.spacingX = -4;
            }
        }
    }
	AsyncOperation async;
    float loadShowTimer = 3.2f;
    // Update is called once per frame
    void Update()
    {
        Load ();
		loadShowTimer -= Time.deltaTime;
        // Both conditions are required: data ready after 1 second still waits until the 3.2 second
        // timer runs out.
        if (loadShowTimer <= 0 && Application.GetStreamProgressForLevel("GameScene") >= 1)
        {
            Application.LoadLevel("GameScene");
        }
    }
    IEnumerator Load()
    {
        async = Application.LoadLevelAsync("GameScene");
        async.allowSceneActivation = false;
        yield return async.isDone;
        yield return 100;
        
        if (loadShowTimer <= 0)
        {
            SwitchScene();
        }

    }
    void SwitchScene()
    {
		if (async != null) {
			async.allowSceneActivation = true;

		}
    }
}
