// The host's part of starting the game, which the engine does in Unity: builds the boot scene's
// objects and wires them as the scene and the inspector would, with blank placeholder assets.
using System;
using System.IO;
using UnityEngine;

public static class Boot
{
    /// <summary>
    /// Makes a named object, parents it, then adds each listed component in order. Parenting comes
    /// first, as Engine.Asset asks for prefab children, and it puts scene children under the
    /// inactive root before their components exist.
    /// </summary>
    static GameObject Add(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    // A placeholder effect prefab: an object with a child particle system.
    static GameObject Effect(string name)
    {
        GameObject fx = Engine.Asset(name);
        Add("Particles", fx.transform, typeof(ParticleSystem));
        return fx;
    }

    // Empties the scene and builds the boot objects; their Awake runs here, their Start on the
    // first frame.
    public static void Build()
    {
        // Clear comes first because it rebuilds the layer table and drops registered assets, which
        // would wipe the Blob layer and the effect prefabs added after it.
        Engine.Clear();
        Screen.width = 1024;
        Screen.height = 768;
        // Index 8 lies past the built-in indexes 0 to 4 that Clear fills, so
        // LayerMask.NameToLayer("Blob") returns 8 and a raycast mask with bit 8 set (value 256)
        // selects the blob.
        Engine.layers["Blob"] = 8;
        Debug.isDebugBuild = true;

        // These three prefabs are only registered by name for Resources.Load; drown, dissolve and
        // explosion are also handed to components below.
        Effect("BlueStateTransitionFx");
        Effect("RedStateTransitionFx");
        Effect("GoldStateTransitionFx");
        // ExplosionFx bypasses Effect: instead of one Particles child, it gets three named
        // particle children, each assigned to a BlobExplosion field.
        GameObject drown = Effect("DrownFx"), dissolve = Effect("DissolveFx"), explosion = Engine.Asset("ExplosionFx");
        var blast = explosion.AddComponent<BlobExplosion>();
        blast.stars1 = Add("Stars1", explosion.transform, typeof(ParticleSystem)).particleSystem;
        blast.stars2 = Add("Stars2", explosion.transform, typeof(ParticleSystem)).particleSystem;
        blast.explosion = Add("Explosion", explosion.transform, typeof(ParticleSystem)).particleSystem;

        // The boot scene is built inactive, then woken at once, as a loaded scene is.
        var root = new GameObject("Game");
        // The root stays inactive while children are added and their fields set, so every field is
        // in place before any Awake reads it.
        root.SetActive(false);
        root.AddComponent<Root>();
        Transform top = root.transform;

        var levelManager = Add("LevelManager", top, typeof(LevelManager)).GetComponent<LevelManager>();
        levelManager.levelOnStart = "MainMenu";
        // The empty Levels child becomes LevelManager.root, the object under which
        // RecordsPanel.Show searches for the level's LevelScoreTracker and LevelMetrics.
        levelManager.root = Add("Levels", levelManager.transform).transform;

        GameObject blobObject = Add("Blob", top, typeof(AudioSource), typeof(Rigidbody), typeof(Renderer), typeof(SphereCollider),
            typeof(Blob), typeof(BlobAnimation), typeof(BlobAutoPilot), typeof(EnergyManager), typeof(BlobTools));
        // LandingZone and MarkerGold react only to colliders on objects tagged "Blob".
        blobObject.tag = "Blob";
        blobObject.layer = Engine.layers["Blob"];
        var blob = blobObject.GetComponent<Blob>();
        blob.light = Add("LightParticles", blobObject.transform, typeof(ParticleSystem)).particleSystem;
        blob.trail = Add("Trail", blobObject.transform, typeof(ParticleSystem)).particleSystem;
        Add("Light", blobObject.transform, typeof(Light), typeof(BlobLight)).GetComponent<BlobLight>().blob = blob;
        blobObject.GetComponent<BlobAutoPilot>().moveSpeed = 3;
        var blobAnimation = blobObject.GetComponent<BlobAnimation>();
        blobAnimation.drownFx = drown;
        blobAnimation.explosionFx = explosion;
        blobAnimation.dissolveFx = dissolve;
        blobAnimation.blobNoiseSound = Clip("BlobNoise");
        blobAnimation.blobExplosionSound = Clip("BlobExplosion");
        blobAnimation.blobDissolveSound = Clip("BlobDissolve");

        var blobManager = Add("BlobManager", top, typeof(BlobManager)).GetComponent<BlobManager>();
        blobManager.blob = blob;
        blobManager.depthOfDeath = -10;

        GameObject mainCamera = Add("Main Camera", top, typeof(Camera), typeof(SmoothFollowBlob), typeof(CameraFx));
        // Camera.main looks the camera up by this tag among active objects.
        mainCamera.tag = "MainCamera";
        // Euler(90, 0, 0) pitches the forward axis straight down: the screen centre (512, 384)
        // gives (0, 0, 1) in Camera.Direction before rotation and (0, -1, 0) after, so screen rays
        // run downward.
        mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        mainCamera.GetComponent<SmoothFollowBlob>().blob = blob;

        GameObject floor = Add("Floor", top, typeof(Collider), typeof(Floor));
        floor.tag = "Floor";
        floor.transform.position = new Vector3(0, -5, 0);
        floor.GetComponent<Floor>().drownFx = drown;
        floor.GetComponent<Floor>().lavaFlow = Add("LavaFlow", floor.transform, typeof(Renderer));
        Add("Lava", top).transform.position = new Vector3(0, -5, 0);

        // Created before the InputController, so its Update reads what the gestures set in the same frame.
        Add("FingerGestures", top, typeof(FingerGestures));
        GameObject input = Add("InputController", top, typeof(AudioSource), typeof(InputController));
        GameObject reloadButton = Add("ReloadButton", input.transform);
        Add("Label", reloadButton.transform, typeof(UILabel));
        // The button is deactivated after its label is added, so it starts hidden with its UILabel
        // already attached.
        reloadButton.SetActive(false);
        input.GetComponent<InputController>().reloadButton = reloadButton;

        var sounds = Add("SoundManager", top, typeof(SoundManager)).GetComponent<SoundManager>();
        sounds.blobNotes = new[] { Clip("Note1"), Clip("Note2"), Clip("Note3") };
        sounds.landingZoneComplete = Clip("LandingZoneComplete");
        sounds.landingZoneLost = Clip("LandingZoneLost");
        GameObject music = Add("GameAudioManager", top, typeof(AudioSource), typeof(GameAudioManager));
        music.GetComponent<GameAudioManager>().music = music.audio;
        music.audio.enabled = false;
        Add("StreamingConfiguration", top, typeof(StreamingConfiguration)).GetComponent<StreamingConfiguration>().configurationFile =
            new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Configuration.txt")));
        Add("TutorialManager", top, typeof(TutorialManager));
        Add("DrawManager", top, typeof(DrawManager)).GetComponent<DrawManager>().markerPrefabs =
            new[] { Engine.Asset("MarkerGuidance"), Engine.Asset("MarkerSpeed"), Engine.Asset("MarkerSlow") };

        GameObject loadingScreen = Add("LoadingScreen", top, typeof(LoadingArea));
        // LoadingArea fades this NoiseMaskClip, which it finds through GetComponentInChildren; its
        // renderer starts disabled.
        Add("PleaseWait", loadingScreen.transform, typeof(Renderer), typeof(NoiseMaskClip)).renderer.enabled = false;
        var records = Add("RecordsPanel", top, typeof(RecordsPanel)).GetComponent<RecordsPanel>();
        records.label = Add("Label", records.transform, typeof(UILabel)).GetComponent<UILabel>();
        // The label stays hidden until RecordsPanel.Show fills and enables it.
        records.label.enabled = false;
        GameObject whiteScreen = Add("WhiteScreenFade", top, typeof(Renderer), typeof(WhiteScreenFade));
        whiteScreen.renderer.enabled = false;
        // The stub renderer's material getter creates its single material on first use; the fade
        // starts white with alpha 0.
        whiteScreen.renderer.material.color = new Color(1, 1, 1, 0);

        // Activation calls Awake and then OnEnable for each behaviour in tree order, so singletons
        // such as Root.root and RecordsPanel.instance are set when Build returns.
        root.SetActive(true);
    }
}
