/*
 * Holds a singleton component with a set execution order and defines NetworkString, a fixed
 * 32-byte string that Netcode can serialize.
 */
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;

[DefaultExecutionOrder(0)]
public class CustomNetworkManager : Singleton<CustomNetworkManager>
{
    public override void Awake()
    {
        GetComponent<NetworkManager>();
    }
}

public struct NetworkString : INetworkSerializable
{
    private FixedString32Bytes info;

    public void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter
    {
        serializer.SerializeValue(ref info);
    }

    public override string ToString()
    {
        return info.ToString();
    }

    /// <summary>
    /// The implicit conversions let NetworkVariable&lt;NetworkString&gt; values be assigned from,
    /// and read as, plain strings.
    /// </summary>
    public static implicit operator string(NetworkString s) => s.ToString();

    public static implicit operator NetworkString(string s) =>
        new NetworkString() {
            info = new FixedString32Bytes(s)
        };
}
