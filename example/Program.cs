// Does the engine's part: builds the scene, presses Host and runs frames from typed input lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Build must run before StartHost, which turns the inactive player prefab into the live
    /// player; input ends when ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        MyNetworkManager manager = Build();
        manager.StartHost();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A line such as "5 Mouse0" runs five frames with Mouse0 pressed only in the first; a
            // line without a leading count runs one frame.
            Engine.Run(line);
            Console.WriteLine(Status());
        }
        manager.StopHost();
        Camera camera = Camera.main;
        Console.WriteLine($"stopped: camera {camera.transform.position} orthographic {camera.orthographic} cursor {Cursor.lockState}");
    }

    public static string Status()
    {
        // Only live objects are found, so the inactive player prefab is skipped and index 0 is the
        // copy StartHost spawned; with no live Player this throws.
        GameObject player = GameObject.FindGameObjectsWithTag("Player")[0];
        ShootBullets shooter = player.GetComponent<ShootBullets>();
        // Enemy prefabs are inactive too, so only spawned enemies are listed; each must carry a
        // HealthDisplay whose hpText is set, as the enemy from Build does.
        var enemies = GameObject.FindGameObjectsWithTag("Enemy").Select(e => $" {e.transform.position} {e.GetComponent<HealthDisplay>().hpText.text}");
        return $"{Time.time:F2}s player {player.transform.position} looks {Camera.main.transform.forward} gun {shooter.activeGunNbr} shots {Get<Gun>(shooter, "activeGun").shotsLeft}"
            + $" bullets {GameObject.FindGameObjectsWithTag("Bullet").Length} enemies{string.Concat(enemies)}";
    }

    // Makes the scene, with the values an Inspector would hold, in an empty world.
    public static MyNetworkManager Build()
    {
        // Reset comes first so objects, pending destroys and the clock from an earlier build are
        // gone before new objects register themselves.
        Engine.Reset();
        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>().orthographic = true;
        cameraObject.transform.position = new Vector3(0, 70, 0);
        // A 90-degree turn about x takes forward (0, 0, 1) to (0, -1, 0), so from y = 70 the
        // camera looks straight down.
        cameraObject.transform.localEulerAngles = new Vector3(90, 0, 0);
        GameObject ground = Box("Ground", "Untagged", new Vector3(100, 1, 100), false);
        ground.SetActive(true);
        // Layer 8 matches the player's groundMask of 1 << 8 = 256, and at y = -0.5 this
        // 1-unit-thick box has its top face at y = 0.
        ground.layer = 8;
        ground.transform.position = new Vector3(0, -0.5f, 0);

        GameObject bulletObject = Box("Bullet", "Bullet", new Vector3(0.2f, 0.2f, 0.2f), true);
        bulletObject.AddComponent<Rigidbody>();
        Bullet bullet = bulletObject.AddComponent<Bullet>();
        Set(bullet, "enemyTag", "Enemy");

        // The pistol gets 12 rounds and one spawn point at x = 0; the shotgun gets 2 rounds and
        // spawn points at x = -0.3, 0 and 0.3, so each shot fires three bullets.
        var guns = new List<Gun> { MakeGun("Pistol", null, 12, 0), MakeGun("Shotgun", null, 2, -0.3f, 0, 0.3f) };
        var pickups = new List<GunPickup>();
        foreach (Gun gun in guns)
        {
            GameObject pickupObject = Box(gun.gameObject.name + " Pickup", "Pickup", new Vector3(1, 1, 1), true);
            pickupObject.AddComponent<Rigidbody>();
            pickups.Add(pickupObject.AddComponent<GunPickup>());
            // Count is read after Add, so the pickup for guns[i] gets gunNbr i: 0 for the pistol,
            // 1 for the shotgun.
            pickups[^1].gunNbr = pickups.Count - 1;
        }
        // The only live pickup: a copy of the shotgun pickup 5 units ahead of the player's start,
        // while both pickup prefabs stay inactive.
        UnityEngine.Object.Instantiate(pickups[1], new Vector3(0, 0.5f, 5), Quaternion.identity);

        var player = new GameObject("Player") { tag = "Player" };
        // StartHost instantiates this prefab, and Instantiate points the copy's fields that refer
        // inside this tree, such as hand, activeGun and groundCheck, at the copy's own children.
        player.SetActive(false);
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        Transform body = Child("Body", player.transform, new Vector3(0, 0.6f, 0));
        Transform hand = Child("Hand", body, new Vector3(0.3f, -0.2f, 0.5f));
        MovePlayer movePlayer = player.AddComponent<MovePlayer>();
        // Local y = -1 puts the check at the player's feet, y = 0 in the world.
        movePlayer.groundCheck = Child("GroundCheck", player.transform, new Vector3(0, -1, 0));
        movePlayer.groundMask = 1 << 8;
        movePlayer.jumpHeight = 8;
        PlayerCamera playerCamera = player.AddComponent<PlayerCamera>();
        Set(playerCamera, "playerBody", body);
        Set(playerCamera, "camPos", Child("CamPos", body, new Vector3(0, 0.4f, 0)));
        ShootBullets shooter = player.AddComponent<ShootBullets>();
        Set(shooter, "guns", guns);
        Set(shooter, "hand", hand);
        // Unlike the prefabs in guns, this pistol is a live child of the hand and is copied with
        // the player, while guns keeps pointing at the shared prefabs.
        Set(shooter, "activeGun", MakeGun("Pistol", hand, 12, 0));
        Set(shooter, "bulletPrefab", bullet);
        Pickup pickup = player.AddComponent<Pickup>();
        pickup.gunsToPickUp = pickups;
        pickup.throwPoint = Child("ThrowPoint", player.transform, new Vector3(1.5f, -0.5f, 0));

        GameObject enemy = Box("Enemy", "Enemy", new Vector3(1, 2, 1), false);
        HealthDisplay display = enemy.AddComponent<HealthDisplay>();
        Set(display, "health", enemy.AddComponent<ReceiveDamage>());
        display.healthBarImage = Child("Health Bar", enemy.transform, Vector3.up).gameObject.AddComponent<Image>();
        display.hpText = Child("Health Text", enemy.transform, Vector3.up).gameObject.AddComponent<Text>();
        display.hpText.text = "10/10";
        var spawner = new GameObject("Enemy Spawner");
        spawner.transform.position = new Vector3(0, 1, 20);
        Set(spawner.AddComponent<SpawnEnemies>(), "enemyPrefab", enemy);

        MyNetworkManager manager = new GameObject("Network Manager").AddComponent<MyNetworkManager>();
        manager.playerPrefab = player;
        return manager;
    }

    // A gun with a bullet spawn point half a unit ahead at each x; a prefab where it has no parent
    private static Gun MakeGun(string name, Transform parent, int magSize, params float[] spawnXs)
    {
        // With a null parent the gun is a root object and is made inactive as a prefab; under a
        // hand it stays active.
        Transform gunTransform = Child(name, parent, new Vector3());
        gunTransform.gameObject.SetActive(parent != null);
        Gun gun = gunTransform.gameObject.AddComponent<Gun>();
        gun.magSize = magSize;
        gun.bulletSpawnPoints = spawnXs.Select(x => Child("Bullet Spawn Point", gunTransform, new Vector3(x, 0, 0.5f)).gameObject).ToList();
        return gun;
    }

    private static Transform Child(string name, Transform parent, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        // Parent first: SetParent keeps the world pose, so the local position has to be set after
        // it to be measured from the parent.
        child.SetParent(parent);
        child.localPosition = localPosition;
        return child;
    }

    // An inactive box, as prefabs are
    private static GameObject Box(string name, string tag, Vector3 size, bool isTrigger)
    {
        var box = new GameObject(name) { tag = tag };
        Collider collider = box.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        box.SetActive(false);
        return box;
    }

    // Sets a field as the Inspector would, private [SerializeField] ones too.
    public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

    public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

    /// <summary>
    /// GetField searches the runtime type, so a private field declared in a base class is not
    /// found, and a missing name gives null, on which Set and Get throw.
    /// </summary>
    private static FieldInfo Field(object target, string field) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
}
