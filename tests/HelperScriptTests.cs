/*
 * Exercises small gameplay and tooling scripts in isolation. Most tests build a bare hierarchy
 * with Obj, advance time with Host.Step or Host.Run, and then assert on positions, physics flags,
 * names or the selected game state. Tests that need scene objects such as the player car call
 * LoadGame first; the rest work only on objects they create. Trigger callbacks are sent by hand
 * through SendMessage, so these tests depend only on how each script reacts to the message, not on
 * real collisions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class HelperScriptTests : GameTest
{
    // Components go on after the object is in place, so that Awake sees its parent.
    internal static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        GameObject go = Scenes.Obj(name, parent?.transform);
        // Types are added in the order given, so a script that looks up sibling components in
        // Awake must be listed after them, as JointObject is listed after Rigidbody, HingeJoint
        // and LineRenderer in the lamp test.
        foreach (Type t in types)
            go.AddComponent(t);
        return go;
    }

    [Fact]
    public void BarrelsLimitPositionPutsEachFallenBarrelFiveFurtherOnEachAxisThanTheLast()
    {
        LoadGame(GameInfo.GameMode.LevelMode, GameInfo.LevelRegion.Grass, 2);
        GameObject barrels = Obj("Barrels", null, typeof(BarrelsLimitPosition));
        GameObject a = Obj("A", barrels, typeof(Rigidbody)), b = Obj("B", barrels, typeof(Rigidbody));
        Host.Run(2f);
        // Only one barrel is moved per step, which fixes the order in which they count as fallen:
        // the first lands at (5,5,5) and the second at (10,10,10), each five further on every axis
        // than the one before.
        a.transform.position = new Vector3(3, -40, 0);
        Host.Step();
        b.transform.position = new Vector3(9, -50, 0);
        Host.Step();
        Assert.Equal(new Vector3(5, 5, 5), a.transform.position);
        Assert.Equal(new Vector3(10, 10, 10), b.transform.position);
        // A kinematic body ignores gravity, so the repositioned barrel is expected to stay where
        // it was put.
        Assert.True(b.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void EasySuspensionGivesSpring40000AndDamper6400ForMass400()
    {
        LoadGame(GameInfo.GameMode.LevelMode, GameInfo.LevelRegion.Grass, 2);
        Transform car = GameObject.FindWithTag("playerCar").transform;
        WheelCollider front = car.Find("WheelFL").GetComponent<WheelCollider>(), rear = car.Find("WheelRR").GetComponent<WheelCollider>();
        // suspensionSpring returns a struct copy, so the copy is changed and then assigned back;
        // editing the returned value alone would never reach the collider.
        JointSpring target = front.suspensionSpring;
        target.targetPosition = 0.5f;
        front.suspensionSpring = target;
        Host.Step();
        // Only the front wheel was touched, yet after one step the rear wheel is expected to carry
        // the computed spring and damper values.
        Assert.Equal(40000f, rear.suspensionSpring.spring, 1);
        Assert.Equal(6400f, rear.suspensionSpring.damper, 1);
        Assert.Equal(0.3f, rear.suspensionDistance);
        Assert.Equal(0.1962f, front.suspensionDistance, 4);
    }

    [Fact]
    public void JointObjectDrawsItsRopeToTheOtherEndAndHidesItWhenThatEndIsGone()
    {
        GameObject sign = Obj("Sign", null, typeof(Rigidbody));
        sign.transform.position = new Vector3(0, -3, 0);
        GameObject lamp = Obj("Lamp", null, typeof(Rigidbody), typeof(HingeJoint), typeof(LineRenderer), typeof(JointObject));
        HingeJoint joint = lamp.GetComponent<HingeJoint>();
        joint.connectedBody = sign.GetComponent<Rigidbody>();
        // startForce is set by name through Host.SetField. With it on, the first step is expected
        // to push the lamp toward negative x.
        Host.SetField(lamp.GetComponent<JointObject>(), "startForce", true);
        LineRenderer line = lamp.GetComponent<LineRenderer>();
        Host.Step();
        Assert.True(lamp.GetComponent<Rigidbody>().velocity.x < 0);
        // The rope runs from the lamp's own position to the connected sign at (0,-3,0).
        Assert.Equal(lamp.transform.position, line.GetPosition(0));
        Assert.Equal(new Vector3(0, -3, 0), line.GetPosition(1));
        // Deactivating the sign stands for the far end being gone; after one step the rope line
        // and the joint's preprocessing are both expected to be off.
        sign.SetActive(false);
        Host.Step();
        Assert.False(line.enabled);
        Assert.False(joint.enablePreprocessing);
    }

    [Fact]
    public void JointedObjectHidesWhenTheCarOrAnotherGroupsExplodingObjectEnters()
    {
        GameObject group = Obj("Group");
        // The group stays inactive while its children are added, so Awake on jointedObject is
        // deferred until the group is activated, by which time the tagged Lamp sibling already
        // exists.
        group.SetActive(false);
        GameObject rope = Obj("Rope", group, typeof(BoxCollider), typeof(jointedObject));
        GameObject own = Obj("Lamp", group, typeof(BoxCollider));
        own.tag = "explodedObject";
        group.SetActive(true);
        Collider other = Obj("Other", null, typeof(BoxCollider)).GetComponent<Collider>();
        rope.SendMessage("OnTriggerEnter", own.GetComponent<Collider>());
        rope.SendMessage("OnTriggerEnter", other);
        // Neither the group's own exploding object nor an untagged stranger may hide the rope.
        Assert.True(rope.activeSelf);
        foreach (string tag in new[] { "playerCar", "explodedObject" })
        {
            // The rope is shown again before each tag, so neither case can pass on the result of
            // the one before it.
            rope.SetActive(true);
            other.gameObject.tag = tag;
            rope.SendMessage("OnTriggerEnter", other);
            Assert.False(rope.activeSelf);
        }
    }

    [Fact]
    public void SewerSteamLiftsEachCharacterJetForOneSecond()
    {
        GameObject steam = Obj("Steam", null, typeof(BoxCollider), typeof(SewerSteam));
        GameObject character = Obj("Character", null, typeof(Rigidbody), typeof(BoxCollider), typeof(CharacterJet));
        GameObject second = Obj("Second", null, typeof(Rigidbody), typeof(BoxCollider), typeof(CharacterJet));
        CharacterJet jet = character.GetComponent<CharacterJet>(), secondJet = second.GetComponent<CharacterJet>();
        steam.SendMessage("OnTriggerEnter", character.GetComponent<Collider>());
        Host.Run(0.5f);
        steam.SendMessage("OnTriggerEnter", second.GetComponent<Collider>());
        // Timeline: the first character enters at 0 and the second at 0.5. At 0.9 the first still
        // has lift; at 1.1 the first has lost it while the second, 0.6 seconds in, keeps it; at
        // 1.6 the second has lost it too. Each character therefore keeps its own one-second timer.
        Host.Run(0.4f);
        Assert.True(jet.hasLift);
        Host.Run(0.2f);
        Assert.False(jet.hasLift);
        Assert.True(secondJet.hasLift);
        Host.Run(0.5f);
        Assert.False(secondJet.hasLift);
    }

    [Theory]
    [InlineData(-0.5f, 1)]
    [InlineData(0.5f, -1)]
    public void FlyingMovementFliesTowardTheFartherWaypointFirst(float start, int direction)
    {
        // The waypoints sit at x -2 and 2. Starting at -0.5 the body is 2.5 from B and 1.5 from A,
        // so it should move toward B (positive x); starting at 0.5 it should move toward A.
        GameObject bird = Obj("Bird"), ways = Obj("FlyingWaypoints", bird);
        Obj("A", ways).transform.position = new Vector3(-2, 0, 0);
        Obj("B", ways).transform.position = new Vector3(2, 0, 0);
        GameObject body = Obj("Body", bird);
        body.transform.position = new Vector3(start, 0, 0);
        body.AddComponent<FlyingMovement>().speed = 1;
        Host.Run(1f);
        Assert.Equal(direction, Math.Sign(body.transform.position.x - start));
    }

    [Fact]
    public void WaypointPathsGoZeroOneTwoOneZero()
    {
        // Both waypoint scripts are checked against the same expected order.
        var paths = new Func<GameObject, IEnumerator<Transform>>[] { g => g.AddComponent<Waypoint>().GetPathEnumerator(), g => g.AddComponent<FlyingWaypointPosition>().GetPathEnumerator() };
        foreach (var path in paths)
        {
            GameObject ways = Obj("Waypoints");
            for (int i = 0; i < 3; i++)
                Obj(i.ToString(), ways);
            IEnumerator<Transform> points = path(ways);
            string seen = "";
            // Five points are read from three children: 0, 1, 2 and then back through 1 and 0,
            // without repeating the end point. If MoveNext returns false early, the shorter string
            // fails the comparison.
            for (int i = 0; i < 5 && points.MoveNext(); i++)
                seen += points.Current.name;
            Assert.Equal("01210", seen);
        }
    }

    [Fact]
    public void TestForcePushesItsBodyAfterFiveSeconds()
    {
        Rigidbody body = Obj("Box", null, typeof(Rigidbody), typeof(TestForce)).GetComponent<Rigidbody>();
        body.isKinematic = true;
        // The body must still be held at 4.9 seconds and released by 5.1, with an x velocity of 20
        // at that point.
        Host.Run(4.9f);
        Assert.True(body.isKinematic);
        Host.Run(0.2f);
        Assert.False(body.isKinematic);
        Assert.Equal(20f, body.velocity.x, 3);
    }

    [Fact]
    public void MeshCombineCombinesTheChildrensMeshesAndHidesThem()
    {
        GameObject combined = Obj("Combined", Obj("Level"), typeof(MeshFilter), typeof(MeshCombine));
        GameObject[] parts = { Obj("a", combined, typeof(MeshFilter)), Obj("b", combined, typeof(MeshFilter)) };
        foreach (GameObject part in parts)
            part.GetComponent<MeshFilter>().mesh = new Mesh { name = part.name };
        combined.GetComponent<MeshCombine>().Combine();
        // Null entries are dropped before comparing, so only the children's named meshes count, in
        // child order.
        Assert.Equal(new[] { "a", "b" }, combined.GetComponent<MeshFilter>().mesh.combined.Where(m => m != null).Select(m => m.name));
        Assert.True(combined.activeSelf);
        Assert.All(parts, p => Assert.False(p.activeSelf));
    }

    [Fact]
    public void DrawMeshSpawnsItsObjectNamedAsThePrefabAtItsPlace()
    {
        GameObject objects = Obj("Objects");
        DrawMesh marker = Obj("Marker", objects, typeof(DrawMesh)).GetComponent<DrawMesh>();
        marker.transform.position = new Vector3(20, 1, 0);
        marker.spawnObject = Host.Prefab(Scenes.Bomb);
        // UpdateScript is expected to rename the marker after the assigned prefab before anything
        // is spawned.
        marker.UpdateScript();
        GameObject bomb = marker.SpawnMesh();
        Assert.Equal("Bomb", marker.name);
        Assert.Equal("Bomb", bomb.name);
        // The spawned object takes the marker's parent and world position rather than being placed
        // under the marker itself.
        Assert.Same(objects.transform, bomb.transform.parent);
        Assert.Equal(new Vector3(20, 1, 0), bomb.transform.position);
    }

    [Fact]
    public void PhysicalDragThresholdIs64PixelsAt326Dpi()
    {
        // The screen is set before LoadMenu so that the menu's event system reads this size and
        // density when it starts.
        Host.SetScreen(1125, 2436, 326);
        LoadMenu();
        Assert.Equal(64, EventSystem.current.pixelDragThreshold);
    }

    [Fact]
    public void TestSetGameInfoSetsModeRegionAndLevelWhenGameCreatorsTestGameIsOn()
    {
        Host.RegisterScene("TestGame", () =>
        {
            Scenes.BuildGame();
            // testGame is switched on only after BuildGame, inside the scene builder. The mode and
            // level set here differ from the expected results, which shows that the test setting
            // overrides the challenge mode with level mode.
            Host.SetField(UnityEngine.Object.FindObjectOfType<GameCreator>(), "testGame", true);
            GameObject info = GameObject.Find("GameInfo");
            info.GetComponent<GameInfo>().SelectedGameMode = GameInfo.GameMode.ChallengeSinglePlayer;
            TestSetGameInfo test = info.GetComponent<TestSetGameInfo>();
            test.region = GameInfo.LevelRegion.Asphalt;
            test.level = 4;
        });
        Host.LoadScene("TestGame");
        // One step after the load lets the scene's start-up code apply the test settings before
        // they are read.
        Host.Step();
        Assert.Equal(GameInfo.GameMode.LevelMode, Info.SelectedGameMode);
        Assert.Equal(GameInfo.LevelRegion.Asphalt, Info.SelectedLevelRegion);
        Assert.Equal("4", TextOf("Canvas/LevelValueUI/levelValueText"));
        Assert.NotNull(GameObject.Find("AsphaltLevel4"));
    }
}
