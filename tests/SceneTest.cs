/*
 * Gives each test an empty scene and the shared builders it needs to fill that scene. Boxes get
 * fixed sizes, and the player, enemies and bullet prefabs get fixed names, tags and layers; the
 * tests' expected positions and counts depend on all of these. Frames advance only through
 * Engine.Step, called by Run or Track.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene; the helpers build its parts as the example does.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        // xUnit builds a new instance for each test, so the engine is emptied before every test.
        // Engine is static state, which is why parallel test runs are switched off above.
        Engine.Clear();
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    /// <summary>
    /// Runs the frames and gives the lowest and highest the object stood on that axis.
    /// </summary>
    protected static (float lowest, float highest) Track(GameObject go, int frames, int axis)
    {
        // Starting from the extreme float values lets the first sample set both bounds. Only
        // positions after each frame are sampled, not the starting one.
        float lowest = float.MaxValue;
        float highest = float.MinValue;
        for (int i = 0; i < frames; i++)
        {
            Run(1);
            // The axis index selects from the position vector: 0 is x, 1 is y, 2 is z.
            lowest = System.Math.Min(lowest, go.transform.position[axis]);
            highest = System.Math.Max(highest, go.transform.position[axis]);
        }
        return (lowest, highest);
    }

    protected static GameObject Box(float x, float y, float width, float height, bool trigger = false)
    {
        GameObject box = new GameObject("Box");
        box.transform.position = new Vector3(x, y, 0);
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = new Vector3(width, height, 4);
        collider.isTrigger = trigger;
        return box;
    }

    protected static GameObject Floor()
    {
        // The floor is 200 wide and 1 tall, with its top at y 0, so it lies under any object
        // within 100 units of the origin on x.
        return Box(0, -0.5f, 200, 1);
    }

    /// <summary>
    /// The player with its gunMarker half a unit in front of its center.
    /// </summary>
    protected static GameObject Player(float x, float y)
    {
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.layer = 9;
        player.transform.position = new Vector3(x, y, 0);
        player.AddComponent<PlayerMove>();
        player.AddComponent<Animator>();
        GameObject marker = new GameObject("gunMarker");
        marker.transform.parent = player.transform;
        // The world position is set after parenting, so the marker sits half a unit to the right
        // of the player. Shots spawn at this point.
        marker.transform.position = new Vector3(x + 0.5f, y, 0);
        return player;
    }

    protected static GameObject BulletPrefab(string tag, int layer)
    {
        GameObject bullet = Box(0, 0, 0.2f, 0.2f, true);
        bullet.tag = tag;
        // The BulletScript layer is a separate field from the object's own layer.
        bullet.AddComponent<BulletScript>().layer = layer;
        bullet.MakePrefab();
        return bullet;
    }

    protected static GameObject Enemy<T>(string name, float x, float y) where T : Component, new()
    {
        GameObject enemy = new GameObject(name);
        enemy.transform.position = new Vector3(x, y, 0);
        enemy.AddComponent<CharacterController>();
        enemy.AddComponent<ActiveUnit>();
        enemy.AddComponent<Animator>();
        // T is added last, after the controller, the unit and the animator.
        enemy.AddComponent<T>();
        return enemy;
    }

    protected static BulletScript[] Bullets()
    {
        // Tests compare this count before and after frames to see bullets being spawned and
        // removed.
        return Object.FindObjectsOfType<BulletScript>();
    }
}
