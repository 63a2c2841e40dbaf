/*
 * Runs one round of the game scene. Start finds the scene objects, sets the score and time scale,
 * and subscribes the finish handlers for the selected mode to OnFinishedGame. Update watches the
 * car and the exploded rigidbodies, and once motion has settled on the explosion timer it raises
 * OnFinishedGame one time, guarded by completeFinishGameEvent. The handlers then stop time, grade
 * or bank the score, save progress through ObscuredPrefs and open the matching result panel.
 * Challenge rounds carry their running total across scene reloads through GameInfo.TemporaryScore,
 * and RestartGame reloads the scene for the next round.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Tally for one kind of exploded object: value counts how many went off and score holds the points
/// they gave. The score is nullable, and WriteGameOverInfo prints 0 when it has no value.
/// </summary>
[Serializable]
public class ExplodedTimesNumber
{
    public string typeName;
    public int value;
    public int? score;
}

/// <summary>
/// Game manager.
/// Primary manages game events.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField]
    private GameObject levelFinishUI;
    [SerializeField]
    private GameObject challengeFinishUI;
    [SerializeField]
    private GameObject challengeNextUI;
    [SerializeField]
    private GameObject blackPanel;
    [SerializeField]
    private GameObject pauseMenuUI;
    [SerializeField]
    private GameObject levelModeStatisticsPanel;
    [SerializeField]
    private GameObject challengeModeStatisticsPanel;
    [SerializeField]
    private Sprite filledStarSprite;

    private Text scoreText;
    private GameCreator gameCreator;
    private CarControl car;
    private List<Rigidbody> explodedObjectRb = new List<Rigidbody>();
    private GameInfo gameInfo;
    private NextpeerManager nextpeerManager;
    /// <summary>
    /// ObscuredInt from the anti-cheat library; it converts implicitly to and from int, which the
    /// comparisons and additions below rely on.
    /// </summary>
    private ObscuredInt score;
    /// <summary>
    /// Points earned in the current round only; the challenge handlers add it into Score and
    /// GameInfo.TemporaryScore at the finish.
    /// </summary>
    private ObscuredInt challengeScoreThisLevel;
    /// <summary>
    /// Set once the finish event fires, so later frames or calls cannot raise it again in this
    /// scene.
    /// </summary>
    private bool completeFinishGameEvent;
    private bool newRecord;
    private bool internetConnection;
    private int starsCount;
    /// <summary>
    /// Explosion timer in seconds; it counts up each frame and is capped at 6, the value the settle
    /// check waits for.
    /// </summary>
    private float lastExplodedTime;
    private bool destroyRigidbodyGameObject;
    private Vector3 lastFallenPosition;
    private GameObject levelObject;
    private GameObject finishStatisticsPanel;
    /// <summary>
    /// Target score from CalculateRequireLevelPoints; the star thresholds and the challenge pass
    /// mark are fractions of it.
    /// </summary>
    private float requiredLevelPoints;

    [SerializeField]
    private AudioClip[] levelFinishAudioClip;
    [SerializeField]
    private InGameUIManager uiManager;
    private AdsManager adsManager;

    // FOR CALCULATE NECESSARY LEVEL POINT
    public int[] explodedCarsRandomRange;
    public int[] explodedBombsRandomRange;
    public int[] explodedBirdsRandomRange;
    public int[] explodedAirBalloonRandomRange;
    public int[] explodedAirPlaneRandomRange;

    /// <summary>
    /// Order must match the rows of the statistics panel, because entry i is written into child i
    /// by WriteGameOverInfo.
    /// </summary>
    public ExplodedTimesNumber[] explodedTimesNumber;

    public GameObject RemainingGameUI;

    // FOR TUTORIAL
    public GameObject[] tutorialGameObjects; /* 0: WaitForTouch,  1: drag */
    [HideInInspector]
    public bool tutorial1;
    [HideInInspector]
    public bool tutorial2;
    [HideInInspector]
    public bool tutorial3;
    public float time;

    // DELEGATE
    public delegate void FinishedGame();
    /// <summary>
    /// Event is broadcast after game is over.
    /// </summary>
    public event FinishedGame OnFinishedGame;

    public ObscuredInt Score
    {
        get
        {
            return score;
        }

        set
        {
            score = value;
        }
    }

    public ObscuredInt ChallengeScoreThisLevel
    {
        get
        {
            return challengeScoreThisLevel;
        }

        set
        {
            challengeScoreThisLevel = value;
        }
    }


    public float LastExplodedTime
    {
        get
        {
            return lastExplodedTime;
        }

        set
        {
            lastExplodedTime = value;
        }
    }

    public bool DestroyRigidbodyGameObject
    {
        get
        {
            return destroyRigidbodyGameObject;
        }

        set
        {
            destroyRigidbodyGameObject = value;
        }
    }

    public Vector3 LastFallenPosition
    {
        get
        {
            return lastFallenPosition;
        }

        set
        {
            lastFallenPosition = value;
        }
    }

    void Start()
    {
        Localization.OnLocalizeChanged += LocalizationChanged;
        // A stored language of 0 selects English and any other value selects Turkish; the same
        // mapping is repeated in LevelModeFinishUI.
        int lang = PlayerPrefs.GetInt("language");
        if (lang == 0)
        {
            Localization.instance.currentLanguage = "English";

        }
        else
        {
            Localization.instance.currentLanguage = "Turkish";
        }

        // AccessGameObject must run before SetField, which reads gameInfo to pick the mode.
        AccessGameObject();
        SetField();
  
        WriteScoreText();

        if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer || gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer)
        {
            FetchVideoAds();
        }

        // Delayed by five seconds, so the exploding objects are counted as the scene stands at
        // that point rather than at Start.
        Invoke("CalculateRequireLevelPoints", 5f); 
        StartCoroutine(CheckInternetAccess());

        // The tutorial poll runs every 0.01 seconds, and only on the first Grass level in level
        // mode.
        if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode && gameInfo.SelectedLevelRegion == GameInfo.LevelRegion.Grass && gameInfo.SelectedLevel == 1)
            InvokeRepeating("TutorialGame", 0.01f, 0.01f);
    }

    void OnDestroy()
    {
        Localization.OnLocalizeChanged -= LocalizationChanged;
    }

    private void LocalizationChanged()
    {
    }

    private void SetField()
    {
        LastExplodedTime = 0;
        DestroyRigidbodyGameObject = false;
        starsCount = 0;
        // Play runs at 1.3 times normal speed until a finish handler or the pause menu sets the
        // scale to 0.
        Time.timeScale = 1.3f;
        newRecord = false;
        internetConnection = false;

        // Only one of the three blocks matches. Level mode starts from zero, while both challenge
        // modes resume from the total carried in GameInfo.TemporaryScore.
        if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode)
        {
            Score = 0;
            finishStatisticsPanel = levelModeStatisticsPanel;
            OnFinishedGame += FinishedGameOther;
            OnFinishedGame += LevelModeFinishPrefsSaved;
            // LevelModeFinishUI reads starsCount, so it has to stay subscribed after
            // LevelModeFinishPrefsSaved.
            OnFinishedGame += LevelModeFinishUI;
        }
        if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer)
        {
            Score = gameInfo.TemporaryScore;
            finishStatisticsPanel = challengeModeStatisticsPanel;
            OnFinishedGame += FinishedGameOther;
            OnFinishedGame += ChallengeModeFinishPrefsSaved;
        }
        if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer)
        {
            Score = gameInfo.TemporaryScore;
            finishStatisticsPanel = challengeModeStatisticsPanel;
            OnFinishedGame += FinishedGameOther;
            OnFinishedGame += ChallengeMultiplayerModeFinishPrefsSaved;
        }

        LastFallenPosition = Vector3.zero;

        tutorial1 = false;
        tutorial2 = false;
        tutorial3 = false;
    }

    private void AccessGameObject()
    {
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        scoreText = GameObject.Find("ScorePanel/ScoreValueText").GetComponent<Text>();
        car = GameObject.FindWithTag("playerCar").GetComponent<CarControl>();
        levelObject = GameObject.FindWithTag("Level");
        gameCreator = GetComponent<GameCreator>();
        nextpeerManager = GameObject.Find("NextpeerManager").GetComponent<NextpeerManager>();
        adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
    }

    /// <summary>
    /// For each object type the points are (range[1] - range[0] / 2) times the number of such
    /// objects in the scene, using integer division. Example: a range of {10, 20} with 3 cars gives
    /// (20 - 5) * 3 = 45.
    /// </summary>
    void CalculateRequireLevelPoints()
    {
        int carsResult = (explodedCarsRandomRange[1] - (explodedCarsRandomRange[0] / 2)) * FindObjectsOfType<ExplodedCars>().Length;
        int bombsResult = (explodedBombsRandomRange[1] - (explodedBombsRandomRange[0] / 2)) * FindObjectsOfType<ExplodedBombs>().Length;
        int birdsResult = (explodedBirdsRandomRange[1] - (explodedBirdsRandomRange[0] / 2)) * FindObjectsOfType<ExplodedBirds>().Length;
        int airBalloonResult = (explodedAirBalloonRandomRange[1] - (explodedAirBalloonRandomRange[0] / 2)) * FindObjectsOfType<ExplodedAirBalloon>().Length;
        int airPlaneResult = (explodedAirPlaneRandomRange[1] - (explodedAirPlaneRandomRange[0] / 2)) * FindObjectsOfType<ExplodedAirPlane>().Length;

        requiredLevelPoints = carsResult + bombsResult + birdsResult + airBalloonResult + airPlaneResult;

        // Single-player challenge divides the total by 100, so with 450 points in the level the
        // target becomes 4.5.
        if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer)
            requiredLevelPoints = requiredLevelPoints / 100;

    }

    public void WriteScoreText()
    {
        scoreText.text = Score.ToString();
    }
	
	/// <summary>
	/// Adds frame time while the timer is under 7, then clamps anything above 6 down to 6. The
	/// timer therefore settles on exactly 6, which CheckLastMove compares with ==.
	/// </summary>
	void CheckLastExploded()
    {
        if (lastExplodedTime < 7)
        {
            lastExplodedTime += Time.deltaTime;
        }

        if (lastExplodedTime > 6)
            LastExplodedTime = 6;
    }

    /// <summary>
    /// Counts rigidbodies whose speed is at most the length of (0.5, 0.5, 0.5), about 0.87. An
    /// empty list counts as all still.
    /// </summary>
    void CheckLastMove()
    {
		{
			int count = 0;
			for (int i = 0; i < explodedObjectRb.Count; i++)
			{
				if (explodedObjectRb[i].velocity.magnitude <= new Vector3(0.5f, 0.5f, 0.5f).magnitude)
				{
					count++;
				}
			}
			// The finish fires only when every tracked body and the car are at or below that speed
			// and the timer has reached 6.
			if (count == explodedObjectRb.Count && LastExplodedTime == 6)
			{
                if (car.gameObject.GetComponent<Rigidbody>().velocity.magnitude <= new Vector3(0.5f, 0.5f, 0.5f).magnitude && !completeFinishGameEvent)
				{
                    OnFinishedGame();
                    completeFinishGameEvent = true;
				}
			}
		}
    }

    /// <summary>
    /// Path for when the camera has not changed. The timer runs without the clamp, and the round
    /// finishes as soon as it passes 6 seconds, whatever is still moving.
    /// </summary>
    void CheckCarVelocity()
    {

        if (LastExplodedTime < 7)
        {
            LastExplodedTime += Time.deltaTime;
        }

        if (LastExplodedTime > 6)
        {
            if (!completeFinishGameEvent)
            {
                OnFinishedGame();
                completeFinishGameEvent = true;
            }
        }
    }

    /// <summary>
    /// Freezing time stops physics before the result panels appear.
    /// </summary>
    void FinishedGameOther()
    {
        Time.timeScale = 0;
    }

    private void LevelModeFinishPrefsSaved()
    {
        // The key is the region, "level", the level minus one and "stars"; for example, Grass
        // level 1 gives Grasslevel0stars.
        string key = gameInfo.SelectedLevelRegion + "level" + (gameInfo.SelectedLevel - 1) + "stars";
        int myStars = ObscuredPrefs.GetInt(key);

        // Thresholds are a quarter, a half and three quarters of requiredLevelPoints, each
        // rounded. With 100 required points, below 25 scores 0 stars, 25 to 49 scores one, 50 to
        // 74 scores two, and 75 or more scores three. The saved count is only ever raised, so a
        // worse replay keeps the best result.
        if (Score < Math.Round(requiredLevelPoints - requiredLevelPoints * 3 / 4))
        {
            starsCount = 0;
        }
        if (Score >= Math.Round(requiredLevelPoints - requiredLevelPoints * 3 / 4) && Score < Math.Round(requiredLevelPoints - requiredLevelPoints * 2 / 4))
        {
            if (myStars < 1)
                ObscuredPrefs.SetInt(key, 1);
            starsCount = 1;
        }
        if (Score >= Math.Round(requiredLevelPoints - requiredLevelPoints * 2 / 4) && Score < Math.Round(requiredLevelPoints - requiredLevelPoints * 1 / 4))
        {
            if (myStars < 2)
                ObscuredPrefs.SetInt(key, 2);
            starsCount = 2;
        }
        if (Score >= Math.Round(requiredLevelPoints - requiredLevelPoints * 1 / 4))
        {
            if (myStars < 3)
                ObscuredPrefs.SetInt(key, 3);

            // ACHIEVEMENT
            Social.ReportProgress("YOUR_LEVEL_MODE_ACHIEVEMENT_ID", 100, (bool success) => { });
            starsCount = 3; 
        }
    }

    private void LevelModeFinishUI()
    {
        levelFinishUI.SetActive(true);
        blackPanel.SetActive(true);

        // The first starsCount children of Stars get the filled sprite; the others keep their
        // current sprite.
        Transform stars = levelFinishUI.transform.FindChild("Stars");
        for (int i = 0; i < starsCount; i++)
        {
            stars.GetChild(i).GetComponent<Image>().sprite = filledStarSprite;
        }

        Text resultText = levelFinishUI.transform.FindChild("ResultText").GetComponent<Text>();

        if (starsCount != 0)
        {
            resultText.gameObject.GetComponent<UILocalize>().key = "ID_Win";
            int lang = PlayerPrefs.GetInt("language");
            if (lang == 0)
            {
                Localization.instance.currentLanguage = "English";
            }
            else
            {
                Localization.instance.currentLanguage = "Turkish";
            }

            // Clip 1 plays for a win and clip 0 for a loss, so the array needs at least two
            // entries.
            levelFinishUI.GetComponent<AudioSource>().clip = levelFinishAudioClip[1];
            levelFinishUI.GetComponent<AudioSource>().Play();
        }
        else
        {
            // BUTTONS
            levelFinishUI.transform.FindChild("Buttons/nextLevel").gameObject.SetActive(false);
            levelFinishUI.transform.FindChild("Buttons/statisticsButton").gameObject.SetActive(false);

            // TEXT
            resultText.gameObject.GetComponent<UILocalize>().key = "ID_GameOver";
            int lang = PlayerPrefs.GetInt("language");
            if (lang == 0)
            {
                Localization.instance.currentLanguage = "English";
            }
            else
            {
                Localization.instance.currentLanguage = "Turkish";
            }

            levelFinishUI.GetComponent<AudioSource>().clip = levelFinishAudioClip[0];
            levelFinishUI.GetComponent<AudioSource>().Play();
        }
        // The score value is the second child of ScorePanel.
        Text scoreValueText = levelFinishUI.transform.FindChild("ScorePanel").GetChild(1).GetComponent<Text>();
        scoreValueText.text = Score.ToString();

        WriteGameOverInfo();

        // An interstitial is shown once RemainingNumberForShowAds has reached MaxNumber; otherwise
        // the counter moves one step closer. Example: with MaxNumber 3 and a counter of 1, the
        // difference is 2, so no ad is shown and the counter becomes 2.
        if (adsManager.MaxNumber - adsManager.RemainingNumberForShowAds <= 0)
        {
            adsManager.ShowInterstitialAd(null);
        }
        else
        {
            adsManager.RemainingNumberForShowAds++;
        }
    }

    
    void ChallengeModeFinishPrefsSaved()
    {
        // A round passes when its own points reach half the target, rounded. A pass banks the
        // points into TemporaryScore and reloads the scene after 3 seconds. A fail ends the run
        // and adds the points into Score as the final total.
        if (ChallengeScoreThisLevel >= Math.Round(requiredLevelPoints - requiredLevelPoints * 2 / 4))
        {
            ChallengeModeFinishUI(true);
            // TEMPORARY SCORE
            gameInfo.TemporaryScore += ChallengeScoreThisLevel;
            // RESTART AN OTHER LEVEL
            StartCoroutine(RestartGame(3f));
        }
        else
        {
            Score += ChallengeScoreThisLevel;
            // HIGH SCORE
            int highScore = ObscuredPrefs.GetInt("HighScoreChallengeMode");
            // The record is only written when beaten, but the leaderboard is sent the stored best
            // in either case.
            if (Score > highScore)
            {
                ObscuredPrefs.SetInt("HighScoreChallengeMode", Score);
                highScore = Score;
                // ACHIEVEMENT
                Social.ReportProgress("YOUR_HIGH_SCORE_ACHIEVEMENT_ID", 100, (bool success) => { });
                newRecord = true;
            }
            // LEADERBOARD
            Social.ReportScore(highScore, "YOUR_HIGH_SCORE_LEADERBOARD_ID", (bool success) => { });

            // TEMPORARY SCORE
            gameInfo.TemporaryScore += ChallengeScoreThisLevel;
            ChallengeModeFinishUI(false);
        }
    }

    void ChallengeModeFinishUI(bool success)
    {

        if (!success)
        {
            challengeFinishUI.SetActive(true);
            challengeFinishUI.GetComponent<AudioSource>().Play();
            blackPanel.SetActive(true);
            // Read after ChallengeModeFinishPrefsSaved may have written a new record, so it shows
            // the updated best.
            int highScore = ObscuredPrefs.GetInt("HighScoreChallengeMode");

            Transform infoTexts = challengeFinishUI.transform.FindChild("InfoTexts");
            Transform scoreTextPanel = infoTexts.FindChild("ScoreTextPanel");
            scoreTextPanel.FindChild("scoreValueText").GetComponent<Text>().text = Score.ToString();
            scoreTextPanel.FindChild("highScoreValueText").GetComponent<Text>().text = highScore.ToString();


            if (!newRecord)
                infoTexts.FindChild("recordText").gameObject.SetActive(false);

            // The video ads button needs both an unused video reward and a successful check from
            // CheckInternetAccess.
            if (!gameInfo.VideoAdsWatched && internetConnection)
            {

                challengeFinishUI.transform.FindChild("VideoAdsButton").gameObject.SetActive(true);
            }
        }
        else
        {
            challengeNextUI.SetActive(true);
            challengeNextUI.GetComponent<AudioSource>().Play();
            blackPanel.SetActive(true);
            challengeNextUI.transform.FindChild("earnedScoreValueText").GetComponent<Text>().text = ChallengeScoreThisLevel.ToString();
            
            WriteGameOverInfo();
        }
    }

    void ChallengeMultiplayerModeFinishPrefsSaved()
    {
        // Each finish increments PlayedGameValue. Once it passes 5 the run ends, TemporaryScore is
        // cleared and the counter goes back to 1. Example: 5 becomes 6 and ends the run, while 3
        // becomes 4 and reloads after 3 seconds.
        gameInfo.PlayedGameValue = gameInfo.PlayedGameValue + 1;
        if (gameInfo.PlayedGameValue > 5)
        {
            Score += ChallengeScoreThisLevel;
            gameInfo.TemporaryScore = 0;
            gameInfo.PlayedGameValue = 1;
            ChallengeMultiplayerModeFinishUI(true);
        }
        else
        {
            gameInfo.TemporaryScore += ChallengeScoreThisLevel;
            Score += ChallengeScoreThisLevel;
            ChallengeMultiplayerModeFinishUI(false);
            StartCoroutine(RestartGame(3f));
        }

    }
    void ChallengeMultiplayerModeFinishUI(bool finish)
    {
        if (!finish)
        {
            challengeNextUI.SetActive(true);
            challengeNextUI.GetComponent<AudioSource>().Play();
            blackPanel.SetActive(true);
            challengeNextUI.transform.FindChild("earnedScoreValueText").GetComponent<Text>().text = ChallengeScoreThisLevel.ToString();
            // Nextpeer receives the running Score, cast to uint, after every round that does not
            // end the run.
            Nextpeer.ReportScoreForCurrentTournament((uint)(int)Score);
         
            WriteGameOverInfo();
        }
        else
            nextpeerManager.FinishNextpeer(Score);
    }

    void Update()
    {
        // While the rigidbody list is being rebuilt, the settle check is skipped so it does not
        // read a half-filled list.
        if (car.CameraChanged && car.PlatformCollider2 && !DestroyRigidbodyGameObject)
        {
            CheckLastExploded();
            CheckLastMove();
        }

        if (car.PlatformCollider2 && !car.CameraChanged)
        {
            CheckCarVelocity();
        }


        MobileBackButton();
    }

    void MobileBackButton()
    { 
        // FOR ESCAPE BUTTON CLICK
        if (Input.GetKeyDown(KeyCode.Escape) && !levelFinishUI.active && !challengeFinishUI.active && !challengeNextUI.active && !pauseMenuUI.active && gameInfo.SelectedGameMode != GameInfo.GameMode.ChallengeMultiPlayer)
        {
            uiManager.ClickPauseButton();
        }
       
    }

    /// <summary>
    /// Sets DestroyRigidbodyGameObject for its whole run so Update pauses its settle check. It then
    /// waits 0.2 scaled seconds and rebuilds the list from each grandchild of the Level object.
    /// GetComponentInChildren adds at most one rigidbody per grandchild: the first one found in its
    /// subtree.
    /// </summary>
    public IEnumerator GetRigidbodyGameObject()
    {
        DestroyRigidbodyGameObject = true;
        yield return new WaitForSeconds(0.2f);
        
		explodedObjectRb.Clear();
        for (int nth = 0; nth < GameObject.FindWithTag("Level").transform.childCount; ++nth)
        {
            for (int item = 0; item < GameObject.FindWithTag("Level").transform.GetChild(nth).childCount; ++item)
            {
                Rigidbody objectRB = GameObject.FindWithTag("Level").transform.GetChild(nth).GetChild(item).GetComponentInChildren<Rigidbody>();
                if (objectRB != null)
                {
                    explodedObjectRb.Add(objectRB);
                }
            }
        }
        DestroyRigidbodyGameObject = false;
    }

    public void GetRigidbodyObjectStart()
    {
        StartCoroutine(GetRigidbodyGameObject());
    }


    /// <summary>
    /// Raises the finish event from outside the per-frame checks, with the same once-only guard.
    /// </summary>
    public void CallOnFinishedGame()
    {
        if (!completeFinishGameEvent)
        {
            OnFinishedGame();
            completeFinishGameEvent = true;
        }
    }
    public IEnumerator RestartGame(float delay)
    {
        // Time is slowed rather than stopped, because at a scale of 0 scaled waits never end.
        // Multiplying the delay by the scale makes the wait last about delay real seconds: 3 *
        // 0.00001 scaled seconds pass in 3 real seconds.
        Time.timeScale = 0.00001f;
        yield return new WaitForSeconds(delay * Time.timeScale);

        Application.LoadLevel(Application.loadedLevel);
    }

    public void UpdateRemainingGameText(int playedGameValue)
    {
        GameObject gameValue = RemainingGameUI.transform.FindChild("gameValueText").gameObject;
        // Shown as played / 5, matching the five-round limit in
        // ChallengeMultiplayerModeFinishPrefsSaved.
        gameValue.GetComponent<Text>().text = playedGameValue.ToString() + " / 5 ";

    }

    /// <summary>
    /// Polls the public tutorial flags; each set flag shows its panel once and pauses time.
    /// </summary>
    void TutorialGame()
    {

        if (tutorial1)
        {
            ShowTutorial(tutorialGameObjects[0], ref tutorial1);
        }
        if (tutorial2)
        {
            ShowTutorial(tutorialGameObjects[1], ref tutorial2);
        }
    }

    void ShowTutorial(GameObject tutorialGameObject, ref bool tutorialBool)
    {
        tutorialGameObject.SetActive(true);
        // Clearing the flag through ref stops the next poll from showing the panel again.
        tutorialBool = false;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Row i of the statistics panel shows explodedTimesNumber[i]: child 0 holds the count and
    /// child 2 the score. A null score becomes an empty string, which is replaced by 0. Rows with a
    /// zero count are hidden.
    /// </summary>
    public void WriteGameOverInfo()
    {
        for (int i = 0; i < explodedTimesNumber.Length; ++i)
        {
            if (explodedTimesNumber[i].value != 0)
            {
                finishStatisticsPanel.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = explodedTimesNumber[i].value.ToString();
                
                finishStatisticsPanel.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = explodedTimesNumber[i].score.ToString();
                if (string.IsNullOrEmpty(finishStatisticsPanel.transform.GetChild(i).GetChild(2).GetComponent<Text>().text))
                    finishStatisticsPanel.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = 0.ToString();

            }
            else
            {
                finishStatisticsPanel.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A request to google.com that finishes without an error marks the connection as available;
    /// internetConnection stays false until then.
    /// </summary>
    IEnumerator CheckInternetAccess()
    {
        WWW www = new WWW("http://www.google.com");
        yield return www;
        if (www.error != null)
        {
            internetConnection = false;
        }
        else
        {
            internetConnection = true;
        }
    }
    /// <summary>
    /// Runs only in challenge modes, whose failure panel can offer a video ad.
    /// </summary>
    void FetchVideoAds()
    {
        if (Advertisement.isSupported)
        { // If runtime platform is supported...
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false); // ...initialize.
        }
        else
        { // If the platform is not supported:
            Debug.Log("Platform not supported");
        }
    }

}
