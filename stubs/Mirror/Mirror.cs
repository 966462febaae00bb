// Stand-in for the Mirror library in host mode: this process is the server and its local client.
// With no code weaver, a [Command] or [ClientRpc] method runs where it is called.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    public class CommandAttribute : Attribute
    {
    }

    public class ClientRpcAttribute : Attribute
    {
    }

    public class ServerAttribute : Attribute
    {
    }

    public class ClientCallbackAttribute : Attribute
    {
    }

    public class NetworkConnection
    {
        public HashSet<GameObject> clientOwnedObjects = new HashSet<GameObject>();
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }
        // Each spawned object and the connection that owns it, or null for none.
        internal static Dictionary<GameObject, NetworkConnection> spawned = new Dictionary<GameObject, NetworkConnection>();

        public static void Spawn(GameObject obj, NetworkConnection ownerConnection = null)
        {
            spawned[obj] = ownerConnection;
            ownerConnection?.clientOwnedObjects.Add(obj);
            List<NetworkBehaviour> behaviours = obj.components.OfType<NetworkBehaviour>().ToList();
            behaviours.ForEach(b => b.OnStartServer());
            if (obj == NetworkClient.localPlayer)
            {
                behaviours.ForEach(b => b.OnStartLocalPlayer());
            }
            if (ownerConnection != null)
            {
                behaviours.ForEach(b => b.OnStartAuthority());
            }
        }

        public static void Destroy(GameObject obj) => UnityEngine.Object.Destroy(obj);
    }

    public static class NetworkClient
    {
        public static bool active { get; internal set; }
        internal static GameObject localPlayer;
    }

    public static class NetworkTime
    {
        public static double time => Time.time;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkServer.active && NetworkServer.spawned.ContainsKey(gameObject);
        public bool isLocalPlayer => NetworkClient.active && NetworkClient.localPlayer == gameObject;
        // The host's connection is the only one, so whatever has an owner is the host's.
        public bool hasAuthority => connectionToClient != null;
        public NetworkConnection connectionToClient => NetworkServer.spawned.GetValueOrDefault(gameObject);

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartAuthority()
        {
        }

        public virtual void OnStartLocalPlayer()
        {
        }

        public virtual void OnStopClient()
        {
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;

        // Server and client start; live objects with a NetworkBehaviour are spawned as scene
        // objects, then a copy of playerPrefab as the host's player.
        public void StartHost()
        {
            NetworkServer.active = NetworkClient.active = true;
            NetworkServer.spawned.Clear();
            foreach (GameObject sceneObject in Engine.All<NetworkBehaviour>().Select(b => b.gameObject).Distinct())
            {
                NetworkServer.Spawn(sceneObject);
            }
            NetworkClient.localPlayer = Instantiate(playerPrefab, playerPrefab.transform.position, playerPrefab.transform.rotation);
            NetworkServer.Spawn(NetworkClient.localPlayer, new NetworkConnection());
        }

        public void StopHost()
        {
            NetworkServer.spawned.Keys.Where(g => g).SelectMany(g => g.components.OfType<NetworkBehaviour>()).ToList().ForEach(b => b.OnStopClient());
            Destroy(NetworkClient.localPlayer);
            NetworkServer.active = NetworkClient.active = false;
        }
    }
}
