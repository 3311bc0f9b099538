/*
 * Builds a small level in code and then runs it from a script of input lines. The level has floor,
 * wall and ceiling boxes, a player with a gun marker and two bullet prefabs, a following camera,
 * four camera zones and three enemies. Every placed object is printed once. Then each script line
 * sets the held input, steps the given number of frames and prints one status line with the time,
 * the player, the camera, the enemies and the bullet count.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: builds the level in code, feeds the keyboard's input from a script and
/// runs the frames. Each script line is "frames [left|right] [jump] [fire1] [fire2] [fire3]".
/// </summary>
public class Program
{
    /// <summary>
    /// Width and height are full extents centred on (x, y), so a box spans x plus or minus width/2;
    /// its depth on z is 4.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(x, y, 0);
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = new Vector3(width, height, 4);
        collider.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A camera zone, on Ignore Raycast so that rays pass through it.
    /// </summary>
    static GameObject Zone(string name, float x)
    {
        // Centred at y 3 with height 6, a zone spans y 0 to 6, from the floor's top upward.
        GameObject zone = Box(name, x, 3, 1, 6, true);
        zone.layer = 2;
        return zone;
    }

    static GameObject Bullet(string name, string tag, int layer, int damage, Vector3 velocity)
    {
        // The layer argument goes to BulletScript, not to the object: the player's bullets get 8,
        // the enemies' layer, and the enemy bullet gets 9, the player's.
        GameObject bullet = Box(name, 0, 0, 0.3f, 0.3f, true);
        bullet.tag = tag;
        bullet.layer = 2;
        BulletScript script = bullet.AddComponent<BulletScript>();
        script.layer = layer;
        script.damage = damage;
        script.velocity = velocity;
        // Taken out of the frame loop, the bullet stays at the origin and only its Instantiate
        // copies take part in frames.
        bullet.MakePrefab();
        return bullet;
    }

    /// <summary>
    /// Every enemy gets the same base components before T; the caller sets T's fields afterwards
    /// through GetComponent.
    /// </summary>
    static GameObject Enemy<T>(string name, float x, float y) where T : Component, new()
    {
        GameObject enemy = new GameObject(name);
        enemy.layer = 8;
        enemy.transform.position = new Vector3(x, y, 0);
        enemy.AddComponent<CharacterController>();
        enemy.AddComponent<ActiveUnit>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<T>();
        return enemy;
    }

    /// <summary>
    /// Find only sees active objects still in the scene, so a destroyed enemy reads as gone from
    /// the end of the frame it was destroyed in.
    /// </summary>
    static string Place(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
            return name + " gone";
        ActiveUnit unit = go.GetComponent<ActiveUnit>();
        return name + " " + go.transform.position + (unit == null ? "" : " health " + unit.health);
    }

    public static void Main(string[] args)
    {
        // Floor spans x -20 to 80 with its top at y 0; Wall spans x -7 to -6 and y 0 to 10;
        // Ceiling spans x 4 to 8 and y 4 to 5.
        Box("Floor", 30, -0.5f, 100, 1);
        Box("Wall", -6.5f, 5, 1, 10);
        Box("Ceiling", 6, 4.5f, 4, 1);

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.layer = 9;
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<PlayerMove>();
        player.AddComponent<AxisLock>();
        player.AddComponent<Animator>();
        // No ActiveUnit is added here by name, so this relies on one of the components above
        // bringing one with it; otherwise this line throws.
        player.GetComponent<ActiveUnit>().health = 30;
        GameObject gunMarker = new GameObject("gunMarker");
        gunMarker.transform.parent = player.transform;
        // Set after parenting, this becomes the offset (0.7, 0.2) from the player at (0, 1), so
        // the marker moves to the other side when the player's x scale turns to -1.
        gunMarker.transform.position = new Vector3(0.7f, 1.2f, 0);
        PlayerMove move = player.GetComponent<PlayerMove>();
        move.bulletObjectGun = Bullet("Bullet", "Player", 8, 2, new Vector3());
        move.bulletObjectSword = Bullet("Sword", "Player", 8, 5, new Vector3());

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 1, -10);
        mainCamera.AddComponent<Camera>();
        PlayerCamera playerCamera = mainCamera.AddComponent<PlayerCamera>();
        playerCamera.target = player.transform;

        GameObject xLock = new GameObject("X Axis Lock");
        xLock.transform.position = new Vector3(0, 4, 0);
        GameObject yLock = new GameObject("Y Axis Lock");
        yLock.transform.position = new Vector3(30, 0, 0);
        GameObject fixedTarget = new GameObject("Camera Target");
        fixedTarget.transform.position = new Vector3(26, 3, 0);
        fixedTarget.AddComponent<CameraTarget>();
        Zone("X Axis Zone", 12).AddComponent<XAxisCameraTrigger>().target = xLock.transform;
        Zone("Y Axis Zone", 16).AddComponent<YAxisCameraTrigger>().target = yLock.transform;
        Zone("Fixed Zone", 20).AddComponent<FixedCameraTrigger>().target = fixedTarget.GetComponent<CameraTarget>();
        Zone("Follow Zone", 24).AddComponent<PlayerFollowCameraTrigger>();

        // The enemies' gravity is set as a scene would: at their default of 1 the shoot-and-jump enemy
        // jumps again long before it lands.
        Enemy<DogEnemy>("Dog", 40, 1).GetComponent<DogEnemy>().gravity = 20;
        // This trigger shares Geo's object with its CharacterController, and pairs on one object
        // are skipped, so it reports only overlaps with other objects.
        GameObject geo = Enemy<GeoEnemy>("Geo", 50, 5);
        BoxCollider contact = geo.AddComponent<BoxCollider>();
        contact.size = new Vector3(0.5f, 1.5f, 0.5f);
        contact.isTrigger = true;
        GameObject shooter = Enemy<ShootJumpEnemy>("Shooter", 60, 1);
        ShootJumpEnemy shootJump = shooter.GetComponent<ShootJumpEnemy>();
        shootJump.gravity = 20;
        shootJump.jumpHeight = 2;
        shootJump.bulletObject = Bullet("Enemy Bullet", "Untagged", 9, 2, new Vector3(-5, 0, 0));

        foreach (Transform placed in Object.FindObjectsOfType<Transform>())
            Console.WriteLine(placed.gameObject.name + " at " + placed.position);

        // Indexed by playerCamera.mode, so this order has to match that numbering.
        string[] mode = { "PLAYER_FOLLOW", "FIXED", "XAXIS", "YAXIS" };
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // The search starts at word 1, so the frame count is never read as a word; "left" wins
            // when both directions appear, as in "10 left right", which gives -1.
            Input.Set("Horizontal", Array.IndexOf(words, "left", 1) > 0 ? -1 : Array.IndexOf(words, "right", 1) > 0 ? 1 : 0);
            foreach (string button in new[] { "Jump", "Fire1", "Fire2", "Fire3" })
                Input.Set(button, Array.IndexOf(words, button.ToLower(), 1) > 0 ? 1 : 0);
            // A first word that is not an integer throws and ends the run; 0 steps nothing but
            // still prints, and 50 frames move Time.time on by 1.00.
            for (int frame = int.Parse(words[0]); frame > 0; frame--)
                Engine.Step();

            string facing = player.transform.localScale.x < 0 ? " facing left" : " facing right";
            // The bullet count leaves out the prefabs, since they are out of the scene.
            Console.WriteLine(string.Format("t={0:F2} | {1}{2} | camera {3} {4} | {5} | {6} | {7} | bullets {8}",
                Time.time, Place("Player"), GameObject.Find("Player") == null ? "" : facing, mainCamera.transform.position,
                mode[playerCamera.mode], Place("Dog"), Place("Geo"), Place("Shooter"), Object.FindObjectsOfType<BulletScript>().Length));
        }
    }
}
