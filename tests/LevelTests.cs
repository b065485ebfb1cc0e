/*
 * Drives whole levels through the World test harness and checks the level manager's behaviour:
 * load order and wrap-around, an unlisted start level, medal times read from the streaming
 * configuration, and the scripted main menu and intro sequences. Each test calls World.Start with
 * a first level, registers levels with World.Level builders that create named objects under the
 * level root, and then advances time with World.Run or World.RunUntil before asserting. The tests
 * share static singletons such as LevelManager.instance, Blob.blob and
 * StreamingConfiguration.instance, so every test starts from its own World.Start call.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Looks up a scene object by name and returns its transform; it gives no guard for a missing
    /// object, so the named object must exist when called.
    /// </summary>
    static Transform Find(string name) { return GameObject.Find(name).transform; }

    [Fact]
    public void LevelsLoadInOrderAndWrapToLevel1()
    {
        // Every level here gets a StartIsle at (3, 0, 7); the blob is expected one unit above it,
        // at (3, 1, 7).
        World.Start("MainMenu");
        foreach (string name in new[] { "MainMenu", "Level_Beginning1", "Level_1", "Level_2", "Level_3" })
            World.Level(name, root => World.Make("StartIsle", 3, 0, 7, root));
        // Setting live to false before the first frame keeps the blob still, so its position can
        // be compared exactly after loading.
        Blob.blob.live = false;
        World.Run(0.5f);
        Assert.Equal("MainMenu", LevelManager.currentLevelName);
        Assert.Equal(new Vector3(3, 1, 7), Blob.blob.transform.position);
        Assert.Equal(new Vector3(3, 1, 7), Camera.main.transform.position.WithYAt(1));
        Assert.False(LevelManager.instance.focusOnFirstLoad);
        Assert.NotNull(LevelManager.instance.root.GetComponentInChildren<LevelScoreTracker>());

        // Puts one entry in the lightmap list so the assertion after the loads can show that a
        // level change clears it.
        LightmapSettings.lightmaps = new[] { new LightmapData() };
        var order = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            LevelManager.instance.LoadNext();
            World.Run(0.3f);
            order.Add(LevelManager.currentLevelName);
        }
        // Five LoadNext calls starting from MainMenu give Level_Beginning1, Level_1, Level_2 and
        // Level_3, and the fifth call goes back to Level_1 rather than to MainMenu or
        // Level_Beginning1.
        Assert.Equal(new[] { "Level_Beginning1", "Level_1", "Level_2", "Level_3", "Level_1" }, order);
        Assert.Null(LightmapSettings.lightmaps[0]);
        LevelManager.instance.LoadLevel("Level_3");
        World.Run(0.3f);
        Assert.Equal("Level_3", LevelManager.currentLevelName);
        // Loading by name must replace the previous level, so only one LevelRoot is left under the
        // manager.
        Assert.Single(LevelManager.instance.GetComponentsInChildren<LevelRoot>());
        Assert.Equal(2, LevelManager.instance.currentLevel);
    }

    [Fact]
    public void UnknownStartLevelStillLoadsAndKeepsTheOrder()
    {
        // "Secret" is not in the usual level list, yet it still loads, and LoadNext then goes to
        // Level_Beginning1.
        World.Start("Secret");
        World.Level("Secret", root => { });
        World.Level("Level_Beginning1", root => { });
        World.Run(0.3f);
        Assert.Equal("Secret", LevelManager.currentLevelName);
        LevelManager.instance.LoadNext();
        World.Run(0.3f);
        Assert.Equal("Level_Beginning1", LevelManager.currentLevelName);
    }

    [Fact]
    public void MedalTimesComeFromTheSettingsFile()
    {
        World.Start("Level_1");
        World.Level("Level_1", root => { }, typeof(LevelMetrics));
        World.Level("Level_9", root => { }, typeof(LevelMetrics));
        // Only Level_1's gold time is set, so silver takes its default, and Level_9 has neither
        // key.
        StreamingConfiguration.instance.dictionary["Level_1.GoldTime"] = "60.5";
        // The current culture is swapped for one that uses a comma as the decimal separator while
        // the level loads. Reading 60.5 from the string "60.5" therefore shows that parsing does
        // not follow the current culture. The original culture is put back straight after the run.
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        World.Run(0.3f);
        CultureInfo.CurrentCulture = culture;
        var metrics = LevelManager.instance.root.GetComponentInChildren<LevelMetrics>();
        // With no silver key, Level_1 reports a silver time of 90, whereas Level_9 reports 0 and
        // logs a warning for its missing gold key.
        Assert.Equal(90, metrics.silverTime);
        Assert.Equal(60.5f, metrics.goldTime);
        LevelManager.instance.LoadLevel("Level_9");
        World.Run(0.3f);
        Assert.Equal(0, LevelManager.instance.root.GetComponentInChildren<LevelMetrics>().silverTime);
        Assert.Contains("Warning: Key 'Level_9.GoldTime' not found in the configuration", Engine.log);
    }

    [Fact]
    public void MainMenuStartsOnAFaceKeyAndFliesToTheNextLevel()
    {
        World.Start("MainMenu");
        World.Level("MainMenu", root =>
        {
            World.Make("StartFlyFrom", 0, 5, -10, root);
            World.Make("ExitFlyTowards", 0, 5, 10, root);
            GameObject button = World.Make("StartGameButton", 0, 0, 0, root, typeof(UIButton));
            button.GetComponent<UIButton>().isEnabled = false;
            World.Make("Label", 0, 0, 0, button.transform, typeof(UILabel));
            World.Make("Flare", 0, 0, 0, root, typeof(LensFlare));
        }, typeof(LevelMainMenu));
        World.Level("Level_Beginning1", root => { });
        // Within 3.5 seconds the disabled start button must become enabled, and the blob must wait
        // hidden at StartFlyFrom.
        World.Run(3.5f);
        Assert.True(Find("StartGameButton").GetComponent<UIButton>().isEnabled);
        Assert.Equal(new Vector3(0, 5, -10), Blob.blob.transform.position);
        Assert.False(Blob.blob.renderer.enabled);

        // The face button starts the game: the blob flies to ExitFlyTowards, the next level loads,
        // and the music and the blob renderer come back on.
        World.Press(KeyCode.Joystick1Button0);
        Assert.True(World.RunUntil(() => LevelManager.currentLevelName == "Level_Beginning1", 10));
        Assert.Equal(new Vector3(0, 5, 10), Blob.blob.transform.position);
        Assert.True(GameAudioManager.instance.music.enabled);
        Assert.True(Blob.blob.renderer.enabled);
        World.Run(1);
        Assert.True(SmoothFollowBlob.instance.enabled);
        // One second after landing, the camera follows the blob again and no
        // NoStartIsleCameraTransition component is left on it.
        Assert.Null(Camera.main.GetComponent<NoStartIsleCameraTransition>());
    }

    [Fact]
    public void GoldMarkersRunTheBeamAndLoadTheSecondIntro()
    {
        World.Start("Level_Beginning1");
        Blob.blob.live = false;
        var gold = new List<GameObject>();
        Animation platforms = null;
        Renderer beam = null;
        World.Level("Level_Beginning1", root =>
        {
            var intro = root.GetComponent<LevelBeginning1>();
            World.Make("StartFlyFrom", 0, 2, -10, root);
            World.Make("WP_PlaceL", -5, 2, 0, root);
            World.Make("WP_PlaceR", 5, 2, 0, root);
            World.Make("WP_BeamFocus", 0, 2, 5, root);
            World.Make("GiantMarkerGuidance", 0, 2, 20, root);
            World.Make("Assistant", 0, 0, 0, root);
            GameObject superBeam = World.Make("SuperBeam", 0, 0, 5, root, typeof(SuperBeam));
            superBeam.GetComponent<SuperBeam>().accumulationTime = 2;
            World.Make("Particles", 0, 0, 5, superBeam.transform, typeof(ParticleSystem));
            beam = World.Make("Beam", 0, 0, 5, superBeam.transform, typeof(Renderer)).renderer;
            beam.enabled = false;
            intro.giantCrystal = World.Make("GiantCrystal", 0, 0, 0, root);
            intro.brokenCrystal = World.Make("BrokenCrystal", 0, 0, 0, root, typeof(AudioSource));
            // The Platforms object carries an Animation component; later checks expect it to be
            // playing once the beam sequence runs.
            intro.platformParent = World.Make("Platforms", 0, 0, 0, root, typeof(Animation));
            platforms = intro.platformParent.animation;
            gold.Add(World.Make("Gold1", 1, 2, 0, root, typeof(MarkerGold)));
            gold.Add(World.Make("Gold2", 2, 2, 0, root, typeof(MarkerGold)));
        }, typeof(LevelBeginning1));
        World.Level("Level_Beginning2", root => { });
        // Together these runs bound the intro's hold on the blob: it is still not live after 6.5
        // seconds and is live by 7.5 seconds.
        World.Run(6.5f);
        Assert.False(Blob.blob.live);
        World.Run(1);
        Assert.True(Blob.blob.live);

        // Collecting the first of two gold markers hides it and sets the idle speed target to 3,
        // but the intro does not yet count every gold marker as collected.
        World.Trigger(gold[0], Blob.blob.gameObject);
        World.Run(3);
        Assert.False(gold[0].activeSelf);
        Assert.Equal(3, Blob.blob.targetIdleSpeed);
        Assert.False(Root.root.GetComponentInChildren<LevelBeginning1>().everyGoldEnergyCollected);
        // Sending OnFloorCollision to the second marker, instead of a trigger, still completes the
        // set. The beam, the platform animation, the white fade and the move to Level_Beginning2
        // must follow.
        gold[1].SendMessage("OnFloorCollision");
        Assert.True(World.RunUntil(() => LevelManager.currentLevelName == "Level_Beginning2", 20));
        Assert.True(beam.enabled);
        Assert.True(platforms.isPlaying);
        Assert.True(WhiteScreenFade.fade.renderer.enabled);
        Assert.False(Blob.blob.autoPilot.ignoreLive);
    }

    [Fact]
    public void SecondIntroRaisesTheIsleAndMakesTheBlobGuided()
    {
        World.Start("Level_Beginning2");
        World.Level("Level_Beginning2", root =>
        {
            World.Make("Beam", 0, 0, 0, World.Make("SuperBeam", 0, 0, 0, root, typeof(SuperBeam)).transform, typeof(Renderer));
            World.Make("LandingIsle", 0, 0, 0, root);
        }, typeof(LevelBeginning2));
        Blob.blob.live = false;
        World.Run(5);
        // After 5 seconds the landing isle is still rising, somewhere between -45 and -5. After 8
        // more seconds it sits at y 0 and the SuperBeam has been removed.
        float risingFrom = Find("LandingIsle").position.y;
        Assert.InRange(risingFrom, -45, -5);
        World.Run(3);
        Assert.True(Blob.blob.live);
        Assert.Equal(new Color(0.078431375f, 0.39607844f, 0.8039216f), Blob.blob.targetTint);
        World.Run(8);
        Assert.Equal(0, Find("LandingIsle").position.y, 2);
        Assert.Null(GameObject.Find("SuperBeam"));
        Assert.False(WhiteScreenFade.fade.renderer.enabled);
    }

    [Fact]
    public void LandingZoneCompletesTheLevelAndLandsOnTheNextStartIsle()
    {
        World.Start("Level_1");
        World.Level("Level_1", root =>
        {
            World.Make("StartIsle", 0, 0, 0, root);
            World.Make("ExitFlyTowards", 0, 5, 25, root);
            GameObject isle = World.Make("LandingIsle", 0, 0, 20, root, typeof(Rigidbody), typeof(Animation));
            GameObject glow = World.Make("Glow", 0, 0, 20, isle.transform, typeof(IsleGlowFx));
            glow.GetComponent<IsleGlowFx>().levelCompleteColor = new Color(1, 0, 0);
            glow.GetComponent<IsleGlowFx>().enabled = false;
            World.Make("LandingZone", 0, 0, 20, isle.transform, typeof(LandingZone));
        }, typeof(LevelMetrics));
        World.Level("Level_2", root =>
        {
            World.Make("StartFlyFrom", 0, 5, -5, root);
            World.Make("StartIsle", 5, 0, 0, root);
            World.Make("Stone", 0, 0, 0, root, typeof(Rigidbody), typeof(ActivateOnLevelLanded), typeof(GravityOnActivate)).rigidbody.isKinematic = true;
        });
        World.Run(2);
        Transform isle = Find("LandingIsle");
        // Entering the landing zone stops the blob at once, plays the landing sound and tints the
        // isle glow with the level-complete colour.
        World.Trigger(Find("LandingZone").gameObject, Blob.blob.gameObject);
        Assert.False(Blob.blob.live);
        Assert.Equal(SoundManager.instance.landingZoneComplete, Blob.blob.audio.lastOneShot);
        Assert.Equal(new Color(1, 0, 0), isle.GetComponentInChildren<IsleGlowFx>().tint);

        World.Run(3);
        Assert.True(RecordsPanel.instance.label.enabled);
        // The records panel shows times to one decimal place, with silver at 90.0 and gold at
        // 60.0. A run time of 1.9 fits the trigger coming about two seconds after the start.
        Assert.Matches(@"^Time: 1\.9\nSilver: 90\.0\nGold: 60\.0$", RecordsPanel.instance.label.text);
        Assert.True(isle.animation.isPlaying);
        Assert.True(World.RunUntil(() => LevelManager.currentLevelName == "Level_2", 20));
        Assert.True(World.RunUntil(() => Blob.blob.live, 20));
        // The landing isle itself is carried into Level_2: it is moved to that level's StartIsle
        // position, (5, 0, 0), and reparented under the Level_2 root.
        Assert.Equal(new Vector3(5, 0, 0), isle.position);
        Assert.Equal("Level_2", isle.parent.name);
        // In Level_2 the stone has ActivateOnLevelLanded and GravityOnActivate, so it must stop
        // being kinematic once the blob lands.
        Assert.False(Find("Stone").rigidbody.isKinematic);
        Assert.False(RecordsPanel.instance.label.enabled);
        Assert.Equal(new Vector3(0, 5, -5), LoadingArea.instance.transform.position);
        Assert.False(Find("LoadingScreen/PleaseWait").renderer.enabled);
    }
}
