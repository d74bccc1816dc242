/*
 * A statistics dialog: Show reads lifetime counters from SecurePlayerPrefs, treating any missing
 * key as zero, writes them into the labels and then opens the dialog. ShareStatistc captures the
 * screen once the frame is drawn and passes it, with localized text and a platform store link, to
 * UM_ShareUtility.
 */
using UnityEngine;
using System.Collections;
using SecPlayerPrefs;
using System.Collections.Generic;

public class StatsticDialog : BaseUIMenu {
    public UILabel lvlComplete;
    public UILabel winRate;
    public UILabel kills;
    public UILabel killsBoss;
    public UILabel shots;
    public UILabel gestureAccuracy;
    public UILabel energy;
    public UILabel score;

    public void Show() {
        int lvl = 0;
        if (SecurePlayerPrefs.HasKey("Level"))
        {
            lvl = SecurePlayerPrefs.GetInt("Level");
        }
        lvlComplete.text = lvl.ToString();

        int lvlStarted = 0;
        if (SecurePlayerPrefs.HasKey("lvels_started")) {
            lvlStarted = SecurePlayerPrefs.GetInt("lvels_started");
        }
        // Win rate is completed levels over started levels, rounded to a whole percent: Level 6
        // with 8 started gives 75%. With nothing started, the label reads 0% instead of dividing
        // by zero.
        if (lvlStarted > 0) {
            winRate.text = (Mathf.Round((float) lvl / (float) lvlStarted * 100)) + "%";
        } else {
            winRate.text = "0%";
        }

        int allKillsCount = 0;
        if (SecurePlayerPrefs.HasKey("allKillsCount")) {
            allKillsCount = SecurePlayerPrefs.GetInt("allKillsCount");
        }
        kills.text = allKillsCount.ToString();

        int bossDefCount = 0;
        if (SecurePlayerPrefs.HasKey("bossDefeatedCount"))
        {
            bossDefCount = SecurePlayerPrefs.GetInt("bossDefeatedCount");
        }
        killsBoss.text = bossDefCount.ToString();

        int allShotsCount = 0;
        if (SecurePlayerPrefs.HasKey("allShotsCount"))
        {
            allShotsCount = SecurePlayerPrefs.GetInt("allShotsCount");
        }
        shots.text = allShotsCount.ToString();

        int allCorrectGestures = 0;
        int allMistakesGestures = 0;
        if (SecurePlayerPrefs.HasKey("allCurrectGestures"))
        {
            allCorrectGestures = SecurePlayerPrefs.GetInt("allCurrectGestures");
        }
        if (SecurePlayerPrefs.HasKey("allMistakesGestures"))
        {
            allMistakesGestures = SecurePlayerPrefs.GetInt("allMistakesGestures");
        }
        // Accuracy is correct gestures over correct plus mistakes, so 45 correct and 5 mistakes
        // give 90%. The 0% fallback is used only when both counts are zero, which also avoids a
        // zero divisor.
        if (allCorrectGestures != 0 || allMistakesGestures != 0) {
            gestureAccuracy.text = (Mathf.Round((float) allCorrectGestures / ((float) allCorrectGestures + (float) allMistakesGestures) * 100)) + "%";
        } else {
            gestureAccuracy.text = "0%";
        }

        float PointsEarnedCount = 0f;
        if (SecurePlayerPrefs.HasKey("allPointsEarned"))
        {
            PointsEarnedCount = SecurePlayerPrefs.GetFloat("allPointsEarned");
        }
        // Energy and score are stored as floats and shown truncated, so 12.9 displays as 12.
        energy.text = ((int) PointsEarnedCount).ToString();

        float allScore = 0f;
        if (SecurePlayerPrefs.HasKey("score"))
        {
            allScore = SecurePlayerPrefs.GetFloat("score");
        }
        score.text = ((int) allScore).ToString();

        // Base Show runs last, so the labels already hold current values when the dialog appears.
        base.Show();
    }

    public void ShareStatistc(){
        StartCoroutine(PostScreenshot());
    }

    private IEnumerator PostScreenshot(){
        // ReadPixels has to run after rendering finishes; earlier it would copy an incomplete
        // frame.
        yield return new WaitForEndOfFrame();
        
        int width  = Screen.width;
        int height = Screen.height;
        // A full-screen RGB texture without mipmaps; Apply uploads the copied pixels before
        // sharing.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels (new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        string shareString = "Look at my amazing statistics in #RobotConnqueror ";
        string title = "My statistics in Robot Conqueror";

        // Russian, Ukrainian and Belorussian interfaces get a Russian-language share text and
        // title; all other languages keep the English strings.
        if (Localization.language.Equals("Russian") || Localization.language.Equals("Ukrainian") || Localization.language.Equals("Belorussian")) {
            shareString = "Моя ошеломительная статистика в #RobotConnqueror ";
            title = "Моя статистика в RobotConnqueror";
        }

        // Only Android and iPhone builds append a store link; on other platforms the text ends
        // with the hashtag.
        if (Application.platform == RuntimePlatform.Android) {
            shareString += "https://play.google.com/store/apps/details?id=com.solvelix.robotconqueror";
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            shareString += "https://itunes.apple.com/app/robot-conqueror/id1030750316";
        }

        UM_ShareUtility.ShareMedia (title, shareString, tex);
        Destroy(tex);
    }
}
