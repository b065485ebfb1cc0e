using System;
using UnityEngine;
using Xunit;

// The stand-in's world is static: the tests run one at a time, and each boots anew.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the player joins it: Boot builds the boot scene, the tests add level layouts,
// step frames and send what the engine would (input, triggers, collisions).
static class World
{
    // Boots; with no level to start on, the level manager loads nothing.
    public static void Start(string levelOnStart = null)
    {
        Boot.Build();
        if (levelOnStart == null)
            LevelManager.instance.FirstLoadOff();
        else
            LevelManager.instance.levelOnStart = levelOnStart;
    }

    public static void Run(float seconds)
    {
        for (int frame = 0; frame < seconds * 30; frame++)
            Engine.Step(1 / 30f);
    }

    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 30 && !done(); frame++)
            Engine.Step(1 / 30f);
        return done();
    }

    public static GameObject Make(string name, float x, float y, float z, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    // Registers a level (after Start): a LevelRoot holding the level object, which carries
    // LevelPrefab and the given scripts, with its layout added by build.
    public static void Level(string name, Action<Transform> build, params Type[] scripts)
    {
        Engine.RegisterLevel(name, () =>
        {
            GameObject level = Make(name, 0, 0, 0, Make("LevelRoot", 0, 0, 0, null, typeof(LevelRoot)).transform, typeof(LevelPrefab));
            foreach (Type type in scripts)
                level.AddComponent(type);
            build(level.transform);
        });
    }

    // What the physics engine sends: a collision of target with other at other's position.
    public static void Collide(GameObject target, GameObject other, int contacts = 1)
    {
        var points = new ContactPoint[contacts];
        for (int i = 0; i < contacts; i++)
            points[i] = new ContactPoint { point = other.transform.position, otherCollider = other.GetComponent<Collider>() };
        target.SendMessage("OnCollisionEnter", new Collision { contacts = points });
    }

    public static void Trigger(GameObject target, GameObject other)
    {
        target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    public static void Press(KeyCode key)
    {
        Engine.keysDown.Add(key);
        Engine.Step(1 / 30f);
    }
}
