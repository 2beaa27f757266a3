/*
 * Exercises PlayerChatZoneRTC inside a scripted engine host. Each test builds scenes through
 * EngineHost, advances frames explicitly and checks behaviour by capturing console output with
 * Log. The first test follows a local player and a remote player from spawn, through a connect
 * request, to destruction, counting WebRTC users along the way. The second checks that the connect
 * relay logs a send only while a started NetworkManager exists.
 */
using System;
using System.IO;
using Unity.Netcode;
using Unity.WebRTC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ZoneRtcTests
{
    /// <summary>
    /// Reset runs in the constructor because xUnit builds a new instance for each test, so scenes,
    /// prefabs and WebRTC users do not carry over between tests.
    /// </summary>
    public ZoneRtcTests() => EngineHost.Reset();

    internal static string Log(Action act)
    {
        // Both writers are saved before redirecting. The finally block restores them even if act
        // throws, and stdout and stderr share one buffer in write order.
        var (o, e) = (Console.Out, Console.Error);
        var log = new StringWriter();
        Console.SetOut(log);
        Console.SetError(log);
        try { act(); } finally { Console.SetOut(o); Console.SetError(e); }
        return log.ToString();
    }

    [Fact]
    public void AnotherPlayersRequestPlaysTheirVoiceThroughAReceivedAudioSource()
    {
        var prefab = EngineHost.NewPrefab("Player");
        prefab.AddComponent<NetworkObject>();
        EngineHost.Set(prefab.AddComponent<PlayerChatZoneRTC>(), "_sourceAudio", prefab.AddComponent<AudioSource>());
        NetworkManager manager = null;
        EngineHost.AddScene("House_Interior", () => manager = new GameObject("Net").AddComponent<NetworkManager>());
        SceneManager.LoadScene("House_Interior");
        // One frame runs so the scene's builder has assigned manager before it is dereferenced.
        EngineHost.Frame();
        manager.PlayerPrefab = prefab;
        manager.StartClient();
        var zone = manager.ConnectedClients[0].PlayerObject.GetComponent<PlayerChatZoneRTC>();
        var source = zone.GetComponent<AudioSource>();
        Assert.True(source.isPlaying && source.loop);
        // The sample count equals the frequency, so the looping clip is one second long.
        Assert.Equal((48000, 48000), (source.clip.samples, source.clip.frequency));
        var sphere = zone.GetComponent<SphereCollider>();
        var body = zone.GetComponent<Rigidbody>();
        Assert.True(sphere.isTrigger && sphere.radius == 1f && body.isKinematic && !body.useGravity);
        Assert.Equal((RigidbodyConstraints)112, body.constraints);

        // The remote copy is spawned for client 1. It must not play its own source, must not add a
        // WebRTC user, and has no child AudioSource until a request arrives.
        var remote = UnityEngine.Object.Instantiate(prefab).GetComponent<PlayerChatZoneRTC>();
        remote.GetComponent<NetworkObject>().SpawnWithOwnership(1);
        Assert.False(remote.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, WebRTC.Users);
        Assert.Contains("Sending Client RPC from: 0 to: 1", Log(EngineHost.Frame));
        Assert.Empty(remote.GetComponentsInChildren<AudioSource>()[1..]);

        var fromOne = new ServerRpcParams { Receive = { SenderClientId = 1 } };
        // Each call sends the request as if from client 1 and then runs eight frames. The second
        // call checks that a repeated request does not throw.
        string Request() => Log(() => { remote.SendConnectMessageServerRpc(0, fromOne); EngineHost.Frames(8); });
        Assert.Contains("Received chat open channel request from 1 : 0", Request());
        var heard = remote.GetComponentsInChildren<AudioSource>()[1];
        Assert.True(heard.isPlaying && heard.loop && heard.gameObject != remote.gameObject);
        Assert.DoesNotContain("Exception", Request());

        // Destroying the remote leaves the user count at 1, and only destroying the local zone
        // drops it to 0.
        UnityEngine.Object.Destroy(remote.gameObject);
        Assert.Equal(1, WebRTC.Users);
        UnityEngine.Object.Destroy(zone.gameObject);
        Assert.Equal(0, WebRTC.Users);
    }

    [Fact]
    public void RelayStopsWhileTheNetworkIsNotListening()
    {
        PlayerChatZoneRTC zone = null;
        NetworkManager manager = null;
        EngineHost.AddScene("S", () => zone = new GameObject("P").AddComponent<PlayerChatZoneRTC>());
        SceneManager.LoadScene("S");
        EngineHost.Frame();
        string Relay() => Log(() => zone.SendConnectMessageServerRpc(1));

        // The relay is tried with no manager, with an unstarted manager, with a started client and
        // after Shutdown. Only the started state logs a send.
        Assert.DoesNotContain("Sending", Relay());
        manager = new GameObject("Net").AddComponent<NetworkManager>();
        Assert.DoesNotContain("Sending", Relay());
        manager.StartClient();
        Assert.Contains("Sending", Relay());
        manager.Shutdown();
        Assert.DoesNotContain("Sending", Relay());
        UnityEngine.Object.Destroy(zone.gameObject);
    }
}
