// The start: does the Unity player's part on the engine stand-in. It loads the scenes, runs
// the frames, plays the physics engine's part (the ramp, gravity, landing, triggers, bodies
// coming to rest) and plays one session as a user would, printing what the game shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Plays one session in order: menu, Grass region, level 1, play to the finish, back to the
    /// menu, then the region and level menus again. Scenes.Register runs first because LoadScene
    /// finds the Menu builder by name.
    /// </summary>
    static void Main()
    {
        Host.Echo = false;
        Scenes.Register();
        PlayerPrefs.SetInt("music", 1);
        PlayerPrefs.SetInt("sound", 1);

        Host.LoadScene("Menu");
        Host.Step();
        Transform canvas = GameObject.Find("Canvas").transform;
        Say("Menu opens: logo " + canvas.Find("Logo").GetComponent<Image>().sprite.name + ", language " + Localization.instance.currentLanguage);

        var menu = UnityEngine.Object.FindObjectOfType<MenuClickManager>();
        menu.PlayLevelClick(canvas.Find("RegionMenu").gameObject);
        // Frames are stepped until the region menu is active, for at most 5 s (300 frames of 1/60
        // s). A timeout is not reported; the next lines simply run.
        Until(() => canvas.Find("RegionMenu").gameObject.activeSelf, 5f);
        ShowRegionMenu(canvas);

        // Panel child "1" is the first region button, which Scenes builds for Regions[0], Grass.
        Host.Click(canvas.Find("RegionMenu/Mask/Panel/1").gameObject);
        ShowLevelMenu(canvas);

        Host.Click(canvas.Find("LevelMenu/Mask/LevelButtonsPanel/LevelButton1").gameObject);
        Say("Level 1 chosen: " + canvas.Find("LoadingMenu/LoadingText").GetComponent<Text>().text);
        Until(() => Application.loadedLevelName == "Game", 1f);
        Host.Step();
        Say("Game: level " + Text("LevelValueUI/levelValueText") + " of " + GameInfo().SelectedLevelRegion + ", score " + Text("ScorePanel/ScoreValueText"));

        PlayLevel();
        Host.Step();

        var finish = GameObject.Find("LevelFinish");
        // A star counts as shown when its Image holds any sprite. ScorePanel child 1 is
        // ScoreValue, because Scenes adds ScoreLabel first.
        Say("Level finished: " + finish.transform.Find("Stars").Cast<Transform>().Count(s => s.GetComponent<Image>().sprite != null) + " stars, \""
            + finish.transform.Find("ResultText").GetComponent<Text>().text + "\", score " + finish.transform.Find("ScorePanel").GetChild(1).GetComponent<Text>().text);
        // Rows are named after the exploded types plus "Row", so "ExplodedCarsRow" prints as
        // "ExplodedCars". Child 0 is Count and child 2 is Points. Inactive rows are skipped.
        foreach (Transform row in finish.transform.Find("Statistics"))
            if (row.gameObject.activeSelf)
                Say("  " + row.name.Replace("Row", "") + ": " + row.GetChild(0).GetComponent<Text>().text + " hit, " + row.GetChild(2).GetComponent<Text>().text + " points");

        finish.GetComponent<FinishMenuManager>().ClickMenuMainButton();
        Host.Step();
        Host.Step();
        // The canvas is looked up again because the one held so far belonged to the Game scene.
        canvas = GameObject.Find("Canvas").transform;
        Say("Back in the " + Application.loadedLevelName);
        UnityEngine.Object.FindObjectOfType<MenuClickManager>().PlayLevelClick(canvas.Find("RegionMenu").gameObject);
        Until(() => canvas.Find("RegionMenu").gameObject.activeSelf, 5f);
        ShowRegionMenu(canvas);
        Host.Click(canvas.Find("RegionMenu/Mask/Panel/1").gameObject);
        ShowLevelMenu(canvas);

        int problems = Host.Log.Count(l => l.StartsWith("Exception") || l.StartsWith("Error"));
        Say(problems == 0 ? "Session over, no exception logged." : "Session over, " + problems + " exceptions or errors logged.");
    }

    /// <summary>
    /// Stands in for the physics engine during one level through a callback on Host.AfterPhysics.
    /// It then drives the intro, two tutorial hints and the gas button, and clears the callback
    /// once LevelFinish appears. The callback's locals keep their values between frames.
    /// </summary>
    static void PlayLevel()
    {
        GameObject car = GameObject.FindWithTag("playerCar");
        var control = car.GetComponent<CarControl>();
        var body = car.GetComponent<Rigidbody>();
        var wheels = car.GetComponentsInChildren<WheelCollider>();
        Collider platform2 = GameObject.Find("platform2Collider").GetComponent<Collider>();
        Vector3 start = car.transform.position;
        // Holds the objects already triggered, so an object that stays in range is not hit again
        // on every frame.
        var entered = new System.Collections.Generic.HashSet<ExplodedObjects>();
        bool launched = false, landed = false;

        // The physics engine's part: the car waits at the start until its engine runs, leaves the
        // ramp at x 30, falls, lands on platform 2 and stops at its wall; hit objects come to rest.
        Host.AfterPhysics = () =>
        {
            Vector3 p = car.transform.position, v = body.velocity;
            // Until the engine runs, the car is put back at its start position each frame.
            if (!control.CarEngineStart)
                p = start;
            // The first frame at or past x 30 sets an upward speed of 10, once only.
            if (!launched && p.x >= 30f)
            {
                launched = true;
                v.y = 10f;
            }
            if (launched && !landed)
            {
                // At a 1/60 s step each frame takes about 0.16 off the vertical speed, so an
                // upward speed of 10 turns to falling after about 61 frames.
                v.y -= 9.81f * Time.deltaTime;
                // The v.y check keeps a car that is still rising from counting as landed.
                if (p.x >= 58f && p.y <= start.y && v.y < 0f)
                {
                    landed = true;
                    car.SendMessage("OnTriggerEnter", platform2);
                }
            }
            bool grounded = !launched || landed;
            if (grounded)
            {
                p.y = start.y;
                v.y = 0f;
            }
            if (landed && p.x >= 95f)
            {
                p.x = 95f;
                v = Vector3.zero;
            }
            foreach (WheelCollider wheel in wheels)
                wheel.isGrounded = grounded;
            car.transform.position = p;
            body.velocity = v;

            foreach (ExplodedObjects eo in UnityEngine.Object.FindObjectsOfType<ExplodedObjects>())
            {
                Vector3 o = eo.transform.position;
                // A trigger is faked by closeness: less than 2 apart in x and 3 in y, and only
                // while the object's collider is enabled.
                if (!entered.Contains(eo) && Math.Abs(o.x - p.x) < 2f && Math.Abs(o.y - p.y) < 3f && eo.GetComponent<Collider>().enabled)
                {
                    entered.Add(eo);
                    // The score is read before and after the message, so the printed line shows
                    // what that hit added.
                    string before = Text("ScorePanel/ScoreValueText");
                    car.SendMessage("OnTriggerEnter", eo.GetComponent<Collider>());
                    Say("The car hits the " + eo.transform.parent.name.Replace("(Clone)", "") + ": score " + before + " -> " + Text("ScorePanel/ScoreValueText")
                        + (eo.scoreTextMesh != null && !string.IsNullOrEmpty(eo.scoreTextMesh.text) ? " (" + eo.scoreTextMesh.text.Trim() + ")" : ""));
                }
            }
            foreach (Rigidbody rb in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
                if (rb != body)
                    rb.velocity = rb.velocity.magnitude < 0.2f ? Vector3.zero : rb.velocity * 0.9f;
        };

        Camera camera = Camera.main;
        GameObject gas = GameObject.Find("GasButton");
        Say("Camera intro starts at x " + camera.transform.position.x.ToString("0"));
        // The gas button turning interactable marks the end of the camera intro.
        Until(() => gas.GetComponent<Button>().interactable, 20f);
        Say("Intro over: camera follows the car at z " + camera.transform.localPosition.z.ToString("0.###") + ", gas button on");

        var tutorial = UnityEngine.Object.FindObjectOfType<TutorialClickManager>();
        for (int hint = 0; hint < 2; hint++)
        {
            Until(() => GameObject.Find("Tutorial" + hint) != null, 1f);
            Say("Tutorial hint " + hint + " shows, time scale " + Time.timeScale);
            tutorial.ClickTutorialButton(hint);
            Host.Step();
        }

        Say("Gas held down");
        Host.PointerDown(gas);
        Until(() => launched, 10f);
        Say("Off the ramp at " + Text("speedText"));
        Until(() => GameObject.Find("LevelFinish") != null, 30f);
        Host.PointerUp(gas);
        Host.AfterPhysics = null;
    }

    /// <summary>
    /// Follows the layout Scenes builds: child 1 is StarsText, and child 2 is Lock, whose active
    /// state means locked. Lock/LockPanel/LockText holds the stars needed.
    /// </summary>
    static void ShowRegionMenu(Transform canvas)
    {
        Transform panel = canvas.Find("RegionMenu/Mask/Panel");
        Say("Region menu: " + string.Join(", ", Enumerable.Range(0, 3).Select(i =>
        {
            Transform button = panel.GetChild(i);
            return Scenes.Regions[i] + " " + button.GetChild(1).GetComponent<Text>().text
                + (button.GetChild(2).gameObject.activeSelf ? " locked (" + button.GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text + ")" : " open");
        })));
    }

    static void ShowLevelMenu(Transform canvas)
    {
        Transform levels = canvas.Find("LevelMenu/Mask/LevelButtonsPanel");
        Say("Level menu of region " + canvas.Find("LevelMenu/LevelValueText").GetComponent<Text>().text + ": " + string.Join(", ", Enumerable.Range(0, 3).Select(i =>
        {
            Transform button = levels.GetChild(i);
            if (!button.GetComponent<Button>().interactable)
                return "level " + (i + 1) + " locked";
            // "starFilled" is the name Scenes gives CheckLevelMenu's filled sprite.
            int stars = button.Find("Stars").Cast<Transform>().Count(s => s.GetComponent<Image>().sprite.name == "starFilled");
            return "level " + (i + 1) + " open with " + stars + " stars";
        })) + ", ...");
    }

    static GameInfo GameInfo() { return GameObject.Find("GameInfo").GetComponent<GameInfo>(); }

    static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

    static void Say(string line) { Console.WriteLine(line); }

    // Steps frames until the condition holds, for at most the given real seconds.
    static void Until(Func<bool> condition, float seconds)
    {
        // The condition is checked before each step, and t grows by 1/60 per step, so 5 s allows
        // about 300 frames.
        for (float t = 0f; t < seconds && !condition(); t += 1f / 60f)
            Host.Step();
    }
}
