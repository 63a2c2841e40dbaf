/*
 * Drives the Menu scene through its click handlers, key presses and timed steps, and checks which
 * canvases are shown, what the region and level buttons show, which player prefs change and which
 * platform calls reach Host.Log. Stars and prefs are written before LoadMenu or Open, so they are
 * in place when the menu starts. Open jumps straight to a main menu the way a back button does,
 * after setting the region. Until is polled with a time limit and its result is asserted. Some
 * tests also read Time.time around it to measure delays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GUIAnimator;
using Xunit;

public class MenuTests : GameTest
{
    static MenuClickManager Clicks { get { return Get<MenuClickManager>("MenuManager"); } }
    static GameObject Canvas(string path) { return Path("Canvas/" + path); }
    static AudioSource Music { get { return Get<AudioSource>("MusicManager"); } }
    /// <summary>
    /// The click sound comes from the same MenuManager object as the click handlers, while Music
    /// comes from a separate MusicManager object; the settings tests rely on this to tell the two
    /// mutes apart.
    /// </summary>
    static AudioSource ClickSound { get { return Get<AudioSource>("MenuManager"); } }
    /// <summary>
    /// The order here is used to compare "only this menu shown" with the actual active flags, one
    /// entry per menu.
    /// </summary>
    static string[] MainMenus = { "MainMenu", "RegionMenu", "LevelMenu", "ChallengeMenu", "LoadingMenu" };

    static void SetStars(string region, params int[] stars)
    {
        // Levels are numbered from 1, so stars[0] belongs to level 1.
        for (int i = 0; i < stars.Length; i++)
            Scenes.SetStars(region, i + 1, stars[i]);
    }

    static GameObject RegionButton(int n) { return Canvas("RegionMenu/Mask/Panel/" + n); }
    static GameObject LevelButton(int n) { return Canvas("LevelMenu/Mask/LevelButtonsPanel/LevelButton" + n); }
    /// <summary>
    /// Returns the sprite names of the children under the button's Stars object, in child order.
    /// </summary>
    static string[] StarSprites(int n) { return LevelButton(n).transform.Find("Stars").Cast<Transform>().Select(s => s.GetComponent<Image>().sprite.name).ToArray(); }

    /// <summary>Opens a main menu as the back buttons do, after the Menu opened.</summary>
    static GameObject Open(string menu, GameInfo.LevelRegion region = GameInfo.LevelRegion.Grass)
    {
        LoadMenu();
        // The region is set before the back click so that the menu being opened shows that
        // region's values.
        Info.SelectedLevelRegion = region;
        Clicks.BackButtonClick(Canvas(menu));
        return Canvas(menu);
    }

    static void AssertRegionLock(int n, bool unlocked, string lockText)
    {
        GameObject button = RegionButton(n);
        Assert.Equal(unlocked ? "regionUnlocked" : "regionLocked", button.GetComponent<Image>().sprite.name);
        Assert.Equal(unlocked, button.GetComponent<RegionButtonClick>().enabled);
        // An unlocked region shows its first two children and hides the third; a locked one does
        // the reverse.
        Assert.Equal(new[] { unlocked, unlocked, !unlocked }, Enumerable.Range(0, 3).Select(i => button.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(lockText, button.transform.Find("Lock/LockPanel/LockText").GetComponent<Text>().text);
    }

    static void AssertLevelLock(int n, bool locked)
    {
        GameObject button = LevelButton(n);
        Assert.Equal(!locked, button.GetComponent<Button>().interactable);
        Assert.Equal(!locked, button.GetComponent<LevelButtonClick>().enabled);
        Assert.Equal(locked ? "levelLocked" : "levelUnlocked", button.GetComponent<Image>().sprite.name);
        // On a locked level button every child is hidden; on an unlocked one every child is shown.
        Assert.All(button.transform.Cast<Transform>(), c => Assert.Equal(!locked, c.gameObject.activeSelf));
    }

    // ---------------------------------------------------------------- menu screens

    [Fact]
    public void PlayLevelDrivesTheCarOffThenShowsTheRegionMenuAndHidesTheMovingObjects()
    {
        LoadMenu();
        GameObject moving = Path("MovingObjects");
        Transform car = Path("MovingObjects/MenuCar").transform;
        Clicks.PlayLevelClick(Canvas("RegionMenu"));
        Host.Step();
        Assert.Equal(GameInfo.GameMode.LevelMode, Info.SelectedGameMode);
        Assert.False(Canvas("MainMenu").activeSelf);
        // One step after the click the car has started moving: it is past 400 but not yet at 600.
        Assert.InRange(car.position.x, 400.01f, 600f);

        Assert.True(Until(() => car.position.x >= 600, 5f));
        float passed = Time.time;
        Assert.True(Until(() => Canvas("RegionMenu").activeSelf, 2f));
        // The region menu is expected 0.7 to 0.75 seconds after the car reaches 600. At that point
        // the car is back at 400 and the moving objects are hidden.
        Assert.InRange(Time.time - passed, 0.7f, 0.75f);
        Assert.Equal(400f, car.position.x);
        Assert.False(moving.activeSelf);
    }

    [Fact]
    public void ChallengeIsBlockedUntilEveryGrassLevelOneToFiveHasAStar()
    {
        // Grass level 3 has no stars, so the challenge stays blocked even though every other level
        // has three.
        SetStars("Grass", 3, 3, 0, 3, 3, 3, 3, 3, 3, 3);
        LoadMenu();
        GameObject moving = Path("MovingObjects");
        Clicks.PlayChallengeClick(Canvas("ChallengeMenu"));
        Assert.True(Canvas("ChallengeBlock").activeSelf);
        Assert.True(Canvas("MainMenu").activeSelf);
        Clicks.ExitChallengeBlock();
        Assert.False(Canvas("ChallengeBlock").activeSelf);

        // Giving level 3 a single star is enough to lift the block.
        Scenes.SetStars("Grass", 3, 1);
        Clicks.PlayChallengeClick(Canvas("ChallengeMenu"));
        Assert.False(Canvas("ChallengeBlock").activeSelf);
        Assert.True(Until(() => Canvas("ChallengeMenu").activeSelf, 5f));
        Assert.False(moving.activeSelf);
    }

    [Fact]
    public void ChallengeAloneShowsOnlyItsMenu()
    {
        LoadMenu();
        Clicks.ChallengeSinglePlayer(Canvas("LoadingMenu"));
        Assert.Equal(GameInfo.GameMode.ChallengeSinglePlayer, Info.SelectedGameMode);
        // Playing the challenge alone leaves the loading menu as the only main menu shown.
        Assert.Equal(MainMenus.Select(m => m == "LoadingMenu"), MainMenus.Select(m => Canvas(m).activeSelf));
    }

    [Fact]
    public void ChallengeWithOthersStartsTheTournamentAtRoundOneAndLoadsTheGame()
    {
        LoadMenu();
        // These values are set beforehand so the test can see them reset to round 1 and a score of
        // 0.
        Info.PlayedGameValue = 3;
        Info.TemporaryScore = 40;
        Clicks.ChallengeMultiPlayer();
        Host.Step();

        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(GameInfo.GameMode.ChallengeMultiPlayer, Info.SelectedGameMode);
        Assert.Equal(1, Info.PlayedGameValue);
        Assert.Equal(0, (int)Info.TemporaryScore);
        int id = Get<NextpeerManager>("NextpeerManager").GameId;
        // The tournament log line carries the same id that NextpeerManager reports.
        Assert.Contains("Nextpeer.LaunchDashboard: tournament " + id + " starts", Host.Log);
        Assert.Contains("Social.ReportProgress ACHIEVEMENT_MULTIPLAYER_ID 100", Host.Log);
    }

    [Fact]
    public void BackShowsTheMainMenuAndEscapeOpensTheExitDialogOrClosesTheOptions()
    {
        LoadMenu();
        Clicks.PlayLevelClick(Canvas("RegionMenu"));
        Until(() => Canvas("RegionMenu").activeSelf, 5f);
        Clicks.BackButtonClick(Canvas("MainMenu"));
        Assert.Equal(MainMenus.Select(m => m == "MainMenu"), MainMenus.Select(m => Canvas(m).activeSelf));
        Assert.True(Path("MovingObjects").activeSelf);

        Clicks.OptionsClick();
        // With the settings open, Escape only closes them and does not open the exit dialog; a
        // second Escape does.
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.False(Canvas("Settings").activeSelf);
        Assert.False(Canvas("ExitDialog").activeSelf);

        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Canvas("ExitDialog").activeSelf);
    }

    [Fact]
    public void EscapeOnAnotherMenuGoesBackToTheMainMenuWithoutTheExitDialog()
    {
        Open("LevelMenu");
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(MainMenus.Select(m => m == "MainMenu"), MainMenus.Select(m => Canvas(m).activeSelf));
        Assert.False(Canvas("ExitDialog").activeSelf);
    }

    [Fact]
    public void RateLeaderboardAndAchievementsOpenTheStoreAndTheBoards()
    {
        LoadMenu();
        Clicks.RateUsClick();
        Clicks.LeaderboardClick();
        Clicks.AchievementClick();
        // The three calls are logged in click order, so the store URL sits third from the end,
        // followed by the two board calls.
        Assert.StartsWith("Application.OpenURL market://details?id=", Host.Log[Host.Log.Count - 3]);
        Assert.Equal(new[] { "Social.ShowLeaderboardUI", "Social.ShowAchievementsUI" }, Host.Log.Skip(Host.Log.Count - 2));
    }

    [Fact]
    public void SettingsShowThePrefsAndTheLanguageAndUnitButtonsSetThemAndTheChosenColour()
    {
        PlayerPrefs.SetInt("music", 1);
        LoadMenu();
        Clicks.OptionsClick();
        Host.Step();
        GameObject settings = Canvas("Settings");
        Transform panel = settings.transform.Find("Panel");
        Assert.True(settings.activeSelf);
        // Music was set to 1 and shows its switch at x 75 with the on sprite; sound was not set
        // here and shows off at -75.
        Assert.Equal(75f, panel.Find("Music/Switch").localPosition.x);
        Assert.Equal("switchOn", panel.Find("Music/Switch").GetComponent<Image>().sprite.name);
        Assert.Equal(-75f, panel.Find("Sound/Switch").localPosition.x);

        var buttons = settings.GetComponent<TheSettingsButtonsClick>();
        // The colours are read in the order Metric, US, English, Turkish; the chosen button of
        // each pair is green and the other gray.
        System.Func<Color[]> colours = () => new[] { "Unit/Metric", "Unit/US", "Language/English", "Language/Turkish" }.Select(b => panel.Find(b).GetComponent<Image>().color).ToArray();
        buttons.TurkishLangButtonClick();
        buttons.UnitUSButtonClick();
        // Turkish is stored as language 1 and US as unit 1; English and Metric are stored as 0.
        Assert.Equal(1, PlayerPrefs.GetInt("language"));
        Assert.Equal("Turkish", Localization.instance.currentLanguage);
        Assert.Equal("logoTurkish", Get<Image>("Canvas/Logo").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("unit"));
        Assert.Equal(new[] { Color.gray, Color.green, Color.gray, Color.green }, colours());

        buttons.EnglishLangButtonClick();
        buttons.UnitMetricButtonClick();
        Assert.Equal(0, PlayerPrefs.GetInt("language"));
        Assert.Equal("English", Localization.instance.currentLanguage);
        Assert.Equal(0, PlayerPrefs.GetInt("unit"));
        Assert.Equal(new[] { Color.green, Color.gray, Color.green, Color.gray }, colours());

        buttons.ExitButtonClick();
        Assert.False(settings.activeSelf);
    }

    [Fact]
    public void ExitDialogYesQuitsAndNoHidesIt()
    {
        LoadMenu();
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        ExitGame dialog = Get<ExitGame>("Canvas/ExitDialog");
        dialog.ClickResult(1);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.DoesNotContain("Application.Quit", Host.Log);
        dialog.ClickResult(0);
        Assert.Contains("Application.Quit", Host.Log);
    }

    [Fact]
    public void RegionMenuUnlocksAsphaltAt24GrassStarsAndShowsAsphaltsCountOnSnowysLock()
    {
        SetStars("Grass", 3, 3, 3, 3, 3, 3, 2, 2, 1, 1);
        SetStars("Asphalt", 3, 2);
        Open("RegionMenu");
        // Grass: six threes plus 2, 2, 1 and 1 make 24 of 30. Asphalt: 3 and 2 make 5 of 30.
        Assert.Equal(new[] { "24/30", "5/30", "0/30" }, Enumerable.Range(1, 3).Select(n => RegionButton(n).transform.Find("StarsText").GetComponent<Text>().text));
        AssertRegionLock(2, true, "0/24");
        // Snowy stays locked, and its lock text counts Asphalt's 5 stars against 24.
        AssertRegionLock(3, false, "5/24");
    }

    [Fact]
    public void ChoosingAsphaltShowsItsPlatformAndOpensTheLevelMenu()
    {
        SetStars("Grass", 3, 3, 3, 3, 3, 3, 3, 3, 3, 3);
        GameObject regionMenu = Open("RegionMenu");
        Host.Click(RegionButton(2));
        Assert.Equal(GameInfo.LevelRegion.Asphalt, Info.SelectedLevelRegion);
        // Only the second child of PlatformTypes, the one for Asphalt, is left shown.
        Assert.Equal(new[] { false, true, false }, Path("PlatformTypes").transform.Cast<Transform>().Select(p => p.gameObject.activeSelf));
        Assert.True(Canvas("LevelMenu").activeSelf);
        Assert.False(regionMenu.activeSelf);
        Assert.Contains("Social.ReportProgress ACHIEVEMENT_ASPHALT_ID 100", Host.Log);
    }

    [Fact]
    public void LevelMenuShowsStarsAndLocksTheLevelAfterOneWithoutStars()
    {
        SetStars("Grass", 2);
        Open("LevelMenu");
        Assert.Equal("1", TextOf("Canvas/LevelMenu/LevelValueText"));
        // Two stars on level 1 fill the first two star images and leave the third empty.
        Assert.Equal(new[] { "starFilled", "starFilled", "starEmpty" }, StarSprites(1));
        AssertLevelLock(2, false);
        Assert.Equal(new[] { "starEmpty", "starEmpty", "starEmpty" }, StarSprites(2));
        // Level 2 is open because level 1 has stars; level 3 is locked because level 2 has none.
        AssertLevelLock(3, true);
    }

    [Fact]
    public void ChoosingALevelKeepsItAndShowsTheLoadingMenu()
    {
        SetStars("Grass", 1);
        GameObject levelMenu = Open("LevelMenu");
        // One star on level 1 is enough to make the level 2 button clickable.
        Host.Click(LevelButton(2));
        Assert.Equal(2, Info.SelectedLevel);
        Assert.True(Canvas("LoadingMenu").activeSelf);
        Assert.False(levelMenu.activeSelf);
    }

    [Fact]
    public void LoadingMenuLoadsTheGame()
    {
        Open("LoadingMenu");
        // The level is chosen only after the loading menu is open, and the game scene is still
        // expected within one second.
        Info.SelectedLevel = 1;
        Assert.True(Until(() => Application.loadedLevelName == "Game", 1f));
    }

    [Fact]
    public void MenuOpensOnTheRegionMenuAfterARegionsLastLevelAndClearsTheFlag()
    {
        LoadMenu();
        Info.MaxLevelMenu = true;
        // The flag is set and the menu reloaded, so the new menu reads it on start and clears it.
        Host.LoadScene("Menu");
        Host.Step();
        Assert.False(Info.MaxLevelMenu);
        Assert.False(Canvas("MainMenu").activeSelf);
        Assert.True(Until(() => Canvas("RegionMenu").activeSelf, 5f));
        Assert.Equal(GameInfo.GameMode.LevelMode, Info.SelectedGameMode);
    }

    [Fact]
    public void MenuMotionMovesCloudsWheelsPanelsFlagAndLogo()
    {
        PlayerPrefs.SetInt("dil", 1);
        LoadMenu();
        Transform flag = Canvas("Flag").transform;
        var shown = new int[6];
        for (int i = 0; i < shown.Length; i++)
        {
            // Sampled every 0.07 seconds, exactly one flag child is shown, cycling through 2, 3,
            // 1.
            Host.Step(0.07f);
            shown[i] = flag.Cast<Transform>().Select((f, n) => f.gameObject.activeSelf ? n : -1).Single(n => n >= 0);
        }
        Assert.Equal(new[] { 2, 3, 1, 2, 3, 1 }, shown);

        Transform clouds = Path("MovingObjects/Clouds").transform;
        float x = clouds.GetChild(1).position.x;
        Host.Step(0.5f);
        // The second cloud moves 100 units left in 0.5 seconds; one second later the first cloud
        // is expected at x 1100.
        Assert.Equal(x - 100f, clouds.GetChild(1).position.x, 3);
        Host.Step(1f);
        Assert.Equal(1100f, clouds.GetChild(0).position.x);

        Transform wheel = Path("MovingObjects/MenuCar/Wheels").transform.GetChild(0);
        Quaternion turned = wheel.localRotation;
        Host.Step(0.1f);
        // The angle is taken relative to the earlier rotation, so the starting tilt cancels out.
        // eulerAngles reports it in the 0 to 360 range.
        Assert.Equal(290f, (Quaternion.Inverse(turned) * wheel.localRotation).eulerAngles.x, 1);
        Assert.Equal(new Color(0.3f, 0.8f, 0.3f), Get<WheelAnimMainMenu>("MovingObjects/MenuCar/Wheels").particleMat.GetColor("_EmisColor"));

        Assert.Equal(1.05f, GUIAnimSystem.Instance.m_GUISpeed);
        Assert.False(GUIAnimSystem.Instance.m_AutoAnimation);
        Get<animKontrol>("Canvas").bolgeSecmeMoveIN();
        Assert.True(Canvas("RegionMenu").activeSelf);
        GUIAnimSystem.Instance.m_GUISpeed = 1f;
        // The GUI speed and auto animation are reset to other values, and one step after
        // AnimKontrolOyun is added they are expected back at 1.05 and off.
        GUIAnimSystem.Instance.m_AutoAnimation = true;
        var oyun = new GameObject("GameCanvas").AddComponent<AnimKontrolOyun>();
        // Both panels start inactive through Hidden, so basariliCalis must be what activates them.
        oyun.basariliPanel = new[] { Hidden("Next"), Hidden("Black") };
        Host.Step();
        Assert.Equal(1.05f, GUIAnimSystem.Instance.m_GUISpeed);
        Assert.False(GUIAnimSystem.Instance.m_AutoAnimation);
        oyun.basariliCalis();
        Assert.All(oyun.basariliPanel, p => Assert.True(p.gameObject.activeSelf));

        var logo = new GameObject("OldLogo", typeof(RectTransform), typeof(Image)).AddComponent<logoKontrol>();
        logo.tr = new Sprite { name = "tr" };
        logo.en = new Sprite { name = "en" };
        // The first step starts the new logo script; within the next 0.35 seconds its sprite must
        // follow the "dil" pref, and must follow it again after the pref changes.
        Host.Step();
        Host.Step(0.35f);
        Assert.Equal("tr", logo.GetComponent<Image>().sprite.name);
        PlayerPrefs.SetInt("dil", 0);
        Host.Step(0.35f);
        Assert.Equal("en", logo.GetComponent<Image>().sprite.name);
    }

    // ---------------------------------------------------------------- rules

    [Theory]
    [InlineData(new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 0 }, "27/24")]
    [InlineData(new[] { 3, 3, 3, 2, 2, 2, 2, 2, 2, 2 }, "23/24")]
    public void RegionStaysLockedWithALevelWithoutStarsOrUnder24Stars(int[] grass, string lockText)
    {
        SetStars("Grass", grass);
        Open("RegionMenu");
        AssertRegionLock(2, false, lockText);
    }

    [Fact]
    public void LevelLockFollowsThePreviousLevelsStarsOfTheRegionAndHoldsOnReopening()
    {
        SetStars("Grass", 3, 3, 3);
        SetStars("Asphalt", 3, 0, 2);
        Open("LevelMenu", GameInfo.LevelRegion.Asphalt);
        // The back clicks leave the level menu and return to it, to show that the Asphalt state
        // holds on reopening.
        Clicks.BackButtonClick(Canvas("RegionMenu"));
        Clicks.BackButtonClick(Canvas("LevelMenu"));
        Assert.Equal("2", TextOf("Canvas/LevelMenu/LevelValueText"));
        Assert.Equal(new[] { "starFilled", "starFilled", "starFilled" }, StarSprites(1));
        AssertLevelLock(2, false);
        AssertLevelLock(3, true);
        // Asphalt stars 3, 0, 2: level 2 is open after a 3, level 3 is locked after a 0, level 4
        // is open after a 2, and level 5 is locked because level 4 has no stars.
        AssertLevelLock(4, false);
        AssertLevelLock(5, true);
    }

    [Theory]
    [InlineData("Music", 1)]
    [InlineData("Music", 0)]
    [InlineData("Sound", 1)]
    [InlineData("Sound", 0)]
    public void SettingsSwitchFlipsItsPrefAndMutesOnlyItsSources(string row, int before)
    {
        PlayerPrefs.SetInt("music", before);
        PlayerPrefs.SetInt("sound", before);
        LoadMenu();
        Clicks.OptionsClick();
        Host.Step();
        var buttons = Get<TheSettingsButtonsClick>("Canvas/Settings");
        if (row == "Music")
            buttons.MusicButtonClick();
        else
            buttons.SoundButtonClick();

        // Both prefs start at before, and only the clicked row flips. The clicked source is muted
        // exactly when its switch ends up off; the other source stays muted exactly when before
        // was 0. Example: Music with before 1 leaves music at 0, the switch at -75, Music muted
        // and the click sound unmuted.
        bool on = before == 0;
        Transform sw = Canvas("Settings/Panel/" + row + "/Switch").transform;
        Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt(row.ToLower()));
        Assert.Equal(on ? 75f : -75f, sw.localPosition.x);
        Assert.Equal(on ? "switchOn" : "switchOff", sw.GetComponent<Image>().sprite.name);
        Assert.Equal(on ? "switchBackOn" : "switchBackOff", sw.parent.GetComponent<Image>().sprite.name);
        Assert.Equal(row == "Music" ? !on : before == 0, Music.mute);
        Assert.Equal(row == "Sound" ? !on : before == 0, ClickSound.mute);
    }

    [Fact]
    public void LanguageChangeSkipsAMenuManagerWithoutALogo()
    {
        LoadMenu();
        // With the logo removed, changing the language must still apply.
        Get<MenuManager>("MenuManager").logo = null;
        Clicks.OptionsClick();
        Host.Step();
        Get<TheSettingsButtonsClick>("Canvas/Settings").TurkishLangButtonClick();
        Assert.Equal("Turkish", Localization.instance.currentLanguage);
    }

    static GEAnim Hidden(string name)
    {
        // The object is made inactive before the GEAnim is added, so any later active state comes
        // from the script under test.
        var go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<GEAnim>();
    }
}
