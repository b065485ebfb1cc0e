/*
 * Checks level objects and support components inside a running world. The tests cover objects that
 * activate on landing and reset on restart, paint refill, screen fades and alpha clamping, editor
 * helper actions, crack effects and input gating, and the floor dissolving each object only once.
 * Objects are built with World.Make under Root.root or with no parent. Landing and restart are
 * simulated by broadcasting OnLevelLanded and OnRestart from the root, and collisions are driven
 * through World.Collide.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests
{
    [Fact]
    public void LevelObjectsActivateOnLandingAndResetOnRestart()
    {
        World.Start();
        World.Run(0.1f);
        Transform group = World.Make("Group", 0, 0, 0, Root.root.transform, typeof(ActivateOnLevelLanded)).transform;
        var stone = World.Make("Stone", 0, 8, 0, group, typeof(Rigidbody), typeof(AudioSource), typeof(BigStone)).GetComponent<BigStone>();
        stone.hitClip = new AudioClip();
        stone.fallOffClip = new AudioClip();
        var grav = World.Make("Grav", 0, 3, 0, group, typeof(Rigidbody), typeof(GravityOnActivate)).rigidbody;
        var force = World.Make("Force", 0, 0, 0, group, typeof(ConstantForce), typeof(DisableConstantForceOnActivate)).GetComponent<ConstantForce>();
        var flimsy = World.Make("Flimsy", 0, 0, 0, group, typeof(FlimsyExplosivePlatform)).GetComponent<FlimsyExplosivePlatform>();
        flimsy.basePart = World.Make("Base", 0, 2, 0, flimsy.transform, typeof(Rigidbody), typeof(AudioSource));
        flimsy.floorPart = World.Make("Top", 0, 3, 0, flimsy.transform, typeof(Rigidbody));
        flimsy.explosion = World.Make("Boom", 0, 0, 0, flimsy.transform, typeof(ParticleSystem)).particleSystem;
        // Every body made so far starts kinematic and without gravity, so any change afterwards
        // comes from the landing broadcast. The Anim object is created after this loop and keeps
        // its own defaults.
        foreach (Rigidbody b in group.GetComponentsInChildren<Rigidbody>())
        { b.isKinematic = true; b.useGravity = false; }
        GameObject anim = World.Make("Anim", 0, 0, 0, group, typeof(Rigidbody), typeof(Animation), typeof(AnimationOnActivate));
        Rigidbody body = stone.rigidbody, baseBody = flimsy.basePart.rigidbody, topBody = flimsy.floorPart.rigidbody;

        // One broadcast must activate everything in the group: the stone and Grav drop with
        // gravity, the stone plays its fall-off clip, the constant force is turned off, the flimsy
        // platform explodes, and the animation plays while its body stays kinematic.
        Root.root.BroadcastMessage("OnLevelLanded");
        foreach (Rigidbody b in new[] { body, grav, topBody })
            Assert.True(!b.isKinematic && b.useGravity);
        Assert.True(stone.audio.isPlaying && stone.audio.clip == stone.fallOffClip);
        Assert.False(force.enabled);
        Assert.True(flimsy.explosion.isPlaying && flimsy.basePart.audio.isPlaying);
        Assert.True(anim.animation.isPlaying && anim.rigidbody.isKinematic);
        World.Run(1);
        // After 1 second the flimsy base has moved below its start height of 2 while staying
        // kinematic. It only becomes a falling body after the second run.
        Assert.InRange(flimsy.basePart.transform.position.y, -3f, 1.9f);
        Assert.True(baseBody.isKinematic);
        World.Run(1);
        Assert.True(!baseBody.isKinematic && baseBody.useGravity);
        World.Run(10.5f);
        // About 12.5 seconds after landing, both flimsy parts are parked at y -5000 and made
        // kinematic again.
        Assert.Equal(-5000, flimsy.basePart.transform.position.y);
        Assert.Equal(-5000, flimsy.floorPart.transform.position.y);
        Assert.True(baseBody.isKinematic && topBody.isKinematic);

        GameObject floor = GameObject.Find("Floor");
        // Three collisions count three hits and play the hit clip.
        World.Collide(stone.gameObject, floor, 3);
        Assert.Equal(3, stone.hits);
        Assert.True(stone.audio.isPlaying && stone.audio.clip == stone.hitClip);
        // The sound is stopped by hand, and the fourth collision adds a hit without playing the
        // sound again.
        stone.audio.isPlaying = false;
        World.Collide(stone.gameObject, floor);
        Assert.Equal(4, stone.hits);
        Assert.False(stone.audio.isPlaying);

        // A restart must restore every body to kinematic, turn gravity off, re-enable the force
        // and reset the stone's hit count and activated flag.
        Root.root.BroadcastMessage("OnRestart");
        foreach (Rigidbody b in new[] { body, grav, baseBody, topBody })
            Assert.True(b.isKinematic);
        Assert.False(body.useGravity || grav.useGravity);
        Assert.True(force.enabled);
        Assert.Equal(0, stone.hits);
        Assert.False(stone.activated);
        // Two seconds after the restart the flimsy base is still kinematic, so its delayed drop
        // does not run after a reset.
        World.Run(2);
        Assert.True(baseBody.isKinematic);
        Root.root.BroadcastMessage("OnLevelLanded");
        Assert.True(stone.activated && !body.isKinematic);
    }

    [Fact]
    public void PaintRefillsToMaxAndButtonsChooseMarker()
    {
        World.Start();
        DrawManager paint = DrawManager.instance;
        // Starting all paint from zero shows the refill rate: after 1 second red and black are
        // near 4 and guidance is near 6.
        paint.redPaint = paint.blackPaint = paint.guidancePaint = 0;
        World.Run(1);
        Assert.InRange(paint.redPaint, 3.9f, 4.1f);
        Assert.InRange(paint.blackPaint, 3.9f, 4.1f);
        Assert.InRange(paint.guidancePaint, 5.9f, 6.1f);
        World.Run(14);
        // After 15 seconds each paint sits at its maximum. The upper tolerance allows a small step
        // past the maximum.
        Assert.InRange(paint.redPaint, paint.redPaintMax, paint.redPaintMax + 0.15f);
        Assert.InRange(paint.blackPaint, paint.blackPaintMax, paint.blackPaintMax + 0.15f);
        Assert.InRange(paint.guidancePaint, paint.guidancePaintMax, paint.guidancePaintMax + 0.21f);

        // Each button message is paired with the marker name that currentMaker must hold after it.
        foreach (var tap in new[] { ("OnSpeedButtonTap", "MarkerSpeed"), ("OnSlowButtonTap", "MarkerSlow"), ("OnGuidanceButtonTap", "MarkerGuidance") })
        {
            paint.SendMessage(tap.Item1);
            Assert.Equal(tap.Item2, paint.currentMaker);
        }
    }

    [Fact]
    public void ScreenFadesAndAlphaClamp()
    {
        World.Start();
        Renderer white = WhiteScreenFade.fade.renderer;
        WhiteScreenFade.fade.FadeIn();
        World.Run(1.2f);
        // FadeIn reaches full alpha within 1.2 seconds with the renderer on, and FadeOut returns
        // to zero alpha and turns the renderer off.
        Assert.Equal(1, white.material.color.a, 2);
        Assert.True(white.enabled);
        WhiteScreenFade.fade.FadeOut();
        World.Run(1.2f);
        Assert.Equal(0, white.material.color.a, 2);
        Assert.False(white.enabled);

        GameObject wait = GameObject.Find("LoadingScreen/PleaseWait");
        var clip = wait.GetComponent<NoiseMaskClip>();
        // A fade from 0 to 1 over 1 second shows the renderer at once. Halfway through, the
        // shader's _Value is between 0.3 and 0.7, and the renderer stays on after the fade ends.
        // Only a fade down to 0 hides it.
        clip.Fade(0, 1, 1);
        Assert.True(wait.renderer.enabled);
        World.Run(0.5f);
        Assert.InRange(wait.renderer.material.GetFloat("_Value"), 0.3f, 0.7f);
        World.Run(1);
        Assert.True(wait.renderer.enabled);
        clip.Fade(1, 0, 1);
        World.Run(1.5f);
        Assert.False(wait.renderer.enabled);

        GameObject label = World.Make("Label", 0, 0, 0, null, typeof(UIWidget), typeof(ClampAlpha));
        var clamp = label.GetComponent<ClampAlpha>();
        clamp.min = 0.2f;
        clamp.max = 0.6f;
        var widget = label.GetComponent<UIWidget>();
        widget.alpha = 1;
        // ClampAlpha pulls the widget alpha into the range [min, max] on the next frame: 1 becomes
        // 0.6 and 0 becomes 0.2.
        World.Run(0.1f);
        Assert.Equal(0.6f, widget.alpha, 3);
        widget.alpha = 0;
        World.Run(0.1f);
        Assert.Equal(0.2f, widget.alpha, 3);
    }

    [Fact]
    public void EditorActionsPlaceObjectsAndSetPresets()
    {
        World.Start();
        World.Make("StartIsle", 3, 2, -7, null);
        // With the StartIsle at y 2 the blob is placed at y 6, four units above the isle, while x
        // and z are kept.
        Blob.blob.GetComponent<BlobTools>().PositionOnStartIsle();
        Assert.True(new Vector3(3, 6, -7) == Blob.blob.transform.position);
        GameObject.Find("LoadingScreen").transform.position = new Vector3(40, -2, 9);
        // With the loading screen at y -2 the camera moves to y 15, directly above it.
        SmoothFollowBlob.instance.FocusOnLoadingArea();
        Assert.True(new Vector3(40, 15, 9) == SmoothFollowBlob.instance.transform.position);

        LevelManager levels = LevelManager.instance;
        // Each tuple lists loadOnStart, levelOnStart, positionBlobOnStart and focusOnFirstLoad.
        // FirstLoadOff still names Level_1 but turns loading off.
        var presets = new (System.Action, (bool, string, bool, bool))[] { (levels.FirstLoadMainMenu, (true, "MainMenu", true, true)),
            (levels.FirstLoadOff, (false, "Level_1", false, true)), (levels.FirstLoadLevel1, (true, "Level_1", true, true)) };
        foreach (var (preset, expected) in presets)
        {
            // Clearing these two fields before each preset means the preset must set them itself.
            levels.focusOnFirstLoad = false;
            levels.levelOnStart = null;
            preset();
            Assert.Equal(expected, (levels.loadOnStart, levels.levelOnStart, levels.positionBlobOnStart, levels.focusOnFirstLoad));
        }
    }

    [Fact]
    public void CrackFxWithPrefabAndDisabledInputIgnoresFingers()
    {
        World.Start();
        GameObject crack = Engine.Asset("Crack");
        crack.AddComponent<ParticleSystem>();
        GameObject floor = GameObject.Find("Floor");
        var withFx = World.Make("StoneA", 0, 0, 0, null, typeof(BigStone)).GetComponent<BigStone>();
        withFx.crackPrefab = crack;
        // A stone that has a crack prefab spawns a playing clone at the floor position and logs no
        // warning. A stone without one logs the warning once.
        World.Collide(withFx.gameObject, floor, 3);
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("Warning: Assign crackPrefab"));
        GameObject fx = GameObject.Find("Crack(Clone)");
        Assert.True(fx.particleSystem.isPlaying && fx.transform.position == floor.transform.position);
        World.Collide(World.Make("StoneB", 0, 0, 0, null, typeof(BigStone)), floor, 3);
        Assert.Single(Engine.log, line => line.StartsWith("Warning: Assign crackPrefab"));

        Transform blob = Blob.blob.transform;
        Vector3 facing = blob.forward;
        // With the input controller disabled, a pointer drag must leave the blob's facing
        // unchanged. Once it is enabled again, the same kind of drag turns the blob.
        InputController.instance.enabled = false;
        Engine.pointerDown = true;
        Engine.pointer = new Vector3(900, 400, 0);
        World.Run(0.1f);
        Engine.pointer = new Vector3(950, 650, 0);
        World.Run(0.1f);
        Assert.True(facing == blob.forward);
        InputController.instance.enabled = true;
        Engine.pointer = new Vector3(900, 700, 0);
        World.Run(0.1f);
        Assert.False(facing == blob.forward);
    }

    [Fact]
    public void FloorDissolvesEachObjectOnceUntilRestart()
    {
        World.Start();
        World.Run(0.1f);
        GameObject floor = GameObject.Find("Floor");
        var gold = World.Make("Gold", 2, -5, 1, null, typeof(Collider), typeof(MarkerGold)).GetComponent<MarkerGold>();
        GameObject rock = World.Make("Rock", -3, -5, 4, null, typeof(Collider));
        // Counts DrownFx clones in the scene; each dissolve the floor performs adds one.
        System.Func<int> splashes = () => Object.FindSceneObjectsOfType(typeof(Transform)).Count(t => t.name == "DrownFx(Clone)");
        // Two collisions with the gold give one splash and one with the rock gives another, so the
        // total is two and the gold marker is despawned.
        World.Collide(floor, gold.gameObject, 2);
        World.Collide(floor, rock);
        Assert.Equal(2, splashes());
        Assert.True(gold.despawned);
        // Hitting the same rock again adds no splash. After OnRestart the rock can dissolve again,
        // which brings the count to three.
        World.Collide(floor, rock);
        Assert.Equal(2, splashes());
        Root.root.BroadcastMessage("OnRestart");
        World.Collide(floor, rock);
        Assert.Equal(3, splashes());
    }
}
