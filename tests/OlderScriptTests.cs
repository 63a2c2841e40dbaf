/*
 * Tests the car, settings, fuel, garage, gauge and scenery scripts by filling in their public or
 * named fields on bare objects, then stepping time or sending trigger messages and checking
 * physics values, panel displays, saved prefs and which objects are shown. Car builds a minimal
 * car with four wheel colliders and one shared wheel mesh. Rows builds a settings panel for both
 * settings scripts and Shown reads it back as one comparable string. Fuel resets the host and
 * reloads with saved fuel prefs, so one test can run several fuel scenarios in turn.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class OlderScriptTests : GameTest
{
    /// <summary>
    /// This shares HelperScriptTests.Obj, so components are added in the same order as there.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, params Type[] types) { return HelperScriptTests.Obj(name, parent, types); }

    static Collider Col(string tag)
    {
        // The object is named after its tag, which keeps the two the same.
        GameObject go = Obj(tag, null, typeof(BoxCollider));
        go.tag = tag;
        return go.GetComponent<Collider>();
    }

    static arabaKontrol Car()
    {
        GameObject go = Obj("Car", null, typeof(Rigidbody));
        arabaKontrol car = go.AddComponent<arabaKontrol>();
        var w = Enumerable.Range(0, 4).Select(i => Obj("Wheel" + i, go, typeof(WheelCollider)).GetComponent<WheelCollider>()).ToArray();
        // The wheels are assigned in creation order: the two front wheels, then the two rear
        // wheels. All four mesh fields share one transform.
        car.onSol = w[0]; car.onSag = w[1]; car.arkaSol = w[2]; car.arkaSag = w[3];
        car.onSolT = car.onSagT = car.arkaSolT = car.arkaSagT = Obj("WheelMesh").transform;
        car.aracozellik = new aracOzellik { tork = 100 };
        car.yavaslamaHizi = 50;
        return car;
    }

    [Fact]
    public void ArabaKontrolStopsAtOneOrLessAndGoesAgainAtThreeATenthLater()
    {
        arabaKontrol car = Car();
        Rigidbody rb = car.GetComponent<Rigidbody>();
        Host.Step();
        // After one step the car is moving at 3 on x.
        Assert.Equal(3f, rb.velocity.x);
        rb.velocity = new Vector3(0.5f, 0, 0);
        Host.Step();
        // A speed of 0.5 counts as stopped: all constraints are frozen and x velocity is set to 0.
        // After 0.15 seconds the car is released at 3 again, with -70 torque on the rear left
        // wheel.
        Assert.Equal(RigidbodyConstraints.FreezeAll, rb.constraints);
        Assert.Equal(0f, rb.velocity.x);
        Host.Run(0.15f);
        Assert.Equal(RigidbodyConstraints.None, rb.constraints);
        Assert.Equal(3f, rb.velocity.x);
        Assert.Equal(-70f, car.arkaSol.motorTorque, 3);
    }

    [Fact]
    public void ArabaKontrolBrakesOnceAndANitroZoneBoostsOnlyAStoppedCar()
    {
        GameObject camera = Obj("Camera", null, typeof(Camera), typeof(MotionBlur));
        // The camera's motion blur starts off, so the nitro boost can be seen turning it on.
        camera.tag = "MainCamera";
        camera.GetComponent<MotionBlur>().enabled = false;
        arabaKontrol car = Car();
        car.frenButon = Obj("Brake", null, typeof(Image), typeof(Button), typeof(EventTrigger)).GetComponent<Button>();
        Rigidbody rb = car.GetComponent<Rigidbody>();
        Collider nitro = Col("nitroZone");
        Host.Step();
        car.frenBasildi();
        Host.SetAxis("Vertical", -1);
        Host.Step();
        // With the brake pressed and the vertical axis at -1, the rear right wheel gets the full
        // tork of 100 and the front left wheel a brake torque of 50, the value of yavaslamaHizi.
        Assert.Equal(100f, car.arkaSag.motorTorque);
        Assert.Equal(50f, car.onSol.brakeTorque);
        Assert.False(car.frenButon.interactable || car.frenButon.GetComponent<EventTrigger>().enabled);
        Host.SetAxis("Vertical", 0);
        Host.Step();
        Assert.Equal(0f, car.onSol.brakeTorque);
        // While the car is still moving the nitro zone does nothing. Once velocity is zero, the
        // zone boosts the car to 5 on x within 0.2 seconds.
        car.SendMessage("OnTriggerStay", nitro);
        Assert.False(car.nitro);
        rb.velocity = Vector3.zero;
        Host.Step();
        car.SendMessage("OnTriggerStay", nitro);
        Host.Run(0.2f);
        Assert.Equal(5f, rb.velocity.x);
        Assert.True(camera.GetComponent<MotionBlur>().enabled);
    }

    // The rows music, sound (a switch each), unit and language (two buttons each).
    static GameObject Rows(string name, GameObject parent, Type script)
    {
        GameObject panel = Obj(name, parent);
        foreach (string row in new[] { "Music", "Sound", "Unit", "Language" })
        {
            GameObject r = Obj(row, panel, typeof(Image));
            Obj("A", r, typeof(Image), typeof(Button));
            Obj("B", r, typeof(Image), typeof(Button));
        }
        // ayarlarKontrol goes on the parent and ayarlarOyun on the panel, which is why the tests
        // later fetch them from different objects.
        MonoBehaviour s = (MonoBehaviour)(script == typeof(ayarlarKontrol) ? parent : panel).AddComponent(script);
        // Index 0 is named "off" and index 1 "on"; Shown reads these names back.
        Host.SetField(s, "acikKapaliSprite", new[] { new Sprite { name = "off" }, new Sprite { name = "on" } });
        Host.SetField(s, "panelSprite", new[] { new Sprite(), new Sprite() });
        Host.SetField(s, "aktif", Color.green);
        return panel;
    }

    // Music and sound switches (x and sprite), then the chosen unit and language button.
    static string Shown(GameObject panel)
    {
        Transform p = panel.transform;
        // Format: x position plus sprite name for the music and sound switches, then "0" when the
        // first button of the unit or language row is green and "1" otherwise. For example,
        // "75on,-75off,1,0" means music on, sound off, the second unit button and the first
        // language button.
        return string.Join(",", new[] { 0, 1 }.Select(i => p.GetChild(i).GetChild(0).localPosition.x + p.GetChild(i).GetChild(0).GetComponent<Image>().sprite.name)
            .Concat(new[] { 2, 3 }.Select(i => p.GetChild(i).GetChild(0).GetComponent<Image>().color == Color.green ? "0" : "1")));
    }

    [Fact]
    public void AyarlarPanelsShowTheSamePrefsAndAyarlarOyunMutesTheMusic()
    {
        PlayerPrefs.SetInt("muzik", 1);
        PlayerPrefs.SetInt("birim", 1);
        AudioSource click = Obj("menuKontrol", null, typeof(AudioSource)).GetComponent<AudioSource>();
        AudioSource music = Obj("muzik", null, typeof(AudioSource)).GetComponent<AudioSource>();
        GameObject ayarlar = Obj("Ayarlar");
        Obj("Title", ayarlar);
        GameObject menu = Rows("Panel", ayarlar, typeof(ayarlarKontrol));
        GameObject game = Rows("Settings", Obj("Pause", Obj("Canvas", null, typeof(AudioSource))), typeof(ayarlarOyun));
        Host.Step();
        // With only muzik and birim set to 1, both panels are expected to show the same reading
        // after the first step.
        Assert.Equal("75on,-75off,1,0", Shown(menu));
        Assert.Equal("75on,-75off,1,0", Shown(game));
        game.GetComponent<ayarlarOyun>().muzikBasildi();
        game.GetComponent<ayarlarOyun>().sesBasildi();
        // Toggling music and sound on the in-game panel mutes the music source.
        Assert.True(music.mute);
        ayarlarKontrol kontrol = ayarlar.GetComponent<ayarlarKontrol>();
        kontrol.metrikBasildi();
        kontrol.turkceBasildi();
        // After one step, changes made through the menu's script also appear on the in-game panel.
        Host.Step();
        Assert.Equal("-75off,75on,0,1", Shown(menu));
        Assert.Equal("-75off,75on,0,1", Shown(game));
        Assert.Equal("Turkish", Localization.instance.currentLanguage);
        Assert.True(click.isPlaying);
        kontrol.carpiBasildi();
        Assert.False(ayarlar.activeSelf);
    }

    // Menu (build index 1) holds the two texts; the fuel object lives through the load.
    static benzinSistemi Fuel(int? secondsAway, float timer, int fuel)
    {
        // The reset clears the previous scenario, so a second Fuel call in the same test starts
        // from nothing.
        Host.Reset();
        Host.RegisterScene("Start", () => { });
        Host.RegisterScene("Menu", () => { Obj("benzinText", null, typeof(Text)); Obj("zamanText", null, typeof(Text)); });
        if (secondsAway != null)
            PlayerPrefs.SetString("sonZaman", DateTime.Now.AddSeconds(-secondsAway.Value).ToString());
        PlayerPrefs.SetFloat("timer", timer);
        PlayerPrefs.SetInt("benzin", fuel);
        benzinSistemi b = Obj("Benzin").AddComponent<benzinSistemi>();
        b.maxBenzin = 10;
        b.maxZaman = 100;
        Host.LoadScene("Menu");
        Host.Step();
        return b;
    }

    [Fact]
    public void BenzinSistemiCountsFuelWhileAwayAndByTheTimerAndSavesOnQuit()
    {
        benzinSistemi b = Fuel(270, 100, 9);
        Assert.Equal(11, PlayerPrefs.GetInt("benzin"));
        // Trace: 270 seconds away with 100 left on the timer spends two whole 100-second periods
        // and 70 more. Fuel goes from 9 to 11 and the timer to about 30. The pref then drops to
        // the maximum of 10 within 0.25 seconds.
        Assert.InRange(b.timer, 27.5f, 30f);
        Host.Run(0.25f);
        Assert.Equal(10, PlayerPrefs.GetInt("benzin"));

        b = Fuel(40, 45, 2);
        // Here 40 seconds away with 45 on the timer leaves 5 seconds and no new fuel. When those
        // seconds run out, fuel rises to 3 and the timer restarts near 100.
        Assert.Equal(2, PlayerPrefs.GetInt("benzin"));
        Assert.InRange(b.timer, 2.5f, 5f);
        Assert.StartsWith("00 : 0", TextOf("zamanText"));
        Host.Run(5f);
        Assert.Equal("3/10", TextOf("benzinText"));
        Assert.InRange(b.timer, 93f, 100f);
        Application.Quit();
        // The quit is expected to save the current timer and the current time.
        Assert.Equal(b.timer, PlayerPrefs.GetFloat("timer"));
        Assert.InRange((DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("sonZaman"))).TotalSeconds, 0, 2);
    }

    [Fact]
    public void BenzinSistemiFirstStartCountsNoTimeAwayAndRunsItsTimer()
    {
        benzinSistemi b = Fuel(null, 30, 8);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
        // With no saved time, no exception is logged. Only the load time comes off the 30-second
        // timer, and one second later the fuel is still 8.
        Assert.InRange(b.timer, 28.5f, 30f);
        Host.Run(1f);
        Assert.Equal("8/10", TextOf("benzinText"));
        Assert.InRange(b.timer, 27.5f, 28.8f);
    }

    [Fact]
    public void GarajSistemiChoosesLeftAndRightWithinTheList()
    {
        GameObject[] cars = Enumerable.Range(0, 3).Select(i => Obj("Car" + i)).ToArray();
        foreach (GameObject c in cars)
            c.SetActive(false);
        garajSistemi garage = Obj("Garage").AddComponent<garajSistemi>();
        garage.araclar = cars;
        Func<string> shown = () => string.Concat(cars.Select(c => c.activeSelf ? 1 : 0));
        Host.Step();
        // A left press at the start shows the first car. Three right presses stop at the last car,
        // and a left press then shows the middle one.
        garage.solOK();
        Assert.Equal("100", shown());
        garage.sagOK(); garage.sagOK(); garage.sagOK();
        Assert.Equal("001", shown());
        garage.solOK();
        Assert.Equal("010", shown());
    }

    [Fact]
    public void IvmeCubukSwingsBetweenMinus201And201UntilGasStopsItAndHidesIt()
    {
        GameObject gauge = Obj("Gauge"), gas = Obj("GasButton");
        Transform bar = Obj("Bar", gauge).transform;
        bar.localPosition = new Vector3(-201, 0, 0);
        ivmeCubuk ivme = Obj("Ivme").AddComponent<ivmeCubuk>();
        ivme.hiz = 600; ivme.gazButon = gas; ivme.gosterge = gauge; ivme.ivmeCubukObj = bar;
        float min = 0, max = 0;
        // Over 120 steps the bar's extremes are exactly -201 and 201, so its swing is held at
        // those bounds.
        for (int i = 0; i < 120; i++, Host.Step())
        {
            min = Math.Min(min, bar.localPosition.x);
            max = Math.Max(max, bar.localPosition.x);
        }
        Assert.Equal(-201f, min);
        Assert.Equal(201f, max);
        ivme.gazBasildi();
        float x = bar.localPosition.x;
        // After the gas press the bar stays where it was. The gauge is still shown and basla is
        // set at 1.1 seconds, but both the gauge and the gas button are hidden by 1.3.
        Host.Run(1.1f);
        Assert.Equal(x, bar.localPosition.x);
        Assert.True(gauge.activeSelf && ivmeCubuk.basla);
        Host.Run(0.2f);
        Assert.False(gauge.activeSelf || gas.activeSelf);
    }

    [Fact]
    public void CollisionEventFlagsGroundContact()
    {
        collisionEvent wheel = Obj("Wheel").AddComponent<collisionEvent>();
        Collider ground = Col("zemin");
        wheel.SendMessage("OnTriggerStay", ground);
        // An exit by an untagged collider leaves the flag set; only an exit by the zemin-tagged
        // collider clears it.
        wheel.SendMessage("OnTriggerExit", Col("Untagged"));
        Assert.True(wheel.degiyor);
        wheel.SendMessage("OnTriggerExit", ground);
        Assert.False(wheel.degiyor);
    }

    [Fact]
    public void DenizAnimScrollsTheSeaAndSplashesWhenACarEnters()
    {
        GameObject sea = Obj("Sea", null, typeof(MeshRenderer), typeof(denizAnim));
        ParticleSystem splash = Obj("Splash", sea, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        Host.Run(1.2f);
        Vector2 offset = sea.GetComponent<Renderer>().material.mainTextureOffset;
        // After 1.2 seconds the offset is (-0.6, -0.2), which is half a unit per second on x and a
        // sixth on y.
        Assert.Equal(-0.6f, offset.x, 3);
        Assert.Equal(-0.2f, offset.y, 3);
        sea.SendMessage("OnTriggerEnter", Col("Untagged"));
        Assert.False(splash.isPlaying);
        // Only a collider tagged arac makes the splash play.
        sea.SendMessage("OnTriggerEnter", Col("arac"));
        Assert.True(splash.isPlaying);
    }

    [Fact]
    public void ExplodedFlyingBoomPushesItsBodyAndPlaysItsParticle()
    {
        GameObject bird = Obj("Bird");
        GameObject body = Obj("Body", bird, typeof(Rigidbody));
        // The particle sits under a sibling of the body, not under the body itself.
        ParticleSystem explosion = Obj("Explosion", Obj("Other", bird), typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        explodedFlying flying = body.AddComponent<explodedFlying>();
        flying.rb = body.GetComponent<Rigidbody>();
        flying.ExplosionForce = 10;
        flying.ExplosionPosition = new Vector3(-1, 0, 0);
        flying.ExplosionRadius = 5;
        flying.Mode = ForceMode.Impulse;
        flying.Boom();
        // The expected 8 is the force of 10 scaled by 1 minus 1/5, for a body one unit from the
        // blast inside a radius of 5, taken as an impulse at the default mass of 1.
        Assert.Equal(8f, flying.rb.velocity.x, 3);
        Assert.True(explosion.isPlaying);
    }
}
