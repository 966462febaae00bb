/*
 * Tags an object as a gun pickup holding a weapon number.
 */
using Mirror;
using UnityEngine;

public class GunPickup : MonoBehaviour
{
    public int gunNbr;
}
