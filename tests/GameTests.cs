/*
 * Exercises the Game scene through a test host, checking level set-up, the spawn and camera intro,
 * driving, hits on level objects, level and challenge endings, pause, finish menu, tutorial, touch
 * camera and car events. Most tests load a scene, call Drive so the car is held still and its
 * wheels grounded until the gas button turns on, then trigger collisions directly by sending
 * OnTriggerEnter to the car instead of steering it into objects. Point ranges on the GameManager
 * are overwritten before the intro ends so that score, star and challenge results come out as
 * exact numbers. Lookup helpers search the scene again on each use, so they still work after a
 * scene reload.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameInfo.GameMode;
using static GameInfo.LevelRegion;
using Object = UnityEngine.Object;

public class GameTests : GameTest
{
    /// <summary>
    /// Each helper property runs a fresh Find or GetComponent, so after LoadScene it returns the
    /// new scene's object. The restart test relies on this when it expects Manager to differ from
    /// the instance it saved earlier.
    /// </summary>
    static GameObject CarObject { get { return GameObject.FindWithTag("playerCar"); } }
    static CarControl Car { get { return CarObject.GetComponent<CarControl>(); } }
    static Rigidbody CarBody { get { return CarObject.GetComponent<Rigidbody>(); } }
    static GameManager Manager { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
    static Button Gas { get { return Get<Button>("Canvas/GasButton"); } }
    static Transform Cam { get { return Camera.main.transform; } }
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// SendMessage calls OnTriggerEnter on every script of the player car with the target's
    /// collider, as if the car had driven into it. The target must have a Collider on the same
    /// object.
    /// </summary>
    static void Enter(Component target) { CarObject.SendMessage("OnTriggerEnter", target.GetComponent<Collider>()); }
    static void Enter(string name) { Enter(GameObject.Find(name).transform); }

    /// <summary>
    /// Defaults are level mode, Grass region, level 2, the set-up most tests share.
    /// </summary>
    static void Play(GameInfo.GameMode mode = LevelMode, GameInfo.LevelRegion region = Grass, int level = 2)
    {
        LoadGame(mode, region, level);
        Drive();
    }

    // Plays the physics engine's part in the loaded Game: wheels on the ground, the car held still until
    // its engine starts and once on platform 2, hit objects at rest; returns when the intro is over.
    static void Drive()
    {
        // The car, its control and its body are read once into locals, so the callback keeps using
        // these objects on every step without searching the scene again.
        GameObject car = CarObject;
        CarControl control = Car;
        Rigidbody body = CarBody;
        Vector3 held = car.transform.position;
        // Runs after each physics step. While the car is held, its position is put back to the
        // value saved on the previous step, so it stays where it was when the hold began. Once it
        // is free, held just follows it.
        Host.AfterPhysics = () =>
        {
            foreach (WheelCollider wheel in car.GetComponentsInChildren<WheelCollider>())
                wheel.isGrounded = true;
            // The car is held before its engine starts and again once PlatformCollider2 is set,
            // which keeps the end-of-level checks from being disturbed by the car rolling on.
            if (!control.CarEngineStart || control.PlatformCollider2)
            {
                body.velocity = Vector3.zero;
                car.transform.position = held;
            }
            held = car.transform.position;
            // Every exploded object's velocity is zeroed on each step, so an object that has been
            // hit or pushed stays in place.
            foreach (ExplodedObjects eo in Object.FindObjectsOfType<ExplodedObjects>())
                eo.GetComponent<Rigidbody>().velocity = Vector3.zero;
        };
        // Fails if the gas button does not become interactable within 10 s, the point the tests
        // treat as the end of the intro.
        Assert.True(Until(() => Gas.interactable, 10f));
    }

    // Four bombs of 60 points (the other types give none) need 124: one hit is 1 star, two are 3.
    static ExplodedBombs[] FourBombs()
    {
        // The new bombs go under Objects at x = 35, 50 and 65. With the level's own bomb at x =
        // 20, that makes four.
        Transform objects = GameObject.Find("Objects").transform;
        for (int i = 1; i <= 3; i++)
        {
            GameObject bomb = Scenes.Bomb();
            bomb.transform.SetParent(objects);
            bomb.transform.position = new Vector3(20 + 15 * i, 1, 0);
        }
        GameManager m = Manager;
        m.explodedBombsRandomRange = new[] { 60, 61 };
        // The chained assignment gives the same {0, 0} array to all four other object types.
        m.explodedCarsRandomRange = m.explodedBirdsRandomRange = m.explodedAirBalloonRandomRange = m.explodedAirPlaneRandomRange = new[] { 0, 0 };
        // Returns every bomb in the scene, the level's own included, so callers can choose which
        // ones to hit.
        return Object.FindObjectsOfType<ExplodedBombs>();
    }

    // Hits the given bombs (the required points were counted before the intro ended), then ends on platform 2 at rest.
    static void FinishWith(params ExplodedBombs[] hits)
    {
        foreach (ExplodedBombs bomb in hits)
        {
            Enter(bomb);
            // Lets 0.6 s of play pass after each hit before the next trigger or the finish.
            Host.Run(0.6f);
        }
        Enter("platform2Collider");
        // The level counts as finished once time has nearly stopped. One more step follows so the
        // finish UI can update before the asserts run.
        Assert.True(Until(() => Time.timeScale < 0.01f, 10f));
        Host.Step();
    }

    static void StartEngine()
    {
        // Press and release are sent together. The engine starts on press, as the driving test
        // shows right after PointerDown and one step.
        Host.PointerDown(Gas.gameObject);
        Host.PointerUp(Gas.gameObject);
    }

    static int FilledStars()
    {
        // A star counts as filled when its Image has a sprite. Empty stars have none, so the
        // result runs from 0 to the number of star children.
        return GameObject.Find("LevelFinish/Stars").transform.Cast<Transform>().Count(s => s.GetComponent<Image>().sprite != null);
    }

    // ---------------------------------------------------------------- level set-up

    [Fact]
    public void LevelSetUpOfGrass3ShowsItsNumberLoadsGrassLevel3AndPaintsThePlatform()
    {
        LoadGame(LevelMode, Grass, 3);

        // Asphalt gets wind and leaf rain and Snowy gets snow, while Grass gets none of these
        // effects.
        Assert.Equal("3", TextOf("Canvas/LevelValueUI/levelValueText"));
        Assert.Equal("GrassLevel3", GameObject.FindWithTag("Level").name);
        Assert.Equal("GrassGround", GameObject.FindWithTag("platform").GetComponent<Renderer>().sharedMaterial.name);
        Assert.False(Shown("WindPanel") || Shown("LeafRain") || Shown("Snow"));
        Assert.True(Shown("PauseButton"));
    }

    [Fact]
    public void ChallengeSetUpPicksALevelAloneAndTheSameLevelForTheSameGameIdAndRoundWithOthers()
    {
        // Level 0 leaves the choice to the challenge set-up. The level that gets loaded must match
        // the region and level written back to Info, lie between 1 and 10, and appear in the log
        // as "Region - Level".
        LoadGame(ChallengeSinglePlayer, Grass, 0);
        Assert.Equal(Info.SelectedLevelRegion + "Level" + Info.SelectedLevel, GameObject.FindWithTag("Level").name);
        Assert.InRange(Info.SelectedLevel, 1, 10);
        Assert.Contains(Info.SelectedLevelRegion + " - " + Info.SelectedLevel, Host.Log);

        LoadMenu();
        // Game id 4321 and round 2 are fixed before the scene loads twice. Both loads must give
        // the same level object name, so the choice depends only on these values. The round text
        // ends with a space.
        GameObject.Find("NextpeerManager").GetComponent<NextpeerManager>().GameId = 4321;
        Info.SelectedGameMode = ChallengeMultiPlayer;
        Info.PlayedGameValue = 2;
        Host.LoadScene("Game");
        string level = GameObject.FindWithTag("Level").name;
        Assert.Equal("2 / 5 ", TextOf("Canvas/RemainingGameUI/gameValueText"));
        Assert.False(Shown("PauseButton"));
        Host.LoadScene("Game");
        Assert.Equal(level, GameObject.FindWithTag("Level").name);
    }

    [Fact]
    public void RegionSetUpGivesAsphaltAUnitWindAndLeafRainAndSnowySnow()
    {
        LoadGame(LevelMode, Asphalt, 2);
        Assert.True(Shown("WindPanel") && Shown("LeafRain") && !Shown("Snow"));
        Image arrow = Get<Image>("Canvas/WindPanel/WindDirectionImage");
        // The wind direction must be a unit vector. The arrow's z rotation is that vector's angle
        // moved into 0..360, so (0, -1) gives -90 + 360 = 270.
        Vector2 wind = Car.direction1;
        Assert.Equal(1f, wind.magnitude, 3);
        Assert.Equal(((float)(Math.Atan2(wind.y, wind.x) * 180 / Math.PI) + 360f) % 360f, arrow.transform.eulerAngles.z, 2);
        // The arrow width is windPower + 25, so the allowed power of 10 to 49 gives a width of 35
        // to 74.
        Assert.Equal(Car.windPower + 25f, arrow.rectTransform.sizeDelta.x);
        Assert.InRange(Car.windPower, 10f, 49f);

        LoadGame(LevelMode, Snowy, 2);
        Assert.True(Shown("Snow") && !Shown("LeafRain") && !Shown("WindPanel"));
    }

    // ---------------------------------------------------------------- level objects

    [Fact]
    public void LevelObjectsSpawnAtTheirMarkersOneEvery012sThenTheCameraStarts()
    {
        LoadGame(LevelMode, Grass, 2);
        Transform objects = GameObject.Find("Objects").transform;
        // Marker objects carry DrawMesh. Anything under Objects without it counts as spawned, and
        // one is already present before any time passes.
        Func<string[]> spawned = () => objects.Cast<Transform>().Where(t => t.GetComponent<DrawMesh>() == null).Select(t => t.name).ToArray();
        FollowWaypoint intro = Camera.main.GetComponent<FollowWaypoint>();
        // Lowering the bird's waypointMax to 5 is expected to make its flying waypoints sit at -5
        // and +5 once spawned.
        objects.Find("Bird").GetComponent<DrawMesh>().waypointMax = 5;
        Assert.Single(spawned());
        Host.Run(0.1f);
        Assert.Equal(2, spawned().Length);
        Assert.False(intro.StartFollow);

        Assert.True(Until(() => intro.StartFollow, 2f));
        Assert.Equal(new[] { "Car", "Bomb", "Bird", "Balloon", "Plane" }, spawned());
        // Spawned objects line up from x = 6 to x = 65, all 15 apart except the car. The bird is
        // raised to y = 3.5.
        Assert.Equal(new[] { 6f, 20f, 35f, 50f, 65f }, objects.Cast<Transform>().Select(t => t.position.x));
        Assert.Equal(3.5f, objects.Find("Bird").position.y);
        Transform ways = objects.Find("Bird/FlyingWaypoints");
        Assert.Equal(new[] { -5f, 5f }, new[] { ways.GetChild(0).localPosition.x, ways.GetChild(1).localPosition.x });
        Transform garbage = GameObject.Find("Garbage").transform;
        // All five markers end up inactive under Garbage once their objects have spawned.
        Assert.Equal(5, garbage.Cast<Transform>().Count(t => t.GetComponent<DrawMesh>() != null && !t.gameObject.activeSelf));
    }

    [Fact]
    public void SnowyObjectsShowOneEvery008sThenTheCameraStarts()
    {
        LoadGame(LevelMode, Snowy, 2);
        Transform objects = GameObject.Find("Objects").transform;
        Func<int> shown = () => objects.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        // Snowy objects are already in the scene and are switched on one at a time. After 0.07 s a
        // second one shows, and all five show by the time the camera starts.
        Assert.Equal(1, shown());
        Host.Run(0.07f);
        Assert.Equal(2, shown());
        FollowWaypoint intro = Camera.main.GetComponent<FollowWaypoint>();
        Assert.False(intro.StartFollow);
        Assert.True(Until(() => intro.StartFollow, 2f));
        Assert.Equal(5, shown());
    }

    // ---------------------------------------------------------------- camera intro

    [Fact]
    public void CameraIntroRunsRightToLeftAlongThePlatformThenFollowsTheCarWithTheGasOn()
    {
        LoadGame(LevelMode, Grass, 2);
        // Camera depth depends on screen shape. At 1024 x 768 it is -43.5, which is 4/3 of
        // -32.625.
        Assert.Equal(-32.625f, Cam.localPosition.z, 3);
        float x = Cam.position.x;
        Assert.True(Until(() =>
        {
            // Fails if the camera ever moves right during the intro. x keeps the last position
            // seen, which must end between 50 and 51.01.
            Assert.True(Cam.position.x <= x);
            x = Cam.position.x;
            return Gas.interactable;
        }, 10f));

        Assert.InRange(x, 50f, 51.01f);
        SmoothFollow2D follow = Cam.GetComponent<SmoothFollow2D>();
        Assert.True(follow.enabled);
        Assert.Same(CarObject.transform, follow.target);
        Assert.Equal(-30.375f, Cam.localPosition.z, 3);
        Assert.True(Gas.GetComponent<EventTrigger>().enabled);
        Assert.True(Manager.tutorial1);

        Host.SetScreen(1024, 768, 0);
        Host.LoadScene("Game");
        Assert.Equal(-43.5f, Cam.localPosition.z, 3);
    }

    // ---------------------------------------------------------------- driving

    [Fact]
    public void DrivingWithTheGasGains55PerSecondUpToTheCapAndEasesBackWhenReleased()
    {
        Play();
        Host.PointerDown(Gas.gameObject);
        Host.Step();
        Assert.True(Car.CarEngineStart);
        float v = CarBody.velocity.x;
        Host.Run(0.5f);
        // With time running at 1.3, 0.5 s of running is 0.65 s of play. At 5.5 per second the
        // speed rises by 3.575, checked to one decimal.
        Assert.Equal(v + 5.5f * 1.3f * 0.5f, CarBody.velocity.x, 1);
        Assert.All(CarObject.GetComponentsInChildren<WheelCollider>(), w => Assert.Equal(1500f, w.motorTorque));

        Host.Run(3f);
        // The top speed lies between 20 and 20.8 m/s. The label shows it as km/h, 20 × 3.6 = 72.
        Assert.InRange(CarBody.velocity.x, 20f, 20.8f);
        Assert.Equal("72 KMH", TextOf("Canvas/speedText"));

        Host.PointerUp(Gas.gameObject);
        Host.Run(1f);
        // One second after release the car must be slower but not stopped.
        Assert.InRange(CarBody.velocity.x, 9f, 19f);
    }

    // ---------------------------------------------------------------- hitting objects

    [Fact]
    public void HittingACarInLevelModeScoresItsPointsShakesTheCameraAndTurnsTheGasOff()
    {
        Play();
        // The {450, 451} range is expected to give exactly 450 points, which the score text, the
        // floating text and the statistics entry must all show.
        Manager.explodedCarsRandomRange = new[] { 450, 451 };
        ExplodedCars target = Object.FindObjectOfType<ExplodedCars>();
        Vector3 start = Cam.GetComponent<CameraScreenRatio>().CameraStartPos;

        Enter(target);

        Assert.Equal("450", TextOf("Canvas/ScorePanel/ScoreValueText"));
        Assert.Equal(" + 450", target.scoreTextMesh.text);
        Assert.Contains("AnimationStart", target.scoreTextAnim.triggers);
        // Entry 0 of explodedTimesNumber is the car type, and the hit count and score are both
        // kept there.
        Assert.Equal(1, Manager.explodedTimesNumber[0].value);
        Assert.Equal(450, Manager.explodedTimesNumber[0].score);
        Assert.True(Cam.GetComponent<CameraShake>().Shake);
        Assert.False(Gas.interactable);
        // Hitting a car pushes the player car at once. Bird hits, checked below, leave it still.
        Assert.NotEqual(Vector3.zero, CarBody.velocity);
        // After the shake the camera must come back to its saved start position within 10 s.
        Assert.True(Until(() => Cam.position == start, 10f));
    }

    [Fact]
    public void HitObjectsActByTypeBombsPushNeighboursAndGoLikeBalloonsPlanesFallThenExplodeBirdsSpareTheCar()
    {
        Play();
        ExplodedBombs bomb = Object.FindObjectOfType<ExplodedBombs>();
        GameObject near = Scenes.Car();
        near.transform.SetParent(GameObject.Find("Objects").transform);
        // The extra car is 3 units from the bomb at x = 20, while the level's car at x = 6 is 14
        // away. Only the near one may move.
        near.transform.position = new Vector3(23, 1, 0);
        // One step lets the new car start up before the blast.
        Host.Step();
        Enter(bomb);
        Assert.NotEqual(Vector3.zero, near.GetComponentInChildren<Rigidbody>().velocity);
        Assert.Equal(Vector3.zero, GameObject.Find("Objects/Car").GetComponentInChildren<Rigidbody>().velocity);
        Host.Run(0.3f);
        Assert.False(bomb.GetComponent<MeshRenderer>().enabled || bomb.GetComponent<Collider>().enabled);
        // A spent bomb first hides and loses its collider, then its holder is moved under Garbage
        // and switched off.
        Assert.True(Until(() => bomb.transform.parent.parent.name == "Garbage", 1.5f));
        Assert.False(bomb.transform.parent.gameObject.activeSelf);
        ExplodedAirBalloon balloon = Object.FindObjectOfType<ExplodedAirBalloon>();
        Enter(balloon);
        Assert.True(Until(() => balloon.transform.parent.parent.name == "Garbage", 1.5f));

        ExplodedAirPlane plane = Object.FindObjectOfType<ExplodedAirPlane>();
        CameraShake shake = Cam.GetComponent<CameraShake>();
        Host.Run(0.6f);
        Enter(plane);
        // The first hit on a plane only makes it fall at 5 units per second, with no shake. The
        // second hit, one second later, explodes it, and entry 4 then counts 2 hits.
        Assert.Equal(new Vector3(0, -5, 0), plane.rb.velocity);
        Assert.False(plane.rb.isKinematic || plane.GetComponent<FlyingMovement>().enabled || shake.Shake);
        Host.Run(1f);
        Enter(plane);
        Assert.True(shake.Shake);
        Assert.Equal(2, Manager.explodedTimesNumber[4].value);

        ExplodedBirds bird = Object.FindObjectOfType<ExplodedBirds>();
        Host.Run(0.6f);
        Enter(bird);
        // A hit bird stops flying and falls, and entry 2 counts it once.
        Assert.False(bird.rb.isKinematic || bird.GetComponent<FlyingMovement>().enabled);
        Assert.Equal(1, Manager.explodedTimesNumber[2].value);
        Assert.Equal(Vector3.zero, CarBody.velocity);
    }

    // ---------------------------------------------------------------- level end

    [Fact]
    public void LevelEndAfterTwoOfFourBombsGivesThreeStarsTheWinPanelAndTheStatistics()
    {
        LoadGame(LevelMode, Grass, 2);
        // Bombs are added before Drive, because the required points are counted during the intro.
        ExplodedBombs[] bombs = FourBombs();
        Drive();
        FinishWith(bombs[0], bombs[1]);

        Assert.Equal(3, FilledStars());
        // The best star count is read back from ObscuredPrefs under this key.
        Assert.Equal(3, ObscuredPrefs.GetInt("Grasslevel1stars"));
        Assert.Equal("You Win!", TextOf("LevelFinish/ResultText"));
        AudioSource clip = Get<AudioSource>("Canvas/LevelFinish");
        Assert.True(clip.isPlaying && clip.clip.name == "win");
        // Two bombs at 60 each give 120. The statistics row for bombs shows 2 hits and 120 points,
        // and it is the only row shown.
        Assert.Equal("120", TextOf("LevelFinish/ScorePanel/ScoreValue"));
        Assert.True(Shown("Canvas/BlackPanel") && Shown("Buttons/nextLevel"));
        Transform rows = Path("Canvas/LevelFinish/Statistics").transform;
        Assert.Equal(new[] { "2", "120" }, new[] { rows.GetChild(1).GetChild(0), rows.GetChild(1).GetChild(2) }.Select(t => t.GetComponent<Text>().text));
        Assert.Equal(new[] { false, true, false, false, false }, rows.Cast<Transform>().Select(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void LevelStarsKeepTheBestAndNoStarIsGameOverWithAnAdEveryMaxNumberFinishes()
    {
        // Three stars are stored in advance, so a one-star finish must leave the stored value at
        // 3.
        Scenes.SetStars("Grass", 2, 3);
        LoadGame(LevelMode, Grass, 2);
        ExplodedBombs[] bombs = FourBombs();
        Drive();
        AdsManager ads = GameObject.Find("AdsManager").GetComponent<AdsManager>();
        // The counter goes from 2 to 3 without an ad. From 3, the Game Over finish shows a video
        // ad and sets the counter back to 0.
        ads.RemainingNumberForShowAds = 2;
        FinishWith(bombs[0]);
        Assert.Equal(1, FilledStars());
        Assert.Equal(3, ObscuredPrefs.GetInt("Grasslevel1stars"));
        Assert.Equal(3, ads.RemainingNumberForShowAds);
        Assert.DoesNotContain("Advertisement.Show video", Host.Log);

        LoadGame(LevelMode, Grass, 2);
        FourBombs();
        Drive();
        FinishWith();
        Assert.Equal(0, FilledStars());
        Assert.Equal("Game Over", TextOf("LevelFinish/ResultText"));
        Assert.Equal("gameOver", Get<AudioSource>("Canvas/LevelFinish").clip.name);
        Assert.False(Shown("Buttons/nextLevel") || Shown("Buttons/statisticsButton"));
        Assert.Contains("Advertisement.Show video", Host.Log);
        Assert.Equal(0, ads.RemainingNumberForShowAds);
    }

    [Fact]
    public void ALevelPlayedAsSoonAsTheGasTurnsOnRequiresThePointsOfAllItsObjects()
    {
        LoadGame(LevelMode, Snowy, 8);
        GameManager m = Manager;
        m.explodedBombsRandomRange = new[] { 100, 101 };
        m.explodedCarsRandomRange = m.explodedBirdsRandomRange = m.explodedAirBalloonRandomRange = m.explodedAirPlaneRandomRange = new[] { 0, 25 };
        Drive();
        // Holding the gas straight away starts the car, and the bomb is hit before anything else.
        Host.PointerDown(Gas.gameObject);
        FinishWith(Bomb); // the earliest hit: the bomb is gone to Garbage 1.3 s later

        Assert.Equal(2, FilledStars()); // 100 of 51 + 4 x 25; without the bomb's 51 it would be 3 stars
    }

    [Fact]
    public void LevelEndsWhenTheCarIsStuckButNeitherStuckNorInWaterOnceOnPlatform2()
    {
        Play();
        StartEngine();
        // After 2 s time is still running at 1.3. The finish panel must appear within one more
        // second once the car counts as stuck.
        Host.Run(2f);
        Assert.Equal(1.3f, Time.timeScale);
        Assert.True(Until(() => Shown("LevelFinish"), 1f));

        Play();
        StartEngine();
        // Drive holds the car still after platform 2, and Water is entered too. Neither stuck nor
        // water may end the level within 3 s.
        Enter("platform2Collider");
        Enter("Water");
        Host.Run(3f);
        Assert.False(Shown("LevelFinish"));
    }

    // ---------------------------------------------------------------- challenge end and rounds

    // The level's bomb gives 1000 (10 in a challenge) and its car, not hit, adds to the required points.
    static void OneBomb(int car = 0)
    {
        GameManager m = Manager;
        m.explodedBombsRandomRange = new[] { 1000, 1001 };
        // The car's range is {car, car + 1}, so its value adds to the required points while the
        // car itself is never hit.
        m.explodedCarsRandomRange = new[] { car, car + 1 };
        m.explodedBirdsRandomRange = m.explodedAirBalloonRandomRange = m.explodedAirPlaneRandomRange = new[] { 0, 0 };
    }

    /// <summary>
    /// Finds whichever bomb is in the scene, the level's own unless more were added.
    /// </summary>
    static ExplodedBombs Bomb { get { return Object.FindObjectOfType<ExplodedBombs>(); } }

    [Fact]
    public void ChallengeLevelWithHalfTheRequiredPointsShowsTheEarnedScoreAndPlaysAnotherLevel()
    {
        LoadGame(ChallengeSinglePlayer, Grass, 2);
        OneBomb(2996); // 501 + 1499 need 20: 10 is half
        Drive();
        FinishWith(Bomb);

        Assert.Equal("10", TextOf("ChallengeNext/earnedScoreValueText"));
        Assert.Equal(10, (int)Info.TemporaryScore);
        // The ChallengeNext panel stays up for at least 2.9 s, closes within the next 0.5 s, and
        // the next level starts with the earned 10 already in the score.
        Host.Run(2.9f);
        Assert.True(Shown("ChallengeNext"));
        Assert.True(Until(() => !Shown("ChallengeNext"), 0.5f));
        Host.Step();
        Assert.Equal("10", TextOf("Canvas/ScorePanel/ScoreValueText"));
    }

    [Fact]
    public void ChallengeLevelBelowHalfKeepsABeatenHighScoreAndOffersTheVideoAdOnceWhenOnline()
    {
        LoadGame(ChallengeSinglePlayer, Grass, 2);
        OneBomb(3200); // 501 + 1601 need 21.02: 10 is below half
        Drive();
        FinishWith(Bomb);
        // Both the score and the high score read 10, the record text shows and no video button
        // appears while offline. The high score is saved and reported.
        Assert.Equal(new[] { "10", "10" }, new[] { "scoreValueText", "highScoreValueText" }.Select(t => TextOf("ScoreTextPanel/" + t)));
        Assert.True(Shown("InfoTexts/recordText") && !Shown("ChallengeFinish/VideoAdsButton"));
        Assert.Equal(10, ObscuredPrefs.GetInt("HighScoreChallengeMode"));
        Assert.Contains("Social.ReportScore 10 YOUR_HIGH_SCORE_LEADERBOARD_ID", Host.Log);

        // Going online and restarting lets the finish offer the rewarded video. The sleep gives
        // the check real time, since Host.Run only advances game time.
        LocalProxy.Online = true;
        FinishMenuManager finish = Get<FinishMenuManager>("Canvas/ChallengeFinish");
        finish.ClickRestartButton();
        Host.Step();
        Drive();
        System.Threading.Thread.Sleep(1000); // real time for the internet check
        FinishWith();
        // A finish with no hits scores 0 and keeps the high score of 10.
        Assert.Equal(new[] { "0", "10" }, new[] { "scoreValueText", "highScoreValueText" }.Select(t => TextOf("ScoreTextPanel/" + t)));
        Assert.True(!Shown("InfoTexts/recordText") && Shown("ChallengeFinish/VideoAdsButton"));

        Get<FinishMenuManager>("Canvas/ChallengeFinish").ClickVideoAdsButton();
        Assert.Contains("Advertisement.Show rewardedVideo", Host.Log);
        Host.Step();
        // Watching the ad sets VideoAdsWatched. The finish after that must not offer the button
        // again.
        Assert.True(Info.VideoAdsWatched);
        Drive();
        FinishWith();
        Assert.False(Shown("ChallengeFinish/VideoAdsButton"));
    }

    [Fact]
    public void ChallengeWithOthersAddsEachRoundToTheRunningScoreReportsItAndPlaysTheNextRound()
    {
        LoadMenu();
        // Starts the multiplayer challenge from the menu. One step loads the Game scene at round
        // 1.
        Object.FindObjectOfType<MenuClickManager>().ChallengeMultiPlayer();
        Host.Step();
        OneBomb();
        Drive();
        Assert.Equal("1 / 5 ", TextOf("RemainingGameUI/gameValueText"));
        FinishWith(Bomb);
        Assert.Equal("10", TextOf("ChallengeNext/earnedScoreValueText"));
        // Each round reports the running total: 10 after round 1 and 20 after round 2.
        Assert.Contains("Nextpeer.ReportScoreForCurrentTournament 10", Host.Log);
        Assert.True(Until(() => !Shown("ChallengeNext"), 4f));
        OneBomb();
        Drive();
        Assert.Equal("2 / 5 ", TextOf("RemainingGameUI/gameValueText"));
        Assert.Equal("10", TextOf("Canvas/ScorePanel/ScoreValueText"));
        FinishWith(Bomb);
        Assert.Contains("Nextpeer.ReportScoreForCurrentTournament 20", Host.Log);
    }

    [Fact]
    public void ChallengeWithOthersSendsTheTotalAfterRound5AndGoesBackToTheMenuAtRound1()
    {
        LoadMenu();
        Object.FindObjectOfType<MenuClickManager>().ChallengeMultiPlayer();
        // Round 5 and a running score of 40 are set before the Game scene loads. The finish
        // reports 40 + 10 = 50, returns to the menu and resets the round to 1 and the score to 0.
        Info.PlayedGameValue = 5;
        Info.TemporaryScore = 40;
        Host.Step();
        OneBomb();
        Drive();
        Assert.Equal("5 / 5 ", TextOf("RemainingGameUI/gameValueText"));
        FinishWith(Bomb);
        Host.Step();
        Assert.Contains("Nextpeer.ReportScoreForCurrentTournament 50", Host.Log);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(1, Info.PlayedGameValue);
        Assert.Equal(0, (int)Info.TemporaryScore);
    }

    // ---------------------------------------------------------------- pause

    static System.Collections.Generic.List<AudioSource> Sources { get { return GameObject.Find("SoundManager").GetComponent<SoundManager>().allAudioSourceThisScene; } }

    [Fact]
    public void PauseByEscapeStopsTimeMutesAllButTheMusicAndExitResumesAt13()
    {
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetInt("music", 1);
        Play();
        Host.PressKey(KeyCode.Escape);
        Host.Step();

        Assert.True(Shown("PauseMenu") && Shown("BlackPanel"));
        Assert.Equal(0f, Time.timeScale);
        // Each source must be muted unless its name is MusicManager.
        Assert.All(Sources, s => Assert.Equal(s.name != "MusicManager", s.mute));
        Get<PauseMenuManager>("Canvas/PauseMenu").ClickExit();
        // Leaving the pause menu restores time to 1.3, not 1.
        Assert.Equal(1.3f, Time.timeScale);
        Assert.False(Shown("PauseMenu") || Shown("BlackPanel"));
        Assert.All(Sources, s => Assert.False(s.mute));
    }

    [Fact]
    public void TheLevelsObjectSoundsFollowTheSoundPrefOnceShownAndThePauseMenu()
    {
        foreach (GameInfo.LevelRegion region in new[] { Grass, Snowy })
        {
            // The sound pref is not set here, so the objects' sounds must be muted once they have
            // been shown in both regions.
            LoadGame(LevelMode, region, 2);
            Assert.True(Until(() => Camera.main.GetComponent<FollowWaypoint>().StartFollow, 2f));
            Assert.All(Object.FindObjectsOfType<ExplodedObjects>(), eo => Assert.True(eo.GetComponent<AudioSource>().mute));
        }

        PlayerPrefs.SetInt("sound", 1);
        Play();
        ExplodedObjects[] objects = Object.FindObjectsOfType<ExplodedObjects>();
        Get<InGameUIManager>("Canvas").ClickPauseButton();
        Assert.All(objects, eo => Assert.True(eo.GetComponent<AudioSource>().mute));
        Get<PauseMenuManager>("Canvas/PauseMenu").ClickExit();
        Assert.All(objects, eo => Assert.False(eo.GetComponent<AudioSource>().mute));
    }

    [Fact]
    public void PauseMenuRestartsAndLeavesWithAnAdEveryMaxNumberTimesAndNeverPausesWithOthers()
    {
        Play();
        AdsManager ads = GameObject.Find("AdsManager").GetComponent<AdsManager>();
        GameManager before = Manager;
        Get<InGameUIManager>("Canvas").ClickPauseButton();
        Host.Step();
        PauseMenuManager pause = Get<PauseMenuManager>("Canvas/PauseMenu");
        pause.ClickSettings();
        Assert.True(Shown("Canvas/Settings"));
        pause.ClickExit();
        Assert.All(Sources, s => Assert.True(s.mute)); // the sound pref is off
        Info.TemporaryScore = 30;
        pause.ClickRestart();
        Host.Step();
        // Restart reloads the scene, so a new GameManager appears and the temporary score goes
        // back to 0. The ad counter must read 1 afterwards.
        Assert.NotSame(before, Manager);
        Assert.Equal(0, (int)Info.TemporaryScore);
        Assert.Equal(1, ads.RemainingNumberForShowAds);

        // With the counter at 3, leaving to the main menu shows a video ad and sets the counter
        // back to 0.
        ads.RemainingNumberForShowAds = 3;
        Get<InGameUIManager>("Canvas").ClickPauseButton();
        Host.Step();
        Get<PauseMenuManager>("Canvas/PauseMenu").ClickMainMenu();
        Host.Step();
        Assert.Contains("Advertisement.Show video", Host.Log);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(0, ads.RemainingNumberForShowAds);

        LoadGame(ChallengeMultiPlayer, Grass, 2);
        // In a multiplayer challenge Escape must not open the pause menu.
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.False(Shown("PauseMenu"));
    }

    // ---------------------------------------------------------------- finish menu

    static FinishMenuManager LevelFinish { get { return Get<FinishMenuManager>("Canvas/LevelFinish"); } }

    [Fact]
    public void FinishMenuNextPlaysTheNextLevelAndAfterTheRegionsLastOpensTheMenuOnTheRegionMenu()
    {
        // Finishing Grass 9 with no hits still allows Next, which loads Grass 10. Drive has to run
        // again after each reload.
        Play(LevelMode, Grass, 9);
        FinishWith();
        LevelFinish.ClickNextButton();
        Host.Step();
        Assert.Equal("GrassLevel10", GameObject.FindWithTag("Level").name);
        Assert.Equal("10", TextOf("LevelValueUI/levelValueText"));

        Drive();
        FinishWith();
        LevelFinish.ClickNextButton();
        Host.Step();
        // After the region's last level the Menu loads and its region menu must appear within 5 s.
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Until(() => Shown("RegionMenu"), 5f));
    }

    [Fact]
    public void FinishMenuShowsStatisticsRestartsLeavesAndAfterTheLastRegionOpensTheMainMenu()
    {
        Play(LevelMode, Snowy, 10);
        FinishWith();
        LevelFinish.ClickStaticticsButton();
        // The statistics view replaces the stars and the score panel.
        Assert.True(!Shown("LevelFinish/Stars") && !Shown("LevelFinish/ScorePanel") && Shown("LevelFinish/Statistics"));
        LevelFinish.ClickLeaderBoardButton();
        Assert.Contains("Social.ShowLeaderboardUI", Host.Log);
        Info.TemporaryScore = 30;
        LevelFinish.ClickRestartButton();
        Host.Step();
        Assert.Equal(0, (int)Info.TemporaryScore);
        Assert.False(Shown("LevelFinish"));

        Drive();
        FinishWith();
        LevelFinish.ClickNextButton();
        Host.Step();
        // After Snowy 10, Next opens the Menu, and 3 s later the main menu shows with no region
        // menu.
        Assert.Equal("Menu", Application.loadedLevelName);
        Host.Run(3f);
        Assert.True(Shown("MainMenu") && !Shown("RegionMenu"));

        Play();
        FinishWith();
        LevelFinish.ClickMenuMainButton();
        Host.Step();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    // ---------------------------------------------------------------- tutorial

    [Fact]
    public void TutorialOnGrass1ShowsTwoHintsEachStoppingTimeUntilItsButtonAndNoneElsewhere()
    {
        LoadGame(LevelMode, Grass, 1);
        // On Grass 1 the first hint shows and time stops at 0.
        Assert.True(Until(() => Shown("Tutorial0"), 10f));
        Assert.Equal(0f, Time.timeScale);
        TutorialClickManager tutorial = Get<TutorialClickManager>("Canvas");
        // Each hint button hides its hint and restores time to 1.3. The second hint comes up one
        // step after the first is closed, and no third hint follows.
        tutorial.ClickTutorialButton(0);
        Assert.False(Shown("Tutorial0"));
        Assert.Equal(1.3f, Time.timeScale);
        Host.Step();
        Assert.True(Shown("Tutorial1"));
        Assert.Equal(0f, Time.timeScale);
        tutorial.ClickTutorialButton(1);
        Host.Run(1f);
        Assert.False(Shown("Tutorial1") || Shown("Tutorial2"));
        Assert.Equal(1.3f, Time.timeScale);

        Play();
        // Grass 2 shows no hint.
        Host.Run(1f);
        Assert.False(Shown("Tutorial0"));
    }

    // ---------------------------------------------------------------- camera by touch

    static Touch Finger(float x, float dx = 0) { return new Touch { position = new Vector2(x, 500), deltaPosition = new Vector2(dx, 0) }; }

    static void Touch(params Touch[] touches)
    {
        // Sets the touches for a single frame. Calling it with no fingers lifts them all.
        Host.SetTouches(touches);
        Host.Step();
    }

    [Fact]
    public void CameraDragsWithOneFinger108PxAUnitWithinBoundsAndZoomsWithTwoWithin45And75()
    {
        Play();
        Host.Run(3f);
        Touch(Finger(500));
        float x = Cam.position.x;
        // Moving the finger from 500 to 392, 108 px to the left, moves the camera 1 unit to the
        // right.
        Touch(Finger(392));
        Assert.Equal(x + 1f, Cam.position.x, 2);
        // A very long drag stops at local x = 100.
        Touch(Finger(-50000));
        Assert.Equal(100f, Cam.localPosition.x);
        Touch();

        // Fingers moving toward each other zoom out to the 75 limit, and moving apart zooms in to
        // 45.
        Touch(Finger(400, 300), Finger(600, -300));
        Assert.Equal(75f, Camera.main.fieldOfView);
        Touch(Finger(100, -400), Finger(900, 400));
        Assert.Equal(45f, Camera.main.fieldOfView);
        // Pinches are ignored while the gas button is selected and while paused, so the view stays
        // at 45.
        EventSystem.current.SetSelectedGameObject(Gas.gameObject);
        Touch(Finger(400, 300), Finger(600, -300));
        EventSystem.current.SetSelectedGameObject(null);
        Get<InGameUIManager>("Canvas").ClickPauseButton();
        Touch(Finger(400, 300), Finger(600, -300));
        Assert.Equal(45f, Camera.main.fieldOfView);
    }

    [Fact]
    public void CameraEasesToKeepTheCarAFifthAcrossAndShakesOnlyForItsDuration()
    {
        Play();
        Host.Run(3f);
        // After 3 s the car sits one fifth of the way across the view.
        Assert.Equal(0.2f, Camera.main.WorldToViewportPoint(CarObject.transform.position).x, 2);
        CameraShake shake = Cam.GetComponent<CameraShake>();
        Enter(Object.FindObjectOfType<ExplodedCars>());
        Assert.Equal(1.5f, shake.Duration);
        // At a time scale of 1.3, a shake lasting 1.5 s of play ends after about 1.15 s of
        // running, which is why it is still on at 1.1 and off at 1.2.
        Host.Run(1.1f);
        Assert.True(shake.Shake);
        Host.Run(0.1f);
        Assert.False(shake.Shake);
    }

    // ---------------------------------------------------------------- car events

    [Fact]
    public void CarInTheWaterSplashesFadesItsEngineWeighs550AndEndsTheGame3sLater()
    {
        Play();
        Enter("Water");
        Assert.True(GameObject.Find("Water/FX_Splash").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Get<AudioSource>("Water").isPlaying);
        // Once in the water the car's mass is 550. By 2.2 s its engine is below half volume.
        Assert.Equal(550f, CarBody.mass);
        Host.Run(2.2f);
        Assert.True(CarObject.GetComponent<AudioSource>().volume < 0.5f);
        Assert.False(Shown("LevelFinish"));
        // 2.2 s of running is 2.86 s of play and 2.4 s is 3.12 s, so the finish shows up after the
        // 3 s mark.
        Host.Run(0.2f);
        Assert.True(Shown("LevelFinish"));
    }

    [Fact]
    public void CarEventsBrickAndFailedFinishStopTheGasPlatform2DrivesOnAndTheDepthsAndWindAct()
    {
        Play(LevelMode, Asphalt, 2);
        // Clearing the callback lets the car move freely and stops the wheels from being forced
        // onto the ground.
        Host.AfterPhysics = null;
        GameObject brick = Scenes.Obj("Brick");
        brick.tag = "Brick";
        // The car enters a BoxCollider child of an object tagged Brick. This turns the gas off and
        // sets the mass to 200.
        Enter(Scenes.Obj("Piece", brick.transform, typeof(BoxCollider)).transform);
        Assert.False(Gas.interactable || Gas.GetComponent<EventTrigger>().enabled);
        Assert.Equal(200f, CarBody.mass);
        // Platform 2 sets the mass to 1, and one step later the car moves at 15 units to the
        // right. FailedFinishCollider plays its sound and puts the mass back to 200.
        Enter("platform2Collider");
        Assert.Equal(1f, CarBody.mass);
        Host.Step();
        Assert.Equal(new Vector3(15, 0, 0), CarBody.velocity);
        Enter("FailedFinishCollider");
        Assert.True(Get<AudioSource>("FailedFinishCollider").isPlaying);
        Assert.Equal(200f, CarBody.mass);

        EllipsoidParticleEmitter wind = GameObject.Find("FX_Wind").GetComponent<EllipsoidParticleEmitter>();
        foreach (WheelCollider wheel in CarObject.GetComponentsInChildren<WheelCollider>())
            wheel.isGrounded = false;
        Host.Run(0.2f);
        Vector3 v = CarBody.velocity;
        Host.Run(0.2f);
        Assert.True(wind.emit);
        Assert.NotEqual(v, CarBody.velocity);
        Host.Run(1.2f);
        v = CarBody.velocity;
        Host.Run(0.2f);
        Assert.False(wind.emit);
        Assert.Equal(v, CarBody.velocity);

        // A car far below the level, at y = -81 and falling, is made kinematic and stopped after
        // one step.
        CarObject.transform.position = new Vector3(40, -81, 0);
        CarBody.velocity = new Vector3(0, -10, 0);
        Host.Step();
        Assert.True(CarBody.isKinematic);
        Assert.Equal(Vector3.zero, CarBody.velocity);
    }
}
