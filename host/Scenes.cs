// The scenes of the game, built in code as Unity's scene files would hold them: the objects,
// names, tags, components and serialized fields that the scripts look up, with blank
// placeholders for art. The host example and the tests load them through Host.
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GUIAnimator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The index order matters: it is cast to GameInfo.LevelRegion for each region button, and it
    /// orders the platforms and ground materials.
    /// </summary>
    public static readonly string[] Regions = { "Grass", "Asphalt", "Snowy" };

    /// <summary>Registers the build list: index 0 a blank start scene, "Menu" 1, "Game" 2, then the level scenes.</summary>
    public static void Register()
    {
        Host.RegisterScene("Start", () => { });
        Host.RegisterScene("Menu", BuildMenu);
        Host.RegisterScene("Game", BuildGame);
        // Adds 30 level scenes, named "GrassLevel1" through "SnowyLevel10".
        foreach (string region in Regions)
            for (int level = 1; level <= 10; level++)
            {
                string r = region;
                // A for loop shares one variable across iterations, so without this copy every
                // lambda would see level 11 once the loop ends.
                int n = level;
                Host.RegisterScene(region + "Level" + level, () => BuildLevel(r, n));
            }
    }

    // ---------------------------------------------------------------- helpers

    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        // SetParent with false keeps the local transform, so positions set afterwards are taken as
        // given.
        var go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject UI(string name, Transform parent, params Type[] components)
    {
        // RectTransform comes first, so it replaces the plain Transform when the object is
        // created.
        var types = new List<Type> { typeof(RectTransform) };
        types.AddRange(components);
        var go = new GameObject(name, types.ToArray());
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Returns the object so the call can wrap a construction inline.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject ButtonObject(string name, Transform parent)
    {
        return UI(name, parent, typeof(Image), typeof(Button));
    }

    /// <summary>
    /// Fields are reached by name through Host.SetField, so a renamed field fails only when the
    /// scene is built.
    /// </summary>
    static void Set(object target, string field, object value) { Host.SetField(target, field, value); }

    static T Art<T>(string name) where T : UnityEngine.Object, new()
    {
        // A blank asset carrying only its name; code that compares sprite names, such as
        // "starFilled", sees these names.
        return new T { name = name };
    }

    static Vector3 At(float x, float y, float z = 0f) { return new Vector3(x, y, z); }

    // The managers live through scene loads (a scene's second copy destroys itself), and the event system.
    static void Managers()
    {
        // GameInfo is paired with TestSetGameInfo, and the ads manager gets a maxNumber of 3.
        Obj("GameInfo", null, typeof(GameInfo), typeof(TestSetGameInfo));
        Obj("SoundManager", null, typeof(SoundManager));
        Obj("MusicManager", null, typeof(AudioSource), typeof(MusicManager));
        Set(Obj("AdsManager").AddComponent<AdsManager>(), "maxNumber", 3);
        Obj("NextpeerManager", null, typeof(NextpeerManager));
        Obj("EventSystem", null, typeof(EventSystem), typeof(PhysicalDragThreshold));
    }

    static GameObject[] Stars(Transform parent, string name)
    {
        Transform stars = UI(name, parent).transform;
        // The container is not returned; callers reach it as a star's parent, as BuildGame does
        // for the finish panel.
        return new[] { UI("Star1", stars, typeof(Image)), UI("Star2", stars, typeof(Image)), UI("Star3", stars, typeof(Image)) };
    }

    // ---------------------------------------------------------------- Menu (build index 1)

    static void BuildMenu()
    {
        Managers();
        GameObject menuManagerObject = Obj("MenuManager", null, typeof(AudioSource));
        MenuManager menuManager = menuManagerObject.AddComponent<MenuManager>();
        MenuClickManager click = menuManagerObject.AddComponent<MenuClickManager>();

        GameObject moving = Obj("MovingObjects");
        GameObject clouds = Obj("Clouds", moving.transform, typeof(CloudAnimation));
        for (int i = 0; i < 3; i++)
            Obj("Cloud" + (i + 1), clouds.transform).transform.position = At(100 + 400 * i, 500);
        GameObject menuCar = Obj("MenuCar", moving.transform);
        menuCar.transform.position = At(400, 100);
        menuCar.transform.rotation = Quaternion.Euler(0, 90, 0);
        WheelAnimMainMenu wheels = Obj("Wheels", menuCar.transform).AddComponent<WheelAnimMainMenu>();
        wheels.particleMat = Art<Material>("smoke");
        wheels.greenSmoke = new Color(0.3f, 0.8f, 0.3f);
        Obj("WheelFront", wheels.transform);
        Obj("WheelBack", wheels.transform);

        GameObject platformTypes = Obj("PlatformTypes");
        foreach (string region in Regions)
            Hidden(Obj(region + "Platform", platformTypes.transform));

        Transform canvas = UI("Canvas", null).transform;
        animKontrol anim = canvas.gameObject.AddComponent<animKontrol>();
        menuManager.logo = UI("Logo", canvas, typeof(Image)).GetComponent<Image>();
        menuManager.enLogoSprite = Art<Sprite>("logoEnglish");
        menuManager.trLogoSprite = Art<Sprite>("logoTurkish");

        GameObject flag = UI("Flag", canvas);
        var frames = new GameObject[4];
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i] = UI("Frame" + (i + 1), flag.transform, typeof(Image));
            // Only Frame1 starts visible.
            frames[i].SetActive(i == 0);
        }
        flag.AddComponent<bayrakAnim>().bayrakAnimler = frames;

        GameObject mainMenu = UI("MainMenu", canvas, typeof(GEAnim));
        foreach (string b in new[] { "PlayButton", "ChallengeButton", "OptionsButton", "RateButton", "LeaderboardButton", "AchievementButton" })
            ButtonObject(b, mainMenu.transform);

        // The main menu is the only menu left visible at start.
        GameObject regionMenu = Hidden(UI("RegionMenu", canvas, typeof(GEAnim)));
        GameObject levelMenu = Hidden(UI("LevelMenu", canvas, typeof(GEAnim)));
        GameObject challengeMenu = Hidden(UI("ChallengeMenu", canvas, typeof(GEAnim)));
        ButtonObject("SinglePlayerButton", challengeMenu.transform);
        ButtonObject("MultiPlayerButton", challengeMenu.transform);
        GameObject loadingMenu = Hidden(UI("LoadingMenu", canvas, typeof(GameSceneLoading)));
        Label("LoadingText", loadingMenu.transform, "Loading...");

        // Region menu: buttons "Mask/Panel/1..3" as CheckRegionMenu finds them.
        Transform panel = UI("Panel", UI("Mask", regionMenu.transform).transform).transform;
        var regionStars = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // Child order is read by index elsewhere: Name 0, StarsText 1, Lock 2. Inside Lock,
            // LockPanel holds LockIcon 0 and LockText 1.
            GameObject button = ButtonObject((i + 1).ToString(), panel);
            RegionButtonClick regionClick = button.AddComponent<RegionButtonClick>();
            Set(regionClick, "levelMenuObject", levelMenu);
            Set(regionClick, "regionMenuObject", regionMenu);
            // Index i becomes enum value i, so Grass is 0, Asphalt 1 and Snowy 2.
            Set(regionClick, "RegionName", (GameInfo.LevelRegion)i);
            Set(regionClick, "platformTypeParent", platformTypes);
            Label("Name", button.transform, Regions[i]);
            regionStars[i] = Label("StarsText", button.transform, "0/30");
            GameObject lockPanel = UI("LockPanel", UI("Lock", button.transform).transform);
            UI("LockIcon", lockPanel.transform, typeof(Image));
            Label("LockText", lockPanel.transform, "0/24");
            // Hides the Lock object, the LockPanel's parent, so only the Grass button shows as
            // open.
            if (i == 0)
                lockPanel.transform.parent.gameObject.SetActive(false);
        }
        CheckRegionMenu checkRegion = regionMenu.AddComponent<CheckRegionMenu>();
        Set(checkRegion, "lockedButtonSprite", Art<Sprite>("regionLocked"));
        Set(checkRegion, "unlockedButtonSprite", Art<Sprite>("regionUnlocked"));
        Set(checkRegion, "regionStarsText", regionStars);

        // Level menu: child 0 / child 0 holds the level buttons; LevelValueText beside it.
        Transform levelButtons = UI("LevelButtonsPanel", UI("Mask", levelMenu.transform).transform).transform;
        for (int i = 1; i <= 10; i++)
        {
            GameObject button = ButtonObject("LevelButton" + i, levelButtons);
            LevelButtonClick levelClick = button.AddComponent<LevelButtonClick>();
            Set(levelClick, "loadingMenuObject", loadingMenu);
            Set(levelClick, "levelMenuObject", levelMenu);
            // levelIndex is 1-based, from 1 to 10; each button holds Stars first and then Number.
            Set(levelClick, "levelIndex", i);
            Stars(button.transform, "Stars");
            Label("Number", button.transform, i.ToString());
        }
        // Added after the Mask, so the Mask stays child 0 of the level menu.
        Label("LevelValueText", levelMenu.transform, "1");
        CheckLevelMenu checkLevel = levelMenu.AddComponent<CheckLevelMenu>();
        Set(checkLevel, "emptyStarSprite", Art<Sprite>("starEmpty"));
        Set(checkLevel, "filledStarSprite", Art<Sprite>("starFilled"));
        Set(checkLevel, "lockedRegionButtonSprite", Art<Sprite>("levelLocked"));
        Set(checkLevel, "unlockedRegionButtonSprite", Art<Sprite>("levelUnlocked"));

        GameObject settings = Hidden(SettingsPanel(canvas, false));
        GameObject exitDialog = Hidden(UI("ExitDialog", canvas, typeof(ExitGame)));
        ButtonObject("YesButton", exitDialog.transform);
        ButtonObject("NoButton", exitDialog.transform);
        GameObject challengeBlock = Hidden(UI("ChallengeBlock", canvas));
        Label("InfoText", challengeBlock.transform, "Win a star on Grass levels 1-5");

        // Order of menuMainObjects: main, region, level, challenge, loading.
        Set(click, "menuMainObjects", new[] { mainMenu, regionMenu, levelMenu, challengeMenu, loadingMenu });
        Set(click, "menuOtherObjects", new[] { settings, exitDialog, challengeBlock });
        Set(click, "movingGameObjectsParent", moving);
        Set(click, "platformTypeParent", platformTypes);

        anim.anaMenu = new[] { mainMenu.GetComponent<GEAnim>() };
        anim.bolgeSecme = new[] { regionMenu.GetComponent<GEAnim>() };
        anim.levelMenu = new[] { levelMenu.GetComponent<GEAnim>() };
        anim.challengeMenu = new[] { challengeMenu.GetComponent<GEAnim>() };
        // No shared menus; the settings panel gets its GEAnim here rather than in SettingsPanel.
        anim.ortakMenu = new GEAnim[0];
        anim.ayarlarOBJ = settings.AddComponent<GEAnim>();
    }

    // The settings panel: music, sound, unit and language rows as SettingsControlling reads them.
    static GameObject SettingsPanel(Transform canvas, bool inGame)
    {
        // In the menu the rows sit under Settings/Panel below a title; in the game they sit
        // directly under Settings.
        GameObject settings = UI("Settings", canvas);
        Transform rows = settings.transform;
        if (!inGame)
        {
            Label("Title", rows, "Settings");
            rows = UI("Panel", rows).transform;
        }
        foreach (string row in new[] { "Music", "Sound" })
            ButtonObject("Switch", UI(row, rows, typeof(Image)).transform).transform.localPosition = At(-75, 0);
        Transform unit = UI("Unit", rows).transform;
        ButtonObject("Metric", unit);
        ButtonObject("US", unit);
        Transform language = UI("Language", rows).transform;
        ButtonObject("English", language);
        ButtonObject("Turkish", language);
        SettingsControlling control = settings.AddComponent<SettingsControlling>();
        // Both sprite pairs are ordered off then on, matching the colors gray then green.
        Set(control, "switchButtonSprite", new[] { Art<Sprite>("switchOff"), Art<Sprite>("switchOn") });
        Set(control, "switchButtonBackgroundSprite", new[] { Art<Sprite>("switchBackOff"), Art<Sprite>("switchBackOn") });
        Set(control, "settingButtonsColors", new[] { Color.gray, Color.green });
        control.InGameSettingsMenu = inGame;
        settings.AddComponent<TheSettingsButtonsClick>();
        return settings;
    }

    // ---------------------------------------------------------------- Game (build index 2)

    public static readonly string[] ExplodedTypes = { "ExplodedCars", "ExplodedBombs", "ExplodedBirds", "ExplodedAirBalloon", "ExplodedAirPlane" };

    public static void BuildGame()
    {
        Managers();
        // SpawnLevel sits under SceneObjects.
        Obj("SpawnLevel", Obj("SceneObjects").transform);
        Obj("Garbage");
        Obj("cameraTarget2");

        // Platform 1 runs to x 30, the gap (water) to x 58, platform 2 to the wall at x 95.
        GameObject platform = Obj("Platform", null, typeof(MeshRenderer), typeof(PlatformBuilder), typeof(CameraStopPosition), typeof(RegionFeaturesForPlatform));
        platform.tag = "platform";
        CameraStopPosition stop = platform.GetComponent<CameraStopPosition>();
        // The camera bounds span x from -10 to 100 and y from -5 to 30.
        stop.left = -10;
        stop.right = 100;
        stop.down = -5;
        stop.up = 30;
        GameObject waypoints = Obj("Waypoints", platform.transform);
        // The children are created in the order 330, 170, 0, so child 0 is the waypoint farthest
        // along x, at local height 16. Waypoint is added after they exist.
        foreach (float x in new[] { 330f, 170f, 0f })
            Obj("Waypoint" + x, waypoints.transform).transform.localPosition = At(x, 16);
        waypoints.AddComponent<Waypoint>();
        RegionFeaturesForPlatform features = platform.GetComponent<RegionFeaturesForPlatform>();
        // The region effects are hidden and not parented to the platform.
        Set(features, "leafRainParticleObject", Hidden(Obj("LeafRain", null, typeof(ParticleSystem))));
        Set(features, "snowyParticleObject", Hidden(Obj("Snow", null, typeof(ParticleSystem))));
        // Program sends this collider when the car lands; the water at x 44 lies between the gap's
        // edges at 30 and 58.
        Obj("platform2Collider", null, typeof(BoxCollider)).transform.position = At(58, 0);
        Obj("FailedFinishCollider", null, typeof(BoxCollider), typeof(AudioSource)).transform.position = At(100, -20);
        Obj("Water", null, typeof(BoxCollider), typeof(AudioSource)).transform.position = At(44, -10);

        // Canvas.
        Transform canvas = UI("Canvas", null).transform;
        GameObject scorePanel = UI("ScorePanel", canvas);
        Label("ScoreValueText", scorePanel.transform, "0");
        Label("speedText", canvas, "0 KMH");
        GameObject gas = ButtonObject("GasButton", canvas);
        // Off until the camera intro ends; Program waits for it to turn on.
        gas.GetComponent<Button>().interactable = false;
        // Program's PointerDown and PointerUp on this button stand for holding and releasing the
        // gas.
        gas.AddComponent<EventTrigger>();
        GameObject pauseButton = ButtonObject("PauseButton", canvas);
        GameObject levelValueUI = Hidden(UI("LevelValueUI", canvas));
        Label("levelValueText", levelValueUI.transform);
        GameObject remainingGameUI = Hidden(UI("RemainingGameUI", canvas));
        Label("gameValueText", remainingGameUI.transform);
        GameObject windPanel = Hidden(UI("WindPanel", canvas));
        UI("WindDirectionImage", windPanel.transform, typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(50, 20);
        GameObject blackPanel = Hidden(UI("BlackPanel", canvas, typeof(Image)));

        GameObject pauseMenu = Hidden(UI("PauseMenu", canvas, typeof(GEAnim)));
        foreach (string b in new[] { "ResumeButton", "RestartButton", "MainMenuButton", "SettingsButton" })
            ButtonObject(b, pauseMenu.transform);
        GameObject settings = Hidden(SettingsPanel(canvas, true));
        PauseMenuManager pause = pauseMenu.AddComponent<PauseMenuManager>();
        Set(pause, "blackPanel", blackPanel);
        Set(pause, "settingsMenu", settings);

        // Children in order: Stars, ResultText, Buttons, ScorePanel, Statistics. Program finds all
        // of them by name except the score value, which it takes by index.
        GameObject levelFinish = Hidden(UI("LevelFinish", canvas, typeof(AudioSource), typeof(GEAnim)));
        GameObject[] finishStars = Stars(levelFinish.transform, "Stars");
        Label("ResultText", levelFinish.transform).gameObject.AddComponent<UILocalize>();
        Transform finishButtons = UI("Buttons", levelFinish.transform).transform;
        foreach (string b in new[] { "restart", "mainMenu", "nextLevel", "statisticsButton", "leaderboard" })
            ButtonObject(b, finishButtons);
        GameObject finishScore = UI("ScorePanel", levelFinish.transform);
        Label("ScoreLabel", finishScore.transform, "Score");
        Label("ScoreValue", finishScore.transform, "0");
        GameObject levelStatistics = Hidden(StatisticsPanel(levelFinish.transform));
        // The Stars container is passed, reached as Star1's parent.
        FinishMenu(levelFinish, finishStars[0].transform.parent.gameObject, finishScore, levelStatistics);

        GameObject challengeFinish = Hidden(UI("ChallengeFinish", canvas, typeof(AudioSource), typeof(GEAnim)));
        Transform infoTexts = UI("InfoTexts", challengeFinish.transform).transform;
        Transform scoreTextPanel = UI("ScoreTextPanel", infoTexts).transform;
        Label("scoreValueText", scoreTextPanel, "0");
        Label("highScoreValueText", scoreTextPanel, "0");
        Label("recordText", infoTexts, "New record!");
        Hidden(ButtonObject("VideoAdsButton", challengeFinish.transform));
        // The challenge finish has no statistics panel; its scoreTextPanel serves as the score
        // panel.
        FinishMenu(challengeFinish, infoTexts.gameObject, scoreTextPanel.gameObject, null);

        GameObject challengeNext = Hidden(UI("ChallengeNext", canvas, typeof(AudioSource), typeof(GEAnim)));
        Label("earnedScoreValueText", challengeNext.transform, "0");
        // Unlike the level statistics, this panel stays active.
        GameObject challengeStatistics = StatisticsPanel(challengeNext.transform);

        var tutorials = new GameObject[3];
        for (int i = 0; i < 3; i++)
            tutorials[i] = Hidden(UI("Tutorial" + i, canvas, typeof(Image)));
        canvas.gameObject.AddComponent<TutorialClickManager>();
        InGameUIManager uiManager = canvas.gameObject.AddComponent<InGameUIManager>();
        Set(uiManager, "blackPanel", blackPanel);
        Set(uiManager, "pauseMenu", pauseMenu);
        AnimKontrolOyun anim = canvas.gameObject.AddComponent<AnimKontrolOyun>();
        // Empty in-game list; dokunma uses Tutorial0's animation.
        anim.oyunIcı = new GEAnim[0];
        anim.bitisMenuLevel = new[] { levelFinish.GetComponent<GEAnim>() };
        anim.bitisMenuSonsuz = new[] { challengeFinish.GetComponent<GEAnim>() };
        anim.PauseMenu = new[] { pauseMenu.GetComponent<GEAnim>() };
        // The success animation drives both the next panel and the black panel.
        anim.basariliPanel = new[] { challengeNext.GetComponent<GEAnim>(), blackPanel.AddComponent<GEAnim>() };
        anim.ayarlarOBJ = settings.AddComponent<GEAnim>();
        anim.dokunma = tutorials[0].AddComponent<GEAnim>();

        // The car: CarControl looks up its particles beside it, under the same parent.
        GameObject carRoot = Obj("PlayerCar");
        GameObject car = Obj("Car", carRoot.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource));
        car.tag = "playerCar";
        // Its height of 1 is the ground line for Program's scripted physics; the level objects on
        // platform 1 use the same y.
        car.transform.position = At(0, 1);
        Obj("Body", Obj("chassis", car.transform).transform, typeof(BoxCollider));
        GameObject carBody = Obj("CarBody", car.transform, typeof(MeshFilter), typeof(MeshRenderer));
        var wheelColliders = new WheelCollider[4];
        var wheelMeshes = new Transform[4];
        string[] wheelNames = { "FL", "FR", "RL", "RR" };
        for (int i = 0; i < 4; i++)
        {
            GameObject wheel = Obj("Wheel" + wheelNames[i], car.transform, typeof(WheelCollider));
            // Front wheels (FL, FR) are at x 1.2 and rear wheels at -1.2; even indices are at z
            // 0.8. For example, i = 3 (RR) gives (-1.2, -0.4, -0.8).
            wheel.transform.localPosition = At(i < 2 ? 1.2f : -1.2f, -0.4f, i % 2 == 0 ? 0.8f : -0.8f);
            wheelColliders[i] = wheel.GetComponent<WheelCollider>();
            wheelColliders[i].sprungMass = 400;
            wheelMeshes[i] = Obj("WheelMesh" + wheelNames[i], car.transform).transform;
        }
        car.AddComponent<EasySuspension>();
        Transform particles = Obj("Particles", carRoot.transform).transform;
        Obj("FX_Wind", particles, typeof(EllipsoidParticleEmitter));
        Obj("FX_Splash", particles, typeof(ParticleSystem));
        Obj("FX_Rnd", particles, typeof(ParticleSystem), typeof(AudioSource));
        Obj("FX_Explosion", particles, typeof(ParticleSystem));
        CarControl control = car.AddComponent<CarControl>();
        control.car = new CarSettings { torque = 1500, maxVelocitySpeed = 20, lowestVelocitySpeed = 8, startVelocitySpeed = 8 };
        control.explosionForceMin = 50;
        control.explosionForceMax = 100;
        control.explosionRadiusMin = 5;
        control.explosionRadiusMax = 10;
        control.upwardsModifier = 1;
        control.forceMode = ForceMode.Force;
        Set(control, "wheelColliders", wheelColliders);
        Set(control, "wheelMeshes", wheelMeshes);
        Set(control, "com", At(0, -0.6f));
        // SpeedType is a non-public nested enum, so it is found by reflection and set to its "KPH"
        // member; Enum.Parse throws if either is missing.
        Set(control, "speedTypeEnum", Enum.Parse(typeof(CarControl).GetNestedType("SpeedType", System.Reflection.BindingFlags.NonPublic), "KPH"));
        Set(control, "carBodyMeshGameObject", carBody);
        // Meshes and materials are paired by index: red then blue.
        Set(control, "carMeshes", new[] { Art<Mesh>("carRed"), Art<Mesh>("carBlue") });
        Set(control, "carMaterials", new[] { Art<Material>("paintRed"), Art<Material>("paintBlue") });

        // The camera rig: the pan anchor first, then the camera that runs the intro.
        GameObject rig = Obj("CameraRig");
        Obj("CameraAnchor", rig.transform);
        GameObject camera = Obj("Camera", rig.transform, typeof(Camera), typeof(SmoothFollow2D), typeof(CameraScreenRatio), typeof(FollowWaypoint), typeof(CameraShake));
        camera.tag = "MainCamera";
        // The intro starts at x 100, past the wall at 95, and Program prints this position.
        camera.transform.localPosition = At(100, 5);
        // Following stays off during the intro.
        camera.GetComponent<SmoothFollow2D>().enabled = false;
        // Slow enough that the intro ends after GameManager counts the required points (5 s in): no object is hit before.
        Set(camera.GetComponent<FollowWaypoint>(), "speedX", 6f);
        Set(camera.GetComponent<FollowWaypoint>(), "speedY", 1f);
        rig.AddComponent<TouchCameraMove>();

        // The managers of the game, on one object as GameManager and GameCreator find each other.
        GameObject managerObject = Obj("GameManager", null, typeof(AudioSource));
        GameManager manager = managerObject.AddComponent<GameManager>();
        Set(manager, "levelFinishUI", levelFinish);
        Set(manager, "challengeFinishUI", challengeFinish);
        Set(manager, "challengeNextUI", challengeNext);
        Set(manager, "blackPanel", blackPanel);
        Set(manager, "pauseMenuUI", pauseMenu);
        Set(manager, "levelModeStatisticsPanel", levelStatistics);
        Set(manager, "challengeModeStatisticsPanel", challengeStatistics);
        Set(manager, "filledStarSprite", Art<Sprite>("starFilled"));
        // The order is gameOver clip then win clip.
        Set(manager, "levelFinishAudioClip", new[] { Art<AudioClip>("gameOver"), Art<AudioClip>("win") });
        Set(manager, "uiManager", uiManager);
        // Each type gets two numbers, the smaller first.
        manager.explodedCarsRandomRange = new[] { 400, 600 };
        manager.explodedBombsRandomRange = new[] { 300, 500 };
        manager.explodedBirdsRandomRange = new[] { 200, 300 };
        manager.explodedAirBalloonRandomRange = new[] { 300, 400 };
        manager.explodedAirPlaneRandomRange = new[] { 500, 800 };
        // One entry per exploded type, in ExplodedTypes order with only typeName set, the same
        // order as the statistics rows.
        manager.explodedTimesNumber = Array.ConvertAll(ExplodedTypes, t => new ExplodedTimesNumber { typeName = t });
        manager.RemainingGameUI = remainingGameUI;
        manager.tutorialGameObjects = tutorials;
        GameCreator creator = managerObject.AddComponent<GameCreator>();
        // Empty, so the creator has no region level list from here.
        Set(creator, "regionLevels", new RegionLevels[0]);
        Set(creator, "windUIPanelGameObject", windPanel);
        Set(creator, "levelValueUI", levelValueUI);
        Set(creator, "remainingGameUI", remainingGameUI);
        Set(creator, "pauseButtonInGame", pauseButton);
        // One ground material per region in Regions order, for example "GrassGround".
        Set(creator, "regionMaterial", Array.ConvertAll(Regions, r => Art<Material>(r + "Ground")));
    }

    static void FinishMenu(GameObject panel, GameObject stars, GameObject score, GameObject statistics)
    {
        FinishMenuManager finish = panel.AddComponent<FinishMenuManager>();
        // 10 matches the ten levels each region registers.
        Set(finish, "maxLevel", 10);
        Set(finish, "starsPanel", stars);
        Set(finish, "scorePanel", score);
        Set(finish, "statisticsPanel", statistics);
    }

    // One row a type of exploding object: count, icon, points.
    static GameObject StatisticsPanel(Transform parent)
    {
        GameObject panel = UI("Statistics", parent);
        foreach (string type in ExplodedTypes)
        {
            // Rows are named like "ExplodedCarsRow", with children Count 0, Icon 1 and Points 2.
            Transform row = UI(type + "Row", panel.transform).transform;
            Label("Count", row, "0");
            UI("Icon", row, typeof(Image));
            Label("Points", row, "0");
        }
        return panel;
    }

    // ---------------------------------------------------------------- level scenes

    /// <summary>
    /// A level: Grass and Asphalt place their objects by DrawMesh markers for LevelCreator;
    /// Snowy holds them hidden for ExplodedObjectsCreate. A car and a bomb stand on platform 1,
    /// a bird, a balloon and a plane fly over the gap.
    /// </summary>
    static void BuildLevel(string region, int level)
    {
        GameObject root = Obj(region + "Level" + level);
        root.tag = "Level";
        Transform objects = Obj("Objects", root.transform).transform;
        // The car (x 6) and bomb (x 20) stand before the ramp end at 30; the bird (35) and balloon
        // (50) are over the gap, and the plane (65) is past x 58.
        var layout = new[]
        {
            new { make = (Func<GameObject>)Car, x = 6f, y = 1f },
            new { make = (Func<GameObject>)Bomb, x = 20f, y = 1f },
            new { make = (Func<GameObject>)Bird, x = 35f, y = 3.5f },
            new { make = (Func<GameObject>)Balloon, x = 50f, y = 6f },
            new { make = (Func<GameObject>)Plane, x = 65f, y = 3.5f },
        };
        bool markers = region != "Snowy";
        foreach (var item in layout)
        {
            if (markers)
            {
                GameObject prefab = Host.Prefab(item.make);
                // The marker takes the prefab's name and world position.
                GameObject marker = Obj(prefab.name, objects, typeof(DrawMesh));
                marker.transform.position = At(item.x, item.y);
                DrawMesh draw = marker.GetComponent<DrawMesh>();
                draw.spawnObject = prefab;
                // Only Bird and Plane build a FlyingWaypoints child; waypointMax 2 matches their
                // two waypoints.
                draw.isFlying = prefab.transform.FindChild("FlyingWaypoints") != null;
                draw.waypointMax = 2;
            }
            else
            {
                // Built directly in the scene, placed at world position, then deactivated.
                GameObject placed = item.make();
                placed.transform.SetParent(objects, false);
                placed.transform.position = At(item.x, item.y);
                placed.SetActive(false);
            }
        }
        // The creator component is added last, after all objects are in place.
        if (markers)
            root.AddComponent<LevelCreator>();
        else
            root.AddComponent<ExplodedObjectsCreate>();
    }

    // An exploding object: its body (the script, body, collider and sound), "Other" with the
    // explosion particle and the floating score text, and for flying ones two waypoints.
    static GameObject Exploding<T>(string name, bool flying) where T : ExplodedObjects
    {
        GameObject root = Obj(name);
        // Body is child 0 and Other child 1, then FlyingWaypoints for flyers; Balloon and Plane
        // reach Body by index 0. Program prints the root's name, stripping "(Clone)".
        GameObject body = Obj("Body", root.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(MeshRenderer));
        body.tag = "explodedObject";
        Transform other = Obj("Other", root.transform).transform;
        Obj("Explosion", other, typeof(ParticleSystem));
        GameObject scoreText = Obj("scoreText", Obj("scoreTextParent", other).transform, typeof(TextMesh), typeof(Animator), typeof(MeshRenderer));
        // The floating score text sits 2 units above, under Other/scoreTextParent.
        scoreText.transform.localPosition = At(0, 2);
        T script = body.AddComponent<T>();
        Set(script, "explosionForceMin", 200f);
        Set(script, "explosionForceMax", 400f);
        Set(script, "explosionRadiusMin", 8f);
        Set(script, "explosionRadiusMax", 12f);
        Set(script, "forceMode", ForceMode.Force);
        if (flying)
        {
            // A flyer's body is kinematic, moving between waypoints 2 units either side of the
            // root at speed 1.
            body.GetComponent<Rigidbody>().isKinematic = true;
            Transform ways = Obj("FlyingWaypoints", root.transform).transform;
            Obj("WaypointA", ways).transform.localPosition = At(-2, 0);
            Obj("WaypointB", ways).transform.localPosition = At(2, 0);
            body.AddComponent<FlyingMovement>().speed = 1;
        }
        return root;
    }

    /// <summary>The exploding objects, as the level scenes hold them (the tests add more).</summary>
    public static GameObject Car() { return Exploding<ExplodedCars>("Car", false); }
    public static GameObject Bomb() { return Exploding<ExplodedBombs>("Bomb", false); }

    public static GameObject Balloon()
    {
        GameObject balloon = Exploding<ExplodedAirBalloon>("Balloon", false);
        // A balloon has no waypoints, so its marker is not flying, yet its body is still
        // kinematic.
        balloon.transform.GetChild(0).GetComponent<Rigidbody>().isKinematic = true;
        return balloon;
    }

    public static GameObject Bird()
    {
        GameObject bird = Exploding<ExplodedBirds>("Bird", true);
        // The wings hang under the Body, child 0.
        Obj("Wings", bird.transform.GetChild(0), typeof(Animation));
        return bird;
    }

    public static GameObject Plane()
    {
        GameObject plane = Exploding<ExplodedAirPlane>("Plane", true);
        Transform body = plane.transform.GetChild(0);
        Obj("Hull", body);
        Obj("Propeller", body, typeof(Animator));
        return plane;
    }

    /// <summary>Sets a level's stars as the game keeps them ("Grass", level 1 is "Grasslevel0stars").</summary>
    public static void SetStars(string region, int level, int stars)
    {
        // The level is stored zero-based with lower-case "level": Snowy level 3 becomes
        // "Snowylevel2stars". It is stored through ObscuredPrefs rather than PlayerPrefs.
        ObscuredPrefs.SetInt(region + "level" + (level - 1) + "stars", stars);
    }
}
