/*
 * Drives a hosted game through scripted input lines and checks the world that results: walking and
 * jumping, mouse look, the camera handover, firing and reloading, damage, gun pickups, enemy
 * spawning, and two older player scripts attached to the player prefab. Each test gets a manager
 * from Program.Build, starts it as host, feeds lines to Engine.Run, and then finds objects by tag.
 * Private fields are read and written through Program.Get and Program.Set. Because every lookup
 * searches the one shared world, parallel test runs are turned off.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The world is one, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Single throws unless exactly one object has the Player tag, so a test that never starts a
    /// host fails here.
    /// </summary>
    private static GameObject Player => GameObject.FindGameObjectsWithTag("Player").Single();
    /// <summary>
    /// These tag queries run again on every access, so an array kept in a local does not pick up
    /// objects created or destroyed later.
    /// </summary>
    private static GameObject[] Bullets => GameObject.FindGameObjectsWithTag("Bullet");
    private static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
    private static GameObject[] Pickups => GameObject.FindGameObjectsWithTag("Pickup");
    private static Gun HeldGun => Program.Get<Gun>(Player.GetComponent<ShootBullets>(), "activeGun");

    /// <summary>
    /// The manager is returned so a test can stop the host afterwards.
    /// </summary>
    private static MyNetworkManager Host()
    {
        MyNetworkManager manager = Program.Build();
        manager.StartHost();
        return manager;
    }

    /// <summary>
    /// Each argument is a separate Engine.Run call, made in order, so Run("Jump", "29") applies
    /// Jump before the 29.
    /// </summary>
    private static void Run(params string[] lines) => Array.ForEach(lines, Engine.Run);

    // Equal to the two decimals that Vector3 prints
    private static void Near(Vector3 expected, Vector3 actual) => Assert.Equal(expected.ToString(), actual.ToString());

    [Fact]
    public void HostGivesTheLocalPlayerTheCameraAndStartsTheSpawner()
    {
        Host();
        // The camera is expected to sit on this private transform and face the same way.
        Transform camPos = Program.Get<Transform>(Player.GetComponent<PlayerCamera>(), "camPos");
        Assert.True(Player.GetComponent<MovePlayer>().isLocalPlayer);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Camera.main.orthographic);

        Run("50 Vertical 1, Mouse X 10");
        Near(camPos.position, Camera.main.transform.position);
        Near(camPos.forward, Camera.main.transform.forward);
        // The walk ends exactly as the spawner's first enemy appears, as the spawner test also
        // shows with 49 and then 1 step.
        Assert.Single(Enemies);
    }

    [Fact]
    public void WalkAtSpeedOnTheGroundAndJumpOnlyFromIt()
    {
        Host();
        Run("50 Vertical 1");
        // The player starts at x 0 and z 0, 1 unit up, and walking forward ends 6 units along +z.
        Near(new Vector3(0, 1, 6), Player.transform.position);

        Run("Jump", "29");
        float top = Player.transform.position.y;
        Assert.True(top > 2);
        // In mid-air Jump adds nothing, so the fall goes on.
        Run("Jump", "15");
        Assert.True(Player.transform.position.y < top - 0.3f);
        Run("60");
        // The player lands on the ground at the same spot, so the jump moved it only vertically.
        Near(new Vector3(0, 1, 6), Player.transform.position);
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheBodyUpToNinetyDegrees()
    {
        Host();
        // Forward starts along +z, so a Mouse X of 45 gives a quarter turn to +x.
        Run("Mouse X 45");
        Near(new Vector3(1, 0, 0), Player.transform.forward);
        // A pitch of -100 stops at straight down. The following Mouse Y 45 then returns the view
        // to level, so the pitch was held at 90 degrees and not carried further.
        Run("10 Mouse Y -100");
        Near(new Vector3(0, -1, 0), Camera.main.transform.forward);
        Run("Mouse Y 45");
        Near(new Vector3(1, 0, 0), Camera.main.transform.forward);
        Run("10 Mouse Y 100");
        Near(new Vector3(0, 1, 0), Camera.main.transform.forward);
    }

    [Fact]
    public void LeavingGivesTheOverviewCameraAndFreesTheCursor()
    {
        MyNetworkManager manager = Host();
        Run("50 Vertical 1, Mouse X 10");
        manager.StopHost();
        // After StopHost the main camera sits 70 units above the origin and looks straight down.
        Near(new Vector3(0, 70, 0), Camera.main.transform.position);
        Near(new Vector3(0, -1, 0), Camera.main.transform.forward);
        Assert.True(Camera.main.orthographic);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void ClickFiresTheHeldGunByItsRateAndMagazine()
    {
        Host();
        Gun pistol = HeldGun;
        Vector3 spawnPoint = pistol.bulletSpawnPoints[0].transform.position;
        Run("Mouse0");
        GameObject bullet = Assert.Single(Bullets);
        // Sooner than timeBetweenShots: no shot
        Run("Mouse0", "4");
        Assert.Single(Bullets);
        // During the four steps the first bullet moved one unit along +z.
        Near(spawnPoint + Vector3.forward, bullet.transform.position);

        // Together with the first shot these eleven make twelve, which empties the magazine.
        for (int shot = 0; shot < 11; shot++)
        {
            Run("12", "Mouse0");
        }
        Assert.Equal(0, pistol.shotsLeft);
        Run("13", "Mouse0");
        // A click on an empty magazine creates no new bullet at the spawn point.
        Assert.DoesNotContain(Bullets, b => b.transform.position.ToString() == spawnPoint.ToString());
        // The magazine stays empty for the next 30 steps and holds 12 again after 6 more.
        Run("30");
        Assert.Equal(0, pistol.shotsLeft);
        Run("6");
        Assert.Equal(12, pistol.shotsLeft);
    }

    [Fact]
    public void BulletsWoundEnemiesUntilTheyAreGoneAndPassThroughEachOther()
    {
        Host();
        Run("50");
        GameObject enemy = Assert.Single(Enemies);
        // The enemy is moved into the line of fire, 4 units ahead at the player's height.
        enemy.transform.position = new Vector3(0, 1, 4);
        HealthDisplay display = enemy.GetComponent<HealthDisplay>();
        Run("Mouse0", "20");
        // One hit removes 1 of 10 health, the bar fills to 0.9, and the bullet is gone.
        Assert.Equal("9/10", display.hpText.text);
        Assert.Equal(0.9f, display.healthBarImage.fillAmount);
        Assert.Empty(Bullets);
        for (int shot = 0; shot < 9; shot++)
        {
            Run("Mouse0", "12");
        }
        Run("20");
        // Unity's == returns true for a destroyed object, so this checks that the tenth hit
        // removed the enemy.
        Assert.True(enemy == null);

        Bullet prefab = Program.Get<Bullet>(Player.GetComponent<ShootBullets>(), "bulletPrefab");
        // Two bullets overlap at one point, and both still exist after a step.
        UnityEngine.Object.Instantiate(prefab, Vector3.up * 5, Quaternion.identity);
        UnityEngine.Object.Instantiate(prefab, Vector3.up * 5, Quaternion.identity);
        Run("1");
        Assert.Equal(2, Bullets.Length);
    }

    [Fact]
    public void FInRangeOfAPickupSwapsItForTheHeldGun()
    {
        Host();
        ShootBullets shooter = Player.GetComponent<ShootBullets>();
        // F does nothing while no pickup is in range.
        Run("F");
        Assert.Equal(0, shooter.activeGunNbr);
        Assert.Single(Pickups);

        // After 40 steps forward the pickup is in range. The swap holds gun 1 with 2 shots and
        // drops gun 0 as a pickup at the throw point.
        Run("40 Vertical 1", "F");
        Assert.Equal(1, shooter.activeGunNbr);
        Gun shotgun = HeldGun;
        Assert.Equal(2, shotgun.shotsLeft);
        GunPickup pistol = Assert.Single(Pickups).GetComponent<GunPickup>();
        Assert.Equal(0, pistol.gunNbr);
        Near(Player.GetComponent<Pickup>().throwPoint.position, pistol.transform.position);
        // The new gun rides in the hand and fires from its three spawn points.
        Run("Mouse X 45, Mouse0");
        Near(Program.Get<Transform>(shooter, "hand").position, shotgun.transform.position);
        Assert.Equal(3, Bullets.Length);
    }

    [Fact]
    public void TheSpawnerSendsAnEnemyEachSecondThatLastsTenSeconds()
    {
        Host();
        Run("49");
        Assert.Empty(Enemies);
        Run("1");
        GameObject first = Assert.Single(Enemies);
        // Spawns are expected within 4 units of x 0 and z 20.
        Assert.InRange(first.transform.position.x, -4, 4);
        Assert.InRange(first.transform.position.z, 16, 24);
        Run("495");
        Assert.True(first != null);
        // If enemies appear every 50 steps, steps 50 through 550 produce eleven, and removing the
        // first leaves ten.
        Run("6");
        Assert.True(first == null);
        Assert.Equal(10, Enemies.Length);
    }

    [Fact]
    public void EarlierPlayerMovementMovesThroughCmdMoveAndTakesTheCamera()
    {
        // The scripts are attached to the prefab before StartHost so the spawned player carries
        // them, with fields copied from the components already on it.
        MyNetworkManager manager = Program.Build();
        GameObject prefab = manager.playerPrefab;
        PlayerCamera playerCamera = prefab.GetComponent<PlayerCamera>();
        PlayerMovement movement = prefab.AddComponent<PlayerMovement>();
        movement.playerBody = Program.Get<Transform>(playerCamera, "playerBody");
        movement.groundCheck = prefab.GetComponent<MovePlayer>().groundCheck;
        movement.groundMask = 1 << 8;
        Program.Set(movement, "camPos", Program.Get<Transform>(playerCamera, "camPos").gameObject);
        manager.StartHost();
        Near(Program.Get<GameObject>(Player.GetComponent<PlayerMovement>(), "camPos").transform.position, Camera.main.transform.position);
        // MovePlayer's 6 and PlayerMovement's 12 units a second
        Run("50 Vertical 1");
        // The 18 units along +z show that both movement scripts run each step.
        Near(new Vector3(0, 1, 18), Player.transform.position);
    }

    [Fact]
    public void EarlierFiringScriptsMakeOneBulletEachForTheOwnerOnly()
    {
        MyNetworkManager manager = Program.Build();
        GameObject prefab = manager.playerPrefab;
        Bullet bullet = Program.Get<Bullet>(prefab.GetComponent<ShootBullets>(), "bulletPrefab");
        var unowned = new GameObject("Unowned");
        // The unowned object is never spawned as a player, so its scripts must not fire.
        foreach (GameObject owner in new[] { prefab, unowned })
        {
            Program.Set(owner.AddComponent<MyNetworkPlayer>(), "bulletPrefab", bullet);
            PlayerFire fire = owner.AddComponent<PlayerFire>();
            Program.Set(fire, "bulletPrefab", bullet.gameObject);
            Program.Set(fire, "bulletSpawnPoint", owner == prefab ? prefab.GetComponent<Pickup>().throwPoint : owner.transform);
        }
        manager.StartHost();
        Run("Mouse X 45, Mouse0");
        Assert.All(Bullets, b => Near(Player.transform.forward, b.transform.forward));
        // A remote player's shot reaches the host as a Command, and its Rpc makes no second bullet there.
        typeof(MyNetworkPlayer).GetMethod("CmdFire", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(unowned.GetComponent<MyNetworkPlayer>(), new object[] { Vector3.up, 0.0 });

        // The held gun's, PlayerFire's at the throw point, MyNetworkPlayer's at the player and the remote one
        var expected = new[] { HeldGun.bulletSpawnPoints[0].transform.position, Player.GetComponent<Pickup>().throwPoint.position, Player.transform.position, Vector3.up };
        // Both sides are compared as sorted strings, so creation order does not matter, and the
        // counts must both be four.
        Assert.Equal(expected.Select(p => p.ToString()).OrderBy(p => p), Bullets.Select(b => b.transform.position.ToString()).OrderBy(p => p));
    }
}
