// Stand-in for the game's networking package and server (Unity.Netcode, Unity.Collections).
// The game's server is not rebuilt: NetworkManager plays an in-process server that this process
// joins as client 0, so client and server are one process and RPCs run where they are called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Unity.Collections
{
    public struct FixedString32Bytes
    {
        private readonly string _value;
        public FixedString32Bytes(string source) => _value = Fit(source, 29);
        public override string ToString() => _value ?? string.Empty;
        public static implicit operator FixedString32Bytes(string s) => new FixedString32Bytes(s);

        /// <summary>Keeps as many whole characters as fit in the given number of UTF-8 bytes.</summary>
        internal static string Fit(string s, int bytes)
        {
            if (s == null || Encoding.UTF8.GetByteCount(s) <= bytes) return s;
            var sb = new StringBuilder();
            foreach (var ch in s)
            {
                if (Encoding.UTF8.GetByteCount(sb.ToString() + ch) > bytes) break;
                sb.Append(ch);
            }
            return sb.ToString();
        }
    }

    public struct FixedString128Bytes
    {
        private readonly string _value;
        public FixedString128Bytes(string source) => _value = FixedString32Bytes.Fit(source, 125);
        public override string ToString() => _value ?? string.Empty;
        public static implicit operator FixedString128Bytes(string s) => new FixedString128Bytes(s);
    }
}

namespace Unity.Netcode
{
    using Unity.Collections;

    public class NetworkClient
    {
        public ulong ClientId { get; internal set; }
        public NetworkObject PlayerObject { get; internal set; }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }

        /// <summary>What the server spawns for each client that joins.</summary>
        public GameObject PlayerPrefab;

        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }
        public bool IsHost => IsServer && IsClient;
        public bool IsListening { get; private set; }
        /// <summary>
        /// Always 0 here; in Netcode a connecting client receives its id from the server, and only
        /// the server or host has id 0.
        /// </summary>
        public ulong LocalClientId => 0;
        public Dictionary<ulong, NetworkClient> ConnectedClients { get; } = new Dictionary<ulong, NetworkClient>();
        internal readonly List<NetworkObject> spawned = new List<NetworkObject>();

        private void Awake()
        {
            Singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (Singleton == this) Singleton = null;
        }

        public bool StartServer()
        {
            IsServer = IsListening = true;
            return true;
        }

        /// <summary>Joins the in-process server as client 0 and spawns that client's player.</summary>
        public bool StartClient()
        {
            // Unlike Netcode for GameObjects, whose StartClient leaves IsServer false and connects
            // asynchronously, this sets IsServer as well and spawns the player before returning.
            IsServer = IsClient = IsListening = true;
            var client = ConnectedClients[LocalClientId] = new NetworkClient { ClientId = LocalClientId };
            if (PlayerPrefab != null)
            {
                client.PlayerObject = Instantiate(PlayerPrefab).GetComponent<NetworkObject>();
                client.PlayerObject.IsPlayerObject = true;
                client.PlayerObject.SpawnWithOwnership(LocalClientId);
            }
            return true;
        }

        public void DisconnectClient(ulong clientId)
        {
            if (!ConnectedClients.Remove(clientId)) return;
            foreach (var no in spawned.Where(no => no.OwnerClientId == clientId && no.IsPlayerObject).ToList()) Destroy(no.gameObject);
        }

        public void Shutdown()
        {
            foreach (var no in spawned.ToList()) if (no) Destroy(no.gameObject);
            spawned.Clear();
            ConnectedClients.Clear();
            IsServer = IsClient = IsListening = false;
        }

        static NetworkManager() => EngineHost.resets.Add(() => Singleton = null);
    }

    public class NetworkObject : MonoBehaviour
    {
        public ulong OwnerClientId { get; private set; }
        public bool IsSpawned { get; private set; }
        public bool IsPlayerObject { get; internal set; }
        private NetworkManager Manager => NetworkManager.Singleton;
        public bool IsOwner => IsSpawned && Manager != null && OwnerClientId == Manager.LocalClientId;
        public bool IsLocalPlayer => IsPlayerObject && IsOwner && Manager.IsClient;

        /// <summary>
        /// destroyWithScene is ignored here; in Netcode it decides whether the object is destroyed
        /// when its scene unloads.
        /// </summary>
        public void SpawnWithOwnership(ulong clientId, bool destroyWithScene = false)
        {
            OwnerClientId = clientId;
            IsSpawned = true;
            Manager.spawned.Add(this);
            foreach (var nb in GetComponentsInChildren<NetworkBehaviour>(true)) nb.OnNetworkSpawn();
        }

        public bool TrySetParent(GameObject parent, bool worldPositionStays = true)
        {
            if (!IsSpawned || parent == null || !parent.TryGetComponent(out NetworkObject _)) return false;
            transform.SetParent(parent.transform, worldPositionStays);
            return true;
        }

        private void OnDestroy() => Manager?.spawned.Remove(this);
    }

    public abstract class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public NetworkObject NetworkObject => GetComponentInParent<NetworkObject>();
        public bool IsServer => NetworkManager != null && NetworkManager.IsServer;
        public bool IsClient => NetworkManager != null && NetworkManager.IsClient;
        public bool IsHost => NetworkManager != null && NetworkManager.IsHost;
        public bool IsOwner => NetworkObject != null && NetworkObject.IsOwner;
        public bool IsLocalPlayer => NetworkObject != null && NetworkObject.IsLocalPlayer;
        public ulong OwnerClientId => NetworkObject != null ? NetworkObject.OwnerClientId : 0;
        public virtual void OnNetworkSpawn() { }
        public virtual void OnDestroy() { }
    }

    public class NetworkVariable<T>
    {
        /// <summary>
        /// This only stores the value; unlike Netcode's NetworkVariable, there is no OnValueChanged
        /// event, no write-permission check and no synchronisation.
        /// </summary>
        public T Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ServerRpcAttribute : Attribute
    {
        public bool RequireOwnership = true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute { }

    public struct ServerRpcReceiveParams
    {
        public ulong SenderClientId;
    }

    public struct ServerRpcParams
    {
        public ServerRpcReceiveParams Receive;
    }

    public struct ClientRpcParams { }

    public interface IReaderWriter
    {
        void SerializeValue(ref FixedString32Bytes value);
    }

    public interface INetworkSerializable
    {
        void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter;
    }

    public struct BufferSerializer<T> where T : IReaderWriter
    {
        private readonly T _implementation;
        public BufferSerializer(T implementation) => _implementation = implementation;
        public void SerializeValue(ref FixedString32Bytes value) => _implementation.SerializeValue(ref value);
    }

    /// <summary>Writes values into a byte buffer, or reads them back from one.</summary>
    public sealed class BufferReaderWriter : IReaderWriter
    {
        private readonly MemoryStream _stream;
        public BufferReaderWriter() => _stream = new MemoryStream();
        public BufferReaderWriter(byte[] data) { _stream = new MemoryStream(data); IsReader = true; }
        public bool IsReader { get; }
        public byte[] ToArray() => _stream.ToArray();

        public void SerializeValue(ref FixedString32Bytes value)
        {
            if (IsReader)
            {
                var bytes = new byte[_stream.ReadByte()];
                _stream.ReadExactly(bytes);
                value = new FixedString32Bytes(Encoding.UTF8.GetString(bytes));
            }
            else
            {
                var bytes = Encoding.UTF8.GetBytes(value.ToString());
                _stream.WriteByte((byte)bytes.Length);
                _stream.Write(bytes);
            }
        }
    }
}

namespace Unity.Netcode.Components
{
    public class NetworkAnimator : NetworkBehaviour
    {
        public Animator Animator { get; set; }
    }
}
