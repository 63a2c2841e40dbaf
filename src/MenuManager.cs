/*
 * Sets up each menu scene. It resets the time scale, applies the saved language and reports the
 * saved challenge high score. While the object exists, it swaps the logo sprite whenever the
 * localization language changes.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuManager : MonoBehaviour
{
    SoundManager soundManager;
    public Sprite enLogoSprite, trLogoSprite;
    public Image logo;

    void Start()
    {
        AccessGameObject();

        //REGARDLESS OF THE GAME! Be sure.
        Time.timeScale = 1;

        //Language Event
        Localization.OnLocalizeChanged += LocalizationChanged;
        // A language value of 0 means English, and any other value means Turkish. This is the same
        // encoding the settings buttons write.
        int lang = PlayerPrefs.GetInt("language");

        if (lang == 0)
        {
            Localization.instance.currentLanguage = "English";
        }
        else
        {
            Localization.instance.currentLanguage = "Turkish";
        }

        //Report Score At Begining
        int highscore = ObscuredPrefs.GetInt("HighScoreChallengeMode");
        // The score is read from ObscuredPrefs, and a missing key reports 0.
        Social.ReportScore(highscore, "LEADERBOARD_CHALLENGE_ID", (bool success) => { });
    }

    void AccessGameObject()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        //Change To Another Scene
        soundManager.ChangedScene();
    }

    void OnDestroy()
    {
        // Removes the static-event subscription, so the event does not keep calling a destroyed
        // instance.
        Localization.OnLocalizeChanged -= LocalizationChanged;
    }

    void LocalizationChanged()
    {
        // The logo is swapped only in the scene named Menu, and only when a logo Image is
        // assigned.
        if (Application.loadedLevelName == "Menu")
        {
            //Don't Do That Logo Thing On Level 1
            if (logo == null)
                return;

            int lang = PlayerPrefs.GetInt("language");

            if (lang == 0)
            {
                logo.sprite = enLogoSprite;
            }
            else
            {
                logo.sprite = trLogoSprite;
            }
        }
    }
}
