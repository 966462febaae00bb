using Mirror;
using System.Collections.Generic;
using UnityEngine;

public class Pickup : NetworkBehaviour
{
    // Is the player in range of a gun
    private bool canPickup;
    // Reference to the gun you can pickup
    private GunPickup gunToPickUp;
    // List of guns that can be picked up, should be the same as the gun scripts default list
    public List<GunPickup> gunsToPickUp;
    // Reference to where you want to put the gun you are currently holding
    public Transform throwPoint;

    private void Update()
    {
        // Key to pickup gun
        if (isLocalPlayer && Input.GetKeyDown(KeyCode.F) && canPickup && gunToPickUp != null)
        {
            PickupThing();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // setting gun to pickup range info
        if (other.gameObject.GetComponent<GunPickup>())
        {
            gunToPickUp = other.gameObject.GetComponent<GunPickup>();
            canPickup = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // setting gun to pickup range info
        if (other.gameObject.GetComponent<GunPickup>())
        {
            canPickup = false;
        }
    }

    [Command]
    public void PickupThing()
    {
        // spawns a gun similarly to the defualt scripts 
        var droppedGun = Instantiate(gunsToPickUp[GetComponent<ShootBullets>().activeGunNbr], throwPoint.position, Quaternion.identity);
        droppedGun.transform.rotation = throwPoint.rotation;
        // Vector3.forward is world space, so this small push does not follow throwPoint's facing.
        droppedGun.GetComponent<Rigidbody>().AddForce(Vector3.forward * .001f);

        //destroys the gun im holding and changes gun holding
        GetComponent<ShootBullets>().LocalChangeWeapon(gunToPickUp.gunNbr);

        // Spawn runs after the dropped gun is placed and rotated so clients receive that pose.
        NetworkServer.Spawn(droppedGun.gameObject);

        // Removes the gun on the server and on every client.
        NetworkServer.Destroy(gunToPickUp.gameObject);
    }
}
