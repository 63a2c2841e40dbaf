/*
 * Drives the main menu's buttons and the Escape key by switching which entry of menuMainObjects is
 * shown, opening the panels in menuOtherObjects and setting the game mode on the shared GameInfo.
 * Moves into a submenu from the main screen go through CarAnimation, which drives a car forward
 * across the screen, then shows the target menu and resets the car. Other clicks call
 * MenuMainActiveControl directly. Every click handler first plays the AudioSource found in Start,
 * so Start must run before any click.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuClickManager : MonoBehaviour
{
    GameInfo gameInfo;
    [SerializeField]
    GameObject[] menuMainObjects, menuOtherObjects;
    AudioSource menuClickSoundSource;
    /// <summary>
    /// Current speed of the animated car. SetField zeroes it before any animation, and CarAnimation
    /// eases it toward 180 and resets it to 0 when the run ends.
    /// </summary>
    float carSpeed;
    [SerializeField]
    GameObject movingGameObjectsParent, platformTypeParent;

    public void PlayLevelClick(GameObject menuObject)
    {
        menuClickSoundSource.Play();

        gameInfo.SelectedGameMode = GameInfo.GameMode.LevelMode;
        menuMainObjects[0].SetActive(false);
        // The main screen is hidden first, so only the car is moving while the coroutine runs.
        StartCoroutine(CarAnimation(menuObject));
    }

    /// <summary>
    /// Unlike PlayLevelClick, this leaves SelectedGameMode unchanged; ChallengeSinglePlayer sets it
    /// later, from the submenu.
    /// </summary>
    public void PlayChallengeClick(GameObject menuObject)
    {
        menuClickSoundSource.Play();

        // Counts how many of grass levels 0 to 4 have a nonzero stars entry in ObscuredPrefs. A
        // missing key reads as 0, so an unplayed level does not count.
        int levelsWithStars = 0;

        for (int i = 0; i < 5; i++)
        {
            string grassKey = "Grasslevel" + i + "stars";
            if (ObscuredPrefs.GetInt(grassKey) != 0)
            {
                levelsWithStars += 1;
            }
        }

        // With fewer than all five levels starred, only the blocking panel opens and the main
        // screen stays in place. ExitChallengeBlock closes that panel again.
        if (levelsWithStars < 5)
        {
            menuOtherObjects[2].SetActive(true);
        }
        else
        {
            menuMainObjects[0].SetActive(false);
            StartCoroutine(CarAnimation(menuObject));
        }
    }

    public void ChallengeSinglePlayer(GameObject menuObject)
    {
        menuClickSoundSource.Play();

        gameInfo.SelectedGameMode = GameInfo.GameMode.ChallengeSinglePlayer;
        MenuMainActiveControl(menuObject);
    }

    public void ChallengeMultiPlayer()
    {
        menuClickSoundSource.Play();

        gameInfo.SelectedGameMode = GameInfo.GameMode.ChallengeMultiPlayer;
        // Reports the multiplayer achievement as fully complete on every click. The callback
        // ignores the result.
        Social.ReportProgress("ACHIEVEMENT_MULTIPLAYER_ID", 100.0, (bool success) => { });
        Nextpeer.LaunchDashboard();
    }

    public void BackButtonClick(GameObject menuObject)
    {
        menuClickSoundSource.Play();

        MenuMainActiveControl(menuObject);
    }

    public void RateUsClick()
    {
        menuClickSoundSource.Play();

        Application.OpenURL("market://details?id=com.qualerel.carstuntrace");
    }

    public void LeaderboardClick()
    {
        menuClickSoundSource.Play();

        Social.ShowLeaderboardUI();
    }

    public void AchievementClick()
    {
        menuClickSoundSource.Play();

        Social.ShowAchievementsUI();
    }

    public void OptionsClick()
    {
        menuClickSoundSource.Play();

        menuOtherObjects[0].SetActive(true);        
    }

    public void ExitChallengeBlock()
    {
        menuClickSoundSource.Play();

        menuOtherObjects[2].SetActive(false);
    }

    void Start()
    {
        AccessGameObject();
        SetField();
    }

    void Update()
    {
        // When options is closed, one press does two things. It opens menuOtherObjects[1] if the
        // main screen is showing, and it also returns to the main screen through the else branch.
        // When options is open, the press only closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (menuMainObjects[0].active==true && menuOtherObjects[0].active==false)
            {
                menuOtherObjects[1].SetActive(true);
            }

            if (menuOtherObjects[0].active==true)
            {
                menuOtherObjects[0].SetActive(false); 
            }
            else
            {
                MenuMainActiveControl(menuMainObjects[0]);
            }

        }
    }

    void AccessGameObject()
    {
        // Looked up by name, so the scene needs an object called GameInfo that carries that
        // component.
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        menuClickSoundSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Called from Start after AccessGameObject, because it reads gameInfo and may play the click
    /// sound.
    /// </summary>
    void SetField()
    {
        //CarMove
        carSpeed = 0;

        //Start level menu was positioned.
        if (gameInfo.MaxLevelMenu)
        {
            // When the flag is set, the menu opens straight into menuMainObjects[1] through the
            // same car animation. The flag is then cleared, so this happens only once per request.
            PlayLevelClick(menuMainObjects[1]);
            gameInfo.MaxLevelMenu = false;
        }
    }

    void MenuMainActiveControl(GameObject menuObject)
    {
        // Exactly the entry that matches menuObject ends up active, and all others are
        // deactivated. If none matches, every main menu is hidden.
        for (int i = 0; i < menuMainObjects.Length; i++)
        {
            if (menuMainObjects[i] != menuObject)
            {
                menuMainObjects[i].SetActive(false);
            }
            else
            {
                menuMainObjects[i].SetActive(true);
            }
        }

        if (menuMainObjects[0].active == true)
        {
            // Turns the car's parent back on when returning to the main screen, since CarAnimation
            // switches it off after each run.
            movingGameObjectsParent.SetActive(true);
        }

        if (menuMainObjects[1].active == true)
        {
            // Hides every platform preview under platformTypeParent. RegionButtonClick switches
            // one of them on, so reopening this menu starts with none shown.
            for (int i = 0; i < platformTypeParent.transform.childCount; i++)
            {
                platformTypeParent.transform.GetChild(i).gameObject.SetActive(false);                   
            }
        }
    }

    /// <summary>
    /// Each step eases carSpeed toward 180 and moves child 1 of movingGameObjectsParent forward.
    /// For example, from speed 0 with deltaTime 0.02, the factor is 0.058, so the speed becomes
    /// 10.44 and the car moves about 0.21 units. Once the car's x reaches 600, the coroutine waits
    /// 0.7 s, shows menuObject, puts the car back at x 400 and hides the car group. Until then it
    /// waits briefly and starts a fresh copy of itself.
    /// </summary>
    IEnumerator CarAnimation(GameObject menuObject)
    {
        carSpeed = Mathf.Lerp(carSpeed, 180, Time.deltaTime * 2.9f);
        movingGameObjectsParent.transform.GetChild(1).transform.Translate(Vector3.forward * Time.deltaTime * carSpeed);

        if (movingGameObjectsParent.transform.GetChild(1).transform.position.x >= 600)
        {
            yield return new WaitForSeconds(0.7f);

            MenuMainActiveControl(menuObject);
            Vector3 pos = movingGameObjectsParent.transform.GetChild(1).transform.position;
            pos.x = 400;
            movingGameObjectsParent.transform.GetChild(1).transform.position = pos;
            carSpeed = 0;
            movingGameObjectsParent.SetActive(false);
        }

        else
        {
            yield return new WaitForSeconds(0.001f);
            StartCoroutine(CarAnimation(menuObject));
        }
    }
}
