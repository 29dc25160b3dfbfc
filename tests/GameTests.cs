/*
 * Plays the sample game through the host's static state: each test loads a scene, sets axes, keys
 * and collisions, runs frames, and checks objects, texts and counters. Load registers the scenes
 * again, clears quit and any held axes, loads the scene, runs one frame so that Awake and Start
 * have run, and returns the object with the given name. Tests run one at a time because scenes,
 * time and input are static and shared, and PlayerPrefs values and the culture set in one test
 * carry over to later ones. Timing checks use Run, so one second is 64 frames.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static GameObject Load(string scene, string name)
    {
        Scenes.Register();
        quit = false;
        axes.Clear();
        LoadScene(scene);
        Frame();
        return Find(name);
    }

    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void PlayShowsEachSlideForThreeSecondsThenLoadsTheLevel()
    {
        Load("MainMenu", "Menu").GetComponent<MainMenuManager>().PlayGame();
        Frame();
        Assert.False(Find("Play").activeSelf || Find("Exit").activeSelf);
        // Each pass expects exactly one slide to be showing, then plays 3 s (192 frames) before
        // moving to the next; after the fourth slide the level has been loaded.
        for (int slide = 1; slide <= 4; slide++, Run(3))
            Assert.Equal(new[] { slide }, Enumerable.Range(1, 4).Where(i => Find("Slide" + i).activeSelf));
        Assert.Equal("SampleScene", scene);
    }

    [Fact]
    public void ExitQuits()
    {
        Load("MainMenu", "Menu").GetComponent<MainMenuManager>().ExitGame();
        Assert.True(quit);
    }

    [Fact]
    public void HeldAxesDriveTheRobotAndDrainTheBattery()
    {
        Rigidbody body = Load("SampleScene", "Zgoomba").GetComponent<Rigidbody>();
        // From here on, text is formatted under German rules, which write decimals with a comma.
        System.Globalization.CultureInfo.CurrentCulture = new("de");
        axes["Vertical"] = 1;
        axes["Horizontal"] = -0.5f;
        // At a Step of 1/64 s, 2 s is 128 frames, and each frame is expected to add 20 of forward
        // force and -45 of turning torque.
        Run(2); // 128 frames
        Assert.Equal((128 * 20, 128 * -45), (body.relativeForce.z, body.relativeTorque.y));
        // The battery is expected to lose 0.15 of its 1000 each frame, so the fill should be 1 -
        // 19.2 / 1000 = 0.9808, checked to four places.
        Assert.Equal(1 - 128 * 0.15f / 1000, Find("Battery").GetComponent<Image>().fillAmount, 4);
        Assert.Equal("2\"", Text("Time"));
    }

    [Fact]
    public void BumpOrTriggersRevealTheHiddenObjects()
    {
        foreach (string other in new[] { "Zgoomba", "Triggers" })
        {
            // The scene is loaded again on each pass, so that both the bump and the trigger start
            // from two hidden renderers.
            Renderer[] hidden = Load("SampleScene", "Block").GetComponentsInChildren<Renderer>();
            Assert.Equal(2, hidden.Count(r => !r.enabled));
            if (other == "Zgoomba") Collide(Find(other), Find("Block"), Vector3.zero);
            else Trigger(Find("Block"), Find(other));
            Frame();
            Assert.All(hidden, r => Assert.True(r.enabled));
            Assert.Equal((0, 2, "100%"), (ZgoombaBehavior.instance.Hiddens.Count, ZgoombaBehavior.instance.Founds.Count, Text("Discovered")));
        }
    }

    [Fact]
    public void HitsBlowAwayExplodablesAndTheFloorIsSilent()
    {
        GameObject zgoomba = Load("SampleScene", "Zgoomba"), block = Find("Block"), crate = Find("Crate");
        Collide(zgoomba, Find("Floor"), Vector3.up);
        Collide(zgoomba, crate, new Vector3(3, 4, 0));
        Assert.Equal(2, zgoomba.GetComponent<AudioSource>().plays); // not for the floor

        // While the crate rests on the block, a hit on the block is expected to blow the crate
        // away with 250; after OnCollisionExit the same hit gives 100.
        Collide(block, crate, Vector3.zero); // the crate comes to rest on the block
        Collide(zgoomba, block, Vector3.forward);
        Collide(block, crate, Vector3.zero, "OnCollisionExit");
        Collide(zgoomba, block, Vector3.forward);
        Assert.Equal(new[] { 250f, 100f }, crate.GetComponent<Rigidbody>().explosions);
    }

    [Fact]
    public void ImpactsRaiseTheScoreAndPlayOnlyOnceTheSoundHasLoaded()
    {
        GameObject crate = Load("SampleScene", "Crate");
        // Two impacts of size 5, half a second apart: each raises the score by 50, but only the
        // second plays a sound, giving plays 0 then 1 and scores 50 then 100.
        for (int plays = 0; plays < 2; plays++, Run(0.5f))
        {
            Collide(crate, Find("Floor"), new Vector3(3, 4, 0));
            Frame();
            Assert.Equal((plays, $"{50 * (plays + 1)}"), (crate.GetComponent<AudioSource>().plays, Text("Score")));
        }
    }

    [Fact]
    public void FlatBatteryIsSetToZeroThenTheScoreIsSavedAndShown()
    {
        ZgoombaBehavior robot = Load("SampleScene", "Zgoomba").GetComponent<ZgoombaBehavior>();
        robot.fImpact = 10;
        robot.battery = 0.05f;
        axes["Vertical"] = 1;
        // Two frames should bring the nearly flat battery to exactly 0 while the level stays
        // loaded; two more frames should save the score and show it in the Score scene.
        Run(2 * Step);
        Assert.Equal((0, "SampleScene"), (robot.battery, scene));
        Run(2 * Step);
        Assert.Equal(("20", "Score: 20"), (PlayerPrefs.GetString("Score", null), Text("ScoreLabel")));
    }

    [Fact]
    public void ReturnReplaysWithANewRobotAndEscapeQuits()
    {
        ZgoombaBehavior old = Load("SampleScene", "Zgoomba").GetComponent<ZgoombaBehavior>();
        // Loading the Score scene destroys the old robot, so old compares equal to null from here
        // on.
        Load("Score", "ScoreLabel");
        keys.Add(KeyCode.Return);
        Run(2 * Step);
        ZgoombaBehavior robot = Find("Zgoomba").GetComponent<ZgoombaBehavior>();
        Assert.True(ZgoombaBehavior.instance == robot && robot != old && robot.battery == 1000);
        axes["Vertical"] = 1;
        // A second robot added while one already exists is expected to be destroyed on its first
        // frame, while instance keeps pointing at the first robot, which moves on its own by one
        // frame's force of 20.
        ZgoombaBehavior second = new GameObject("Second").AddComponent<ZgoombaBehavior>();
        second.Hiddens = new();
        Frame();
        Assert.True(second == null && ZgoombaBehavior.instance == robot);
        Assert.Equal(20, robot.GetComponent<Rigidbody>().relativeForce.z);

        Load("Score", "ScoreLabel");
        keys.Add(KeyCode.Escape);
        Frame();
        Assert.True(quit);
    }
}
