using Mirror;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gun script: fires the gun in hand by its stats and swaps it for another. Pickup.gunsToPickUp
/// mirrors the default list of guns; both are indexed by GunPickup.gunNbr.
/// </summary>
public class ShootBullets : NetworkBehaviour
{
    // Gun prefabs, in weapon-number order
    [SerializeField]
    private List<Gun> guns;
    // Where the held gun sits
    [SerializeField]
    private Transform hand;
    // The gun now held, a child of the hand
    [SerializeField]
    private Gun activeGun;
    [SerializeField]
    private Bullet bulletPrefab;

    public int activeGunNbr = 0;
    // Time of the held gun's last shot
    private float lastShotTime = float.NegativeInfinity;
    // Time at which the running reload fills the magazine; infinity while none runs
    private float reloadDoneTime = float.PositiveInfinity;

    void Update()
    {
        if (Time.time >= reloadDoneTime)
        {
            activeGun.shotsLeft = activeGun.magSize;
            reloadDoneTime = float.PositiveInfinity;
        }

        if (isLocalPlayer && Input.GetKeyDown(KeyCode.Mouse0) && Time.time - lastShotTime >= activeGun.timeBetweenShots && activeGun.shotsLeft > 0)
        {
            lastShotTime = Time.time;
            activeGun.shotsLeft--;
            // The shot that empties the magazine starts the reload.
            if (activeGun.shotsLeft == 0)
            {
                reloadDoneTime = Time.time + activeGun.reloadTime;
            }
            CmdFire();
        }
    }

    [Command]
    void CmdFire()
    {
        // One bullet at every spawn point of the held gun, facing the way that point faces
        foreach (GameObject spawnPoint in activeGun.bulletSpawnPoints)
        {
            Bullet bullet = Instantiate(bulletPrefab, spawnPoint.transform.position, spawnPoint.transform.rotation);
            bullet.damage = (int)activeGun.damage;
            NetworkServer.Spawn(bullet.gameObject);
        }
    }

    // Puts a new copy of gun gunNbr, with a full magazine, in the hand in place of the held gun
    public void LocalChangeWeapon(int gunNbr)
    {
        Destroy(activeGun.gameObject);
        activeGun = Instantiate(guns[gunNbr], hand.position, hand.rotation);
        activeGun.transform.SetParent(hand);
        activeGunNbr = gunNbr;
        lastShotTime = float.NegativeInfinity;
        reloadDoneTime = float.PositiveInfinity;
    }
}
