using UnityEngine;
using Mirror;

//Adapted from Mirror's Firing Projectiles Online Tutorial: https://mirror-networking.gitbook.io/docs/guides/gameplay/firing-projectiles-online
public class PlayerFire : NetworkBehaviour
{
    [SerializeField]
    // Need reference to the bullet prefab
    private GameObject bulletPrefab;
    [SerializeField]
    // Need to know where we spawn the bullet
    private Transform bulletSpawnPoint;
    // the fire rate is used to see how often the player can shoot
    private float fireRate = 1f;
    // To keep track of last time a player shot
    private float lastFireTime = float.NegativeInfinity;

    /// <summary>
    /// Runs on clients; the owner's click asks the server for a bullet.
    /// </summary>
    [ClientCallback]
    void Update()
    {
        // Shooting in update
        if (hasAuthority && Input.GetMouseButtonDown(0) && Time.time - lastFireTime >= fireRate) {
            SpawnBullet();
            lastFireTime = Time.time;
        }
    }

    [Command]
    private void SpawnBullet()
    {
        Debug.Log("CLICK");
        // make sure we can only control the specific player
        if (connectionToClient == null)
        {
            Debug.Log("No authority");
            return;
        }
        Debug.Log($"Has authority  {connectionToClient.clientOwnedObjects}");

        // creates the prefab on every client
        GameObject bullet = Instantiate(
            bulletPrefab,
            bulletSpawnPoint.position,
            Quaternion.identity
            );
        bullet.transform.rotation = bulletSpawnPoint.transform.rotation;

        // Passing connectionToClient gives the owning client authority over the bullet.
        NetworkServer.Spawn(bullet, connectionToClient);
    }

}
