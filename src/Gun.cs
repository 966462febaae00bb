using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{

    // This class is meant for the gun itself and the stat it carries: Things like damage and such will eventually be on here.

    // Represents how quickly the gun can fire successive shots, in seconds.
    public float timeBetweenShots = 0.25f;
    // Represents the amount of damage the gun deals with each successive shot.
    public float damage = 1;
    // Represents the amount of shots that can be taken with this gun before it reloads
    public int magSize = 12;              // Change the value of this at initialization
    // Represents the amount of time it takes to reload this gun when it needs to be reloaded. In seconds.
    public float reloadTime = 1.0f;            // Change the value of this at initialization
    // will represent the bullet object spawn positions
    // https://answers.unity.com/questions/1594382/how-do-i-get-gameobject-children-into-a-list-in-ju.html
    public List<GameObject> bulletSpawnPoints;
    /// <summary>
    /// Shots remaining in the current magazine; it starts full.
    /// </summary>
    public int shotsLeft;

    void Awake()
    {
        // magSize must be set before Awake, for example in the Inspector, or the magazine starts
        // at the default of 12.
        shotsLeft = magSize;
    }

    void Update()
    {

    }
}
