/*
 * Subclasses Mirror's NetworkManager and adds no behaviour of its own.
 */
using Mirror;
using UnityEngine;

public class MyNetworkManager : NetworkManager
{
}
