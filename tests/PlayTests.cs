/*
 * Checks moment-to-moment play on the blob: steering input, death causes and restart, kill-rock
 * speed, energy states, the autopilot, sound and light effects, and the following camera. Most
 * tests call Boot, which starts a world and runs one short frame so singletons such as Blob.blob,
 * InputController.instance and SmoothFollowBlob.instance are ready. Input is fed through
 * Engine.keysHeld, Engine.pointer and World.Press, and time advances with World.Run or
 * Engine.Step.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    static Blob Boot() { World.Start(); World.Run(0.1f); return Blob.blob; }

    /// <summary>
    /// Builds a free rock with a KillRock component whose velocity is (x, y, 0). The collision
    /// outcome depends on this speed.
    /// </summary>
    static GameObject Rock(float x, float y = 0)
    {
        GameObject rock = World.Make("Rock", 0, 0, 0, null, typeof(Rigidbody), typeof(Collider), typeof(KillRock));
        rock.rigidbody.velocity = new Vector3(x, y, 0);
        return rock;
    }

    [Fact]
    public void KeysAndTouchesSteerTapAndDebugKeys()
    {
        Blob blob = Boot();
        InputController input = InputController.instance;
        Engine.keysHeld.Add(KeyCode.LeftArrow);
        World.Run(1);
        Engine.keysHeld.Clear();
        // Holding the left arrow for 1 second turns the blob so its forward x is below -0.5, with
        // a turn strength between 2 and 3.
        Assert.True(blob.transform.forward.x < -0.5f);
        Assert.InRange(input.turnStrength, 2, 3);

        blob.transform.rotation = Quaternion.identity;
        // Turning off autoSetControls keeps the chosen touch mode from being replaced.
        input.autoSetControls = false;
        input.touchMode = InputController.TouchMode.Turn;
        Engine.pointer = new Vector3(900, 384, 0);
        Engine.pointerDown = true;
        World.Run(0.5f);
        Engine.pointerDown = false;
        World.Run(0.1f);
        Assert.True(blob.transform.forward.x > 0.3f);

        input.touchMode = InputController.TouchMode.FingerFollow;
        SmoothFollowBlob.instance.Focus();
        Engine.pointer = new Vector3(512, 384, 0);
        Engine.pointerDown = true;
        // A one-frame press and release counts as a tap and plays one of the blob notes.
        Engine.Step(1 / 30f);
        Engine.pointerDown = false;
        Engine.Step(1 / 30f);
        Assert.Contains(blob.audio.lastOneShot, SoundManager.instance.blobNotes);

        World.Press(KeyCode.Joystick1Button0);
        Assert.NotNull(blob.GetComponent<RedStateTransition>());
        Assert.Null(blob.GetComponent<BlueStateTransition>()); // no restart while alive
    }

    [Fact]
    public void DeathShowsCauseAndFaceKeyRestarts()
    {
        World.Start();
        Blob blob = Blob.blob;
        Vector3 origin = blob.transform.position;
        GameObject button = InputController.instance.reloadButton;
        World.Run(1);
        // Dropping the blob to y -11 kills it within a tenth of a second and shows the reload
        // button with the abyss message.
        blob.transform.position = new Vector3(3, -11, 2);
        World.Run(0.1f);
        Assert.False(blob.live);
        Assert.True(button.activeSelf);
        Assert.Equal("You fell into the abyss...", button.GetComponentInChildren<UILabel>().text);

        blob.autoPilot.movePosition = true;
        // Adding the button to the dissolved list lets the restart be checked for clearing that
        // list.
        Floor.floor.dissolvedObjects.Add(button);
        // The restart button must revive the blob, stop the autopilot, clear the dissolved objects
        // and move the blob and camera back to the origin, with the camera at the follow height
        // above it.
        World.Press(KeyCode.Joystick1Button3);
        Assert.True(blob.live);
        Assert.False(blob.autoPilot.movePosition);
        Assert.Empty(Floor.floor.dissolvedObjects);
        Assert.True(Vector3.Distance(origin + Vector3.up * SmoothFollowBlob.instance.height, Camera.main.transform.position) < 0.01f);
        Assert.False(button.activeSelf);
        Assert.True(Vector3.Distance(origin, blob.transform.position) < 0.01f);

        World.Collide(Rock(2), blob.gameObject);
        // After a rock death the message appears between 4.8 and 5.2 seconds. After running out of
        // energy it appears between 2.8 and 3.2 seconds.
        World.Run(4.8f);
        Assert.False(button.activeSelf);
        World.Run(0.4f);
        Assert.Equal("You got smashed by a rock...", button.GetComponentInChildren<UILabel>().text);

        World.Press(KeyCode.Joystick1Button3);
        Assert.Equal("BlobNoise", blob.audio.clip.name);
        World.Run(0.1f);
        blob.energyManager.MakeVoid();
        Assert.True(World.RunUntil(() => !blob.live, 6));
        World.Run(2.8f);
        Assert.False(button.activeSelf);
        World.Run(0.4f);
        Assert.True(button.activeSelf);
        Assert.Equal("No energy left to move. Consume glowing things.", button.GetComponentInChildren<UILabel>().text);
    }

    [Fact]
    public void KillRockHurtsOnlyAtSpeed()
    {
        Blob blob = Boot();
        // A velocity of (1, 0.3) has a squared speed of 1.09, just below the 1.1 of the next rock,
        // so the blob survives this hit.
        World.Collide(Rock(1, 0.3f), blob.gameObject);
        Assert.True(blob.live);
        World.Collide(Rock(1, 0.31622785f), blob.gameObject); // sqrMagnitude exactly 1.1
        Assert.False(blob.live);
    }

    [Fact]
    public void EnergyStatesSetTargetsThatTheBlobFollows()
    {
        Blob blob = Boot();
        EnergyManager energy = blob.energyManager;
        // Excited sets the idle speed target to 5.5, and idleSpeed approaches it. The
        // RedStateTransition component is gone by 4.2 seconds, and the fx object it made lasts
        // about a second longer.
        energy.MakeExcited();
        World.Run(3.8f);
        var red = blob.GetComponent<RedStateTransition>();
        GameObject fx = red.fx;
        Assert.Equal(5.5f, blob.targetIdleSpeed);
        Assert.InRange(blob.idleSpeed, 5.2f, 5.5f);
        Assert.Equal(1, blob.satiationTint.r, 1);
        Assert.Equal(1, blob.satiationTint2.g, 1);
        World.Run(0.4f);
        Assert.True(red == null);
        Assert.False(fx == null);
        World.Run(1);
        Assert.True(fx == null);

        energy.MakeGold();
        World.Run(3.5f);
        Assert.Equal(0.694f, blob.satiationTint.g, 1);
        Assert.Equal(0.125f, blob.satiationTint2.b, 1);
        Assert.InRange(blob.idleSpeed, 3, 3.2f);

        energy.MakeGuided();
        World.Run(3.5f);
        Assert.Equal(0.804f, blob.satiationTint.b, 1);
        Assert.Equal(0.773f, blob.satiationTint2.g, 1);
        Assert.InRange(blob.idleSpeed, 2.5f, 2.6f);

        energy.MakeVoid();
        World.Run(2.5f);
        Assert.InRange(blob.satiationTint.b, 0.1f, 0.2f);
        Assert.InRange(blob.idleSpeed, 0.1f, 0.3f);
    }

    [Fact]
    public void AutoPilotMovesAndTurnsOnlyWhenLiveOrIgnoringIt()
    {
        Blob blob = Boot();
        BlobAutoPilot pilot = blob.autoPilot;
        World.Make("Waypoint", 3, 0, 12, null);
        pilot.moveSpeed = 3;
        // While the blob is not live the autopilot does not move it. Setting ignoreLive lets it
        // reach within 0.5 of the waypoint and clears movePosition.
        blob.live = false;
        Vector3 start = blob.transform.position;
        pilot.MoveTo("Waypoint");
        World.Run(1);
        Assert.Equal(start, blob.transform.position);
        pilot.ignoreLive = true;
        Assert.True(World.RunUntil(() => !pilot.movePosition, 10));
        Assert.True(Vector3.Distance(blob.transform.position, new Vector3(3, 0, 12)) <= 0.5f);
        pilot.MoveTo(new Vector3(3, 2, 18));
        Assert.True(World.RunUntil(() => !pilot.movePosition, 10));

        blob.live = true;
        // A point 1000 units along -x makes the finished rotation face almost exactly along -x.
        pilot.RotateTowards(blob.transform.position + new Vector3(-1000, 0, 0));
        Assert.True(World.RunUntil(() => !pilot.moveRotation, 10));
        Assert.True(blob.transform.forward.x < -0.99f);
    }

    [Fact]
    public void BlobSoundsSplashesExplodesAndLights()
    {
        Blob blob = Boot();
        // An idle speed of 1.25 gives an audio pitch of 0.75.
        blob.idleSpeed = blob.targetIdleSpeed = 1.25f;
        World.Run(0.1f);
        Assert.Equal(0.75f, blob.audio.pitch, 2);
        Assert.True(blob.light.isPlaying);

        blob.transform.position = new Vector3(3, 2, 7);
        World.Collide(Floor.floor.gameObject, blob.gameObject);
        GameObject splash = GameObject.Find("DrownFx(Clone)");
        // The splash takes the blob's x and z but is placed at y -4.
        Assert.Equal(new Vector3(3, -4, 7), splash.transform.position);
        Assert.True(splash.GetComponentInChildren<ParticleSystem>().isPlaying);

        // The secondary tint starts fully opaque so the test can show the explosion fading its
        // alpha to 0.2 or below.
        blob.satiationTint2 = Color.white;
        World.Collide(Rock(2), blob.gameObject);
        World.Run(1);
        var blast = blob.GetComponentInChildren<BlobExplosion>();
        Assert.Equal(blob.transform, blast.transform.parent);
        Assert.True(blast.explosion.isPlaying);
        Assert.Equal("BlobExplosion", blob.audio.clip.name);
        Assert.InRange(blob.satiationTint2.a, 0, 0.2f);

        // The light is restarted when the blob is live and stops when the target tint is white.
        blob.light.Stop();
        World.Run(0.1f);
        Assert.False(blob.light.isPlaying);
        blob.live = true;
        World.Run(0.1f);
        Assert.True(blob.light.isPlaying);
        blob.targetTint = Color.white;
        World.Run(0.1f);
        Assert.False(blob.light.isPlaying);
    }

    [Fact]
    public void CameraFollowsAtSpeedHeightStopsAtLavaAndFocuses()
    {
        // Setting the LOD to 0 before Boot shows that startup sets it to 500.
        Shader.globalMaximumLOD = 0;
        Blob blob = Boot();
        SmoothFollowBlob follow = SmoothFollowBlob.instance;
        Camera.main.GetComponent<CameraFx>().globalGamma = 2.2f;
        blob.live = false;
        blob.idleSpeed = 0;
        World.Run(0.1f);
        // With the blob still at idle speed 0 the follow height is 16.18, and at idle speed 5 it
        // is 23.14.
        Assert.Equal(16.18f, follow.height, 2);
        Assert.Equal(2.2f, Shader.GetGlobalFloat("_GlobalGamma"), 3);
        Assert.Equal(500, Shader.globalMaximumLOD);

        blob.transform.position = new Vector3(2, -30, 1);
        World.Run(4);
        // After the blob falls to y -30, the camera ends up near y 10 rather than following it
        // down.
        Assert.Equal(16.18f - 6.18f, follow.transform.position.y, 1);

        blob.idleSpeed = 5;
        blob.transform.position = new Vector3(4, 1, -3);
        World.Run(0.1f);
        Assert.Equal(23.14f, follow.height, 2);
        follow.Focus();
        // Focus snaps the camera to directly above the blob at the follow height: 1 + 23.14 gives
        // y 24.14.
        Assert.True(Vector3.Distance(new Vector3(4, 24.14f, -3), follow.transform.position) < 0.01f);
    }
}
