/*
 * Handles the pause menu buttons. Restart and main-menu both clear the temporary score and go
 * through an ad counter, and exit resumes play and restores sound.
 */
using UnityEngine;

public class PauseMenuManager : MonoBehaviour {

    [SerializeField]
    GameObject blackPanel, settingsMenu;
    GameInfo gameInfo;
    AdsManager adsManager;

	// Use this for initialization
	void Start () {
        AccessGameObject();
	}
	
	// Update is called once per frame
	void Update () {	
	}

    void AccessGameObject()
    {
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
    }

    public void ClickRestart()
    {
        gameInfo.TemporaryScore = 0;

        //Reklam
        if (adsManager.MaxNumber - adsManager.RemainingNumberForShowAds <= 0)
        {
            // The current level index is passed to the ad manager.
            adsManager.ShowInterstitialAd(Application.loadedLevel);
        }
        else
        {
            adsManager.RemainingNumberForShowAds = adsManager.RemainingNumberForShowAds + 1;
            Application.LoadLevel(Application.loadedLevel);
        }

    }
    
    public void ClickMainMenu()
    {
        gameInfo.TemporaryScore = 0;

        //Reklam
        if (adsManager.MaxNumber - adsManager.RemainingNumberForShowAds <= 0)
        {
            // Passes 1 here, where ClickRestart passes the current level index.
            adsManager.ShowInterstitialAd(1);
        }
        else
        {
            adsManager.RemainingNumberForShowAds = adsManager.RemainingNumberForShowAds + 1;
            Application.LoadLevel("Menu");
        }

    }

    public void ClickSettings()
    {
        settingsMenu.SetActive(true);
    }

    public void ClickExit()
    {
        // Resumes play at a time scale of 1.3; MenuManager.Start sets it back to 1 in menu scenes.
        Time.timeScale = 1.3f;
        blackPanel.SetActive(false);
        gameObject.SetActive(false);

        int soundPrefs = PlayerPrefs.GetInt("sound");

        // A nonzero sound preference passes false to SoundControlling, and 0 passes true.
        if (soundPrefs != 0)
        {
            transform.root.GetComponent<InGameUIManager>().SoundControlling(false);

        }
        else
        {
            transform.root.GetComponent<InGameUIManager>().SoundControlling(true);

        }
    }

   
}
