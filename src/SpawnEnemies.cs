/*
 * On the server, spawns an enemy near this object at a fixed interval and destroys each one ten
 * seconds later.
 */
using UnityEngine;
using Mirror;

public class SpawnEnemies : NetworkBehaviour
{
    [SerializeField]
    private GameObject enemyPrefab;

    [SerializeField]
    private float spawnInterval = 1.0f;

    [SerializeField]
    private float enemySpeed = 1.0f;

    public override void OnStartServer()
    {
        // The first spawn waits one interval, then repeats every interval.
        InvokeRepeating(nameof(SpawnEnemy), spawnInterval, spawnInterval);
    }

    void SpawnEnemy()
    {
        // Offsets up to 4 units on x and z, keeping height.
        Vector3 position = new Vector3(transform.position.x + UnityEngine.Random.Range(-4f, 4f), transform.position.y, transform.position.z + UnityEngine.Random.Range(-4f, 4f));
        GameObject enemy = Instantiate(enemyPrefab, position, Quaternion.identity);

        NetworkServer.Spawn(enemy);

        Destroy(enemy, 10f);
    }

}
