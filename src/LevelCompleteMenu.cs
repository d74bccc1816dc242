/*
 * Collects per-level combat statistics while a level runs and, when it ends, shows them on the
 * completion screen along with achievements, analytics events, a screenshot preview, sharing, a
 * leaderboard and a rewarded ad. Gameplay code feeds the counters through property setters: the
 * int ones ignore the assigned value and add one, and the float ones add the value. Kill, shot and
 * energy lifetime totals are written to SecurePlayerPrefs as they change. Gesture lifetime totals
 * are loaded in Start and written back in Show. The preview that Show triggers also loads the
 * texture that ShareRecord attaches.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using SecPlayerPrefs;
using System;
using UnityEngine.Advertisements;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;


public class LevelCompleteMenu : BaseUIMenu {

  
	private int currectGesturesCount = 0;
	/// <summary>
	/// Any assignment, whatever its value, adds one to this level's count and one to the lifetime
	/// count that Show saves; e.g. assigning 0 twice leaves the getter at 2.
	/// </summary>
	public int CurrectGesturesCount {
		set {
			currectGesturesCount ++;    
			allCurrectCount ++;
		}
		get {
			return currectGesturesCount;
		}
	}

	private int allCurrectCount;

	private int mistakeGesturesCount = 0;
	/// <summary>
	/// Works like CurrectGesturesCount: each assignment adds one mistake here and one to the
	/// lifetime mistakes total.
	/// </summary>
	public int MistakeGesturesCount {
		set {
			mistakeGesturesCount ++;
			allMistakesCount ++;
		}
		get {
			return mistakeGesturesCount;
		}
	}
	private int allMistakesCount;

	private int killedEnemesCount = 0;
	/// <summary>
	/// Each assignment adds one kill for this level and at once reads, increments and stores the
	/// persisted allKillsCount.
	/// </summary>
	public int KilledEnemesCount {
		get {
			return killedEnemesCount;
		}
		set {
			killedEnemesCount++;
			int allKillsCount = 0;
			if (SecurePlayerPrefs.HasKey ("allKillsCount")) {
				allKillsCount = SecurePlayerPrefs.GetInt ("allKillsCount");
			}
			allKillsCount++;
			SecurePlayerPrefs.SetInt ("allKillsCount", allKillsCount);

		}


	}
    public UITexture screenshotPrview;
    public Animator ScreenshotPreviewAnimator;
    int level;
    public int minAdsRevard;
    public int maxAdsRevard;
	private int missedEnemesCount = 0;
	/// <summary>
	/// Per-level counter only; each assignment adds one and nothing is persisted.
	/// </summary>
	public int MissedEnemesCount {
		get {
			return missedEnemesCount;
		}
		set {
			missedEnemesCount ++;
		}
	}

	private int shotsCount = 0;
	/// <summary>
	/// Like KilledEnemesCount, each assignment adds one shot here and one to the stored
	/// allShotsCount.
	/// </summary>
	public int ShotsCount {
		set {
			shotsCount ++;
			int allShotsCount = 0;
			if (SecurePlayerPrefs.HasKey ("allShotsCount")) {
				allShotsCount = SecurePlayerPrefs.GetInt ("allShotsCount");
			}
			allShotsCount++;
			SecurePlayerPrefs.SetInt ("allShotsCount", allShotsCount);
		}
		get {
			return shotsCount;
		}
	}

	private int shieldUseCount = 0;
	public int ShieldUseCount {
		set {
			shieldUseCount ++;
		}
		get {
			return shieldUseCount;
		}
	}
    public GameObject UpgradeTutorial;
    public GameObject UpgradeBtn;
	private float energyEarned = 0f;
    public bool screenshotLoaded;

	Texture2D croppedTexture;
	/// <summary>
	/// The assigned value is added, not stored: setting 15 then 10 reads back 25. The same value is
	/// added to the persisted allPointsEarned. Once that total reaches 3000 on Android or iPhone
	/// with a connected game service, the electric achievement is unlocked and its key stored;
	/// electricAchievementUnlocked is read from that key only in Start.
	/// </summary>
	public float EnergyEarned {
		set {
			energyEarned += value;
			float amount = 0;
			if (SecurePlayerPrefs.HasKey ("allPointsEarned")) {
				amount = SecurePlayerPrefs.GetFloat ("allPointsEarned");
			}
			amount += value;
			if (!electricAchievementUnlocked && amount >= 3000) {
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
					if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
						UM_GameServiceManager.instance.UnlockAchievement ("electric");
						SecurePlayerPrefs.SetInt ("electric_acievment_unlocked", 1);
					}
				}
			}
			SecurePlayerPrefs.SetFloat ("allPointsEarned", amount);


		}
		get {
			return energyEarned;
		}
	}

	private float scoreEarned = 0f;
	/// <summary>
	/// ScoreEarned, MakeDamage and TakeDamage all add the assigned amounts for this level only.
	/// </summary>
	public float ScoreEarned {
		set {			
			scoreEarned += value;		
		}
		get {
			return scoreEarned;
		}
	}

	private float makeDamage = 0f;
	public float MakeDamage {
		set {			
			makeDamage += value;		
		}
		get {
			return makeDamage;
		}
	}

	private float takeDamage = 0f;
	public float TakeDamage {
		set {			
			takeDamage += value;		
		}
		get {
			return takeDamage;
		}
	}
	private bool electricAchievementUnlocked;

	private float maxCombo = 1f;
	/// <summary>
	/// Keeps the highest value assigned, starting from 1; there is no getter, so Show reads the
	/// field directly.
	/// </summary>
	public float MaxCombo {
		set {
			if (value > maxCombo) {
				maxCombo = value;
			}
		}
	}

	private GeneratorScript generator;

    public RateDialogScript RateDialog;

    public UILabel gesturesPercent;
    public UILabel enemesPercent;
    public UILabel shotsCountLabel;
    public UILabel shieldCountLabel;
    public UILabel takeDamageLabel;
    public UILabel makeDamageLabel;
    public UILabel scoreEarnedLabel;
    public UILabel moneyEarnedLabel;
    public UILabel maxComboLabel;

    string destination;
    Texture2D screenshotTexture;


    bool rateDialogShown;
	// Use this for initialization
	void Start () {
		base.Start ();

        destination = Path.Combine(Application.persistentDataPath, "tmp_screenshot.png");

		// Level defaults to 1 when nothing is stored; the rate dialog, achievement, analytics and
		// tutorial checks in Show depend on it.
		level = 1;
		if (SecurePlayerPrefs.HasKey ("Level")) {
			level = SecurePlayerPrefs.GetInt ("Level");
		}
		if (SecurePlayerPrefs.HasKey ("allCurrectGestures")) {
			allCurrectCount = SecurePlayerPrefs.GetInt ("allCurrectGestures");
		}
		if (SecurePlayerPrefs.HasKey ("allMistakesGestures")) {
			allMistakesCount = SecurePlayerPrefs.GetInt ("allMistakesGestures");
		}
		// Only the key's presence matters, not its stored value.
		electricAchievementUnlocked = SecurePlayerPrefs.HasKey ("electric_acievment_unlocked");
	}
	public void ShareRecord()
	{
		StartCoroutine (showShareDialog ());
	}
    /// <summary>
    /// Waits one frame, then builds the share text from the stored level and best score. It picks
    /// Russian text for Russian, Ukrainian or Belorussian and English otherwise. The score is
    /// truncated to an int, e.g. 1234.9 is shared as 1234.
    /// </summary>
    IEnumerator showShareDialog()
    {
        yield return 0;

        float score = 0;
        if (SecurePlayerPrefs.HasKey("score"))
        {
            score = SecurePlayerPrefs.GetFloat("score");
        }
            string shareString = string.Empty;
        string title = string.Empty;
        if (Localization.language.Equals("Russian") || Localization.language.Equals("Ukrainian") || Localization.language.Equals("Belorussian"))
        {
            shareString = "Я прошел " + level + " уровней в #Robot_Conqurer. Мой рекорд " + (int)score + ". Попоробуй побить его! ";
            title = "Мой рекорд в Robot Concuror";
        }
        else
        {
            shareString = "I completed " + level + " levels in #Robot_Conqurer and my highscore is " + (int)score + " scores. Try to beat me up! ";
            title = "My new highscore in Robot Concuror";
        }

        // Android and iOS append their store's link; other platforms share without one.
        if(Application.platform == RuntimePlatform.Android)
        shareString += "https://play.google.com/store/apps/details?id=com.solvelix.robotconqueror";
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        shareString += "https://itunes.apple.com/app/robot-conqueror/id1030750316";


            // screenshotTexture is the full screenshot loaded by ShowScreeshotPreview, not the
            // cropped preview.
            UM_ShareUtility.ShareMedia(title, shareString, screenshotTexture);
        if(Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
            if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            {
                UM_GameServiceManager.instance.UnlockAchievement("in_a_wake_of_records");
            }

    }
	/// <summary>
	/// Can return early: at a level that is a multiple of 10, if the rate prompt has not been
	/// declined and this instance has not yet shown it, only the rate dialog appears. E.g. at level
	/// 20 the first call opens the dialog and a second call shows the statistics. Otherwise it
	/// saves gesture totals, fills the labels, reports achievements and analytics, then starts the
	/// upgrade tutorial or reveals the screenshot preview.
	/// </summary>
	public void Show () 
    {
        if(Advertisement.isReady("rewardedVideoZone"))
        {
            ShowAdvButton.SetActive(true);
        }
        else
        {
            ShowAdvButton.SetActive(false);
        }

        if (level % 10 == 0 && 
            !SecurePlayerPrefs.HasKey("dont_remind_rate") &&
            !rateDialogShown)
        {
            rateDialogShown = true;
            RateDialog.Show();
            return;
        }

		base.Show();

		// These saves sit after the early return, so they happen only on the call that shows the
		// statistics.
		SecurePlayerPrefs.SetInt ("allCurrectGestures", allCurrectCount);
		SecurePlayerPrefs.SetInt ("allMistakesGestures", allMistakesCount);

		// With no gestures or no enemies the share shows 0%.
		gesturesPercent.text = Mathf.Round ((currectGesturesCount / Mathf.Max (1f, (float)currectGesturesCount + (float)mistakeGesturesCount)) * 100) + "%";
		// Same formula for enemies: 9 kills and 3 misses give 9 / 12 = 0.75, shown as 75%.
		enemesPercent.text = Mathf.Round ((killedEnemesCount / Mathf.Max (1f, (float)killedEnemesCount + (float)missedEnemesCount)) * 100) + "%";

		shotsCountLabel.text = shotsCount.ToString ();

		shieldCountLabel.text = shieldUseCount.ToString ();

		// Damage totals are rounded, while score and energy below are truncated by the int cast;
		// e.g. 12.6 damage shows 13 but 12.6 energy shows +12.
		takeDamageLabel.text = Mathf.Round (TakeDamage) + "";

		makeDamageLabel.text =   Mathf.Round (MakeDamage) + "";

		scoreEarnedLabel.text = "+" + (int)scoreEarned;

		moneyEarnedLabel.text = "+" + (int)EnergyEarned;
		// Combo values below 5 show one decimal, e.g. 2.5 as X2.5; 5 or more shows MAX.
		if (maxCombo < 5) {
			maxComboLabel.text = "X" + maxCombo.ToString ("F1");
		} else {
			maxComboLabel.text = "MAX";
		}
		if (Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer) {
			if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				
				// With no gestures the ratio is 0/0, a NaN whose comparison is false, so the level
				// checks run instead. Accuracy under 40%, e.g. 3 of 10, grants the bad drawer
				// achievement and skips the level 5 one on that call.
				if ((currectGesturesCount / ((float)currectGesturesCount + (float)mistakeGesturesCount)) < 0.4f) {
					UM_GameServiceManager.instance.UnlockAchievement ("achievement_bad_drawer");
				} else if (level == 5) {
					UM_GameServiceManager.instance.UnlockAchievement ("achievement_tutorial_master");
				}
				if (level == 10) {
					UM_GameServiceManager.instance.UnlockAchievement ("achievement_mother_of_god");
				}
				if (level == 20) {
					UM_GameServiceManager.instance.UnlockAchievement ("achievement_deal_whith_it");
				}
			}
		}
		//send analytics data
		if (level == 1) {
			UnityAnalytics.CustomEvent("lvl_1_complete", null);

		} else if (level == 3) {
			// The accuracy sent is correct divided by all gestures; e.g. 30 correct and 10
			// mistakes gives 75.
			UnityAnalytics.CustomEvent ("total_gesture_accuracy_3_lvl", 
				new Dictionary<string, object>
				{
					{ "accyracy", (float)allCurrectCount / (allCurrectCount + allMistakesCount) * 100 },

				});
		}else if (level == 5) {
			UnityAnalytics.CustomEvent ("lvl_5_complete", null);
			UnityAnalytics.CustomEvent ("total_gesture_accuracy_5_lvl", 
				new Dictionary<string, object>
				{
					{ "accyracy", (float)allCurrectCount / (allCurrectCount + allMistakesCount) * 100 },

				});
				
			sendDeathCountToAnalytics (5);

		}else if (level == 10) {
			UnityAnalytics.CustomEvent ("lvl_10_complete", null);
			UnityAnalytics.CustomEvent ("total_gesture_accuracy_10_lvl", 
				new Dictionary<string, object>
				{
					{ "accyracy", (float)allCurrectCount / (allCurrectCount + allMistakesCount) * 100 },

				});
			sendDeathCountToAnalytics (10);
		}else if (level == 20) {
			UnityAnalytics.CustomEvent ("lvl_20_complete", null);
			UnityAnalytics.CustomEvent ("total_gesture_accuracy_20_lvl", 
				new Dictionary<string, object>
				{
					{ "accyracy", (float)allCurrectCount / (allCurrectCount + allMistakesCount) * 100 },

				});
			sendDeathCountToAnalytics (20);
		}

		// Level 4 starts the upgrade tutorial until its completion key is stored. Back handling is
		// switched off, the upgrade menu is told to run its tutorial, and stored energy is raised
		// to at least 40; e.g. 25 becomes 40 while 60 stays.
		if (level == 4 && !SecurePlayerPrefs.HasKey ("upgrade_tutorial_complete")) {
			ShowTutorial ();
            this.escHandler.enabled = false;
			this.escHandler.upgradeMenu.showTutorial = true;
			if (!SecurePlayerPrefs.HasKey ("energy")  ||
				SecurePlayerPrefs.GetFloat ("energy") < 40) {
				SecurePlayerPrefs.SetFloat ("energy", 40f);
			}
		} else {
			ActivateControls();
            UpgradeTutorial.SetActive(false);
            // The screenshot is decoded only once; later calls just make the preview visible,
            // otherwise loading starts after a one second delay.
            if (screenshotLoaded)
            {

                ScreenshotPreviewAnimator.SetBool("visible", true);

            }
            else
            {
                Invoke("startShowingPreview", 1);
               
            }
		}
	}

    void startShowingPreview()
    {
        StartCoroutine(ShowScreeshotPreview());
    }

	/// <summary>
	/// Disables every collider under this menu, then re-enables the upgrade button's so it is the
	/// one control that responds; ActivateControls turns all of them back on.
	/// </summary>
	void ShowTutorial(){
		foreach (Collider cl in base.gameObject.GetComponentsInChildren<Collider> ()) {
			cl.enabled = false;
		}
		UpgradeBtn.GetComponent<Collider> ().enabled = true;
        UpgradeTutorial.SetActive(true);
	}
	void ActivateControls(){
		foreach (Collider cl in base.gameObject.GetComponentsInChildren<Collider> ()) {
			cl.enabled = true;
		}
	}
	/// <summary>
	/// Reports the stored deathCount, or 0 when none is stored, under an event name built from the
	/// level, e.g. total_death_10_lvl.
	/// </summary>
	void sendDeathCountToAnalytics(int lvl){
		int deathCount = 0;
		if (SecurePlayerPrefs.HasKey ("deathCount")) {
			deathCount = SecurePlayerPrefs.GetInt ("deathCount");
		}
		UnityAnalytics.CustomEvent ("total_death_"+lvl+"_lvl", 
			new Dictionary<string, object>
			{
				{ "death_count", deathCount },

			});

	}

    /// <summary>
    /// Decodes the saved screenshot and crops a square preview, yielding a frame between the heavy
    /// steps to spread the work over several frames. The square's side equals the image height and
    /// starts at the lower left corner, e.g. a 1920x1080 image yields its leftmost 1080x1080 block.
    /// Setting screenshotLoaded at the end makes Show skip this next time.
    /// </summary>
    IEnumerator ShowScreeshotPreview()
    {
        yield return 0;
        // The 2x2 size is temporary; LoadImage resizes the texture to the decoded image.
        screenshotTexture = new Texture2D(2, 2);
        byte[] fileData = File.ReadAllBytes(destination);
        yield return 0;
        screenshotTexture.LoadImage(fileData);
        yield return 0;

        Rect croppedSpriteRect = new Rect();
        croppedSpriteRect.height = screenshotTexture.height;
        croppedSpriteRect.width = screenshotTexture.height;

        croppedSpriteRect.y = 0;
        croppedSpriteRect.x = 0;
        croppedTexture = new Texture2D((int)croppedSpriteRect.width, (int)croppedSpriteRect.height);
        yield return 0;
        croppedTexture.SetPixels(screenshotTexture.GetPixels((int)croppedSpriteRect.x,
                                                       (int)croppedSpriteRect.y, (int)croppedSpriteRect.width,
                                                       (int)croppedSpriteRect.height));
        yield return 0;
        croppedTexture.Apply();
        yield return 0;
        screenshotPrview.mainTexture = croppedTexture;
        yield return 0;
        ScreenshotPreviewAnimator.SetBool("visible", true);
        screenshotLoaded = true;
    }

	/// <summary>
	/// Without a connection on Android or iPhone it asks to connect and requests the leaderboard
	/// right away; on other platforms without a connection nothing happens.
	/// </summary>
	public void ShowLeadBoard()
	{
		if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			UM_GameServiceManager.instance.ShowLeaderBoardUI("leaderboard_best_scores");
		}
		else if (Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer) {
			UM_GameServiceManager.instance.Connect();
			UM_GameServiceManager.instance.ShowLeaderBoardUI("leaderboard_best_scores");
		}
	}

    public GameObject ShowAdvButton;
    /// <summary>
    /// Only a finished rewarded video grants energy; skipped or failed results do nothing.
    /// </summary>
    public void ShowAdv()
    {

        if (Advertisement.isReady("rewardedVideoZone"))
        {
            Advertisement.Show("rewardedVideoZone", new ShowOptions
            {
                pause = true,
                resultCallback = result =>
                {
                    switch (result)
                    {
                        case ShowResult.Finished:

                            // The int overload of Random.Range excludes the maximum, so
                            // the + 1 lets maxAdsRevard itself be granted.
                            energyEarnedMenu.SetEarnedEnergyAmount(UnityEngine.Random.Range(minAdsRevard, maxAdsRevard + 1));
                            energyEarnedMenu.Show();

                            break;
                        case ShowResult.Skipped:


                            break;
                        case ShowResult.Failed:

                            break;
                    }
                }
            });
        }
    }

    public EarnedEnergyMenu energyEarnedMenu;
	/// <summary>
	/// Requests the menu scene before stopping level music; the music controller is optional and is
	/// skipped when absent.
	/// </summary>
	public void ToMainMenu()
	{
        Application.LoadLevel("MenuScene");
		if (MusicControllerScript.instance != null) {
			MusicControllerScript.instance.StopLevelMusic ();
		}
	}
}
