/*
 * Gives each networked player a trigger sphere and sets up WebRTC audio when another player enters
 * the owner's sphere. Awake configures the collider and rigidbody and reference-counts WebRTC
 * initialisation, and the owner's spawn starts microphone capture into _sourceAudio. On entry, a
 * server RPC names the entered player's owning client, and the server relays it as a client RPC
 * that only that client acts on. The target client builds both peer connections itself, passes ICE
 * candidates between them directly and negotiates them in a coroutine. Incoming tracks play
 * through new child AudioSources.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Netcode;
using Unity.WebRTC;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class PlayerChatZoneRTC : NetworkBehaviour
{
    [SerializeField] private AudioSource _sourceAudio;
    /// <summary>
    /// Readonly and not serialized, so SetCollider always assigns this radius in world units.
    /// </summary>
    private readonly float _zoneRadius = 1f;
    private Dictionary<ulong, RTCPeerConnection> _currLocalConnections = new Dictionary<ulong, RTCPeerConnection>();
    private Dictionary<ulong, RTCPeerConnection> _currRemoteConnections = new Dictionary<ulong, RTCPeerConnection>();
    /// <summary>
    /// Keyed by the requesting client id, so a repeat request from the same client overwrites the
    /// stored AudioSource reference.
    /// </summary>
    private Dictionary<ulong, AudioSource> _currRemoteAudioSources = new Dictionary<ulong, AudioSource>();
    private AudioClip _inputClip;
    /// <summary>
    /// With these values Microphone.Start records into a looping 1-second clip of 48000 samples per
    /// channel that wraps every second.
    /// </summary>
    private int _samplingFrequency = 48000;
    private int _lengthSeconds = 1;

    /// <summary>
    /// Shared by every instance and passed by ref to each RTCPeerConnection constructor; it lists
    /// one public STUN server for ICE gathering.
    /// </summary>
    private static RTCConfiguration configuration = new RTCConfiguration
    {
        iceServers = new[] { new RTCIceServer { urls = new[] { "stun:stun.l.google.com:19302" } } }
    };

    private MediaStream sourceStream;
    /// <summary>
    /// Example: two players spawn and the count goes 0 to 1, which calls Initialize, then to 2;
    /// destroying both takes it to 1 and then 0, and only the second OnDestroy calls Dispose.
    /// </summary>
    private static int _webRtcUsers;

    /// <summary>
    /// The first instance, owned or not, initialises WebRTC here and the last one disposes it in
    /// OnDestroy.
    /// </summary>
    private void Awake()
    {
        // Runs on every copy, owned or not, so each one gets the trigger sphere and the kinematic
        // body.
        SetUp();
        if (_webRtcUsers++ == 0)
            WebRTC.Initialize(EncoderType.Software, true, false, NativeLoggingSeverity.LS_INFO);
    }

    private void OnDestroy()
    {
        if (--_webRtcUsers == 0)
            WebRTC.Dispose();
    }

    public override void OnNetworkSpawn()
    {
        // Only the owner's copy captures its microphone into _sourceAudio.
        if (!IsOwner) { return; }
        SetUpChat();
    }

    private void OnDisable() 
    {
        if (!IsOwner) { return; }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the owner's sphere sends requests, and the id sent is the owning client of the
        // object that entered.
        if (!IsOwner) { return; }
        if (!IsPlayer(other.gameObject)) { return; }
        if (!other.gameObject.TryGetComponent(out NetworkObject networkObject)) { return; }
        ulong id = GetClientId(networkObject);
        print($"Open chat channel with {other.gameObject.name} : {id}");
        SendConnectMessageServerRpc(id);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!IsOwner) { return; }
        if (!IsPlayer(other.gameObject)) { return; }
        print("Close chat channel with " + other.gameObject.name);
    }

    private void SetUpChat() 
    {
        Debug.Log("Set up source streams");
        // Takes the first listed device; an empty device list throws here.
        string microphone = Microphone.devices[0];
        _inputClip = Microphone.Start(microphone, true, _lengthSeconds, _samplingFrequency);
        while (Microphone.GetPosition(microphone) <= 0) { };
        // Looping plays the wrapping 1-second buffer continuously; the AudioStreamTrack built
        // later reads from this AudioSource.
        _sourceAudio.loop = true;
        _sourceAudio.clip = _inputClip;
        _sourceAudio.Play();
    }

    [ServerRpc]
    public void SendConnectMessageServerRpc(ulong toClientId, ServerRpcParams serverRpcParams = default)
    {
        // The guards return quietly when networking isn't running or this copy isn't on the
        // server.
        if (NetworkManager == null) { return; }
        if (!NetworkManager.IsListening) { return; }
        if (!IsHost && !IsServer) { return; }
        // The sender id comes from the RPC parameters filled in on receipt, so callers pass only
        // the target.
        print($"Sending Client RPC from: {serverRpcParams.Receive.SenderClientId} to: {toClientId}");
        ReceiveConnectMessageClientRpc(serverRpcParams.Receive.SenderClientId, toClientId);
    }

    [ClientRpc]
    public void ReceiveConnectMessageClientRpc(ulong fromClientId, ulong toClientId)
    {
        if (NetworkManager == null) { return; }
        if (!NetworkManager.IsListening) { return; }
        if (!IsHost && !IsClient) { return; }
        // Runs on every client, but only the target client continues.
        if (toClientId != NetworkManager.LocalClientId) { return; }
        print($"Received chat open channel request from {fromClientId} : {toClientId}");

        // Both ends of the link are created in the target client: pc1Local carries the microphone
        // track and pc1Remote receives it.
        RTCPeerConnection pc1Local = new RTCPeerConnection(ref configuration);
        RTCPeerConnection pc1Remote = new RTCPeerConnection(ref configuration);
        // Fires once negotiation delivers a track to pc1Remote; each audio track gets its own new
        // child AudioSource stored under fromClientId.
        pc1Remote.OnTrack = (RTCTrackEvent e) =>
        {
            if (e.Track is AudioStreamTrack track)
            {
                var receiveTargetRecord = AddReceiveAudioSource();
                receiveTargetRecord.SetTrack(track);
                receiveTargetRecord.loop = true;
                receiveTargetRecord.Play();
                _currRemoteAudioSources[fromClientId] = receiveTargetRecord;
                print($"AudioSource added for: {fromClientId}");
            }
        };

        pc1Local.OnIceCandidate = candidate => { pc1Remote.AddIceCandidate(candidate); };
        pc1Remote.OnIceCandidate = candidate => { pc1Local.AddIceCandidate(candidate); };
        Debug.Log("pc1: created local and remote peer connection object");

        // configure sender stream
        var audioTrack = new AudioStreamTrack(_sourceAudio);
        Debug.Log("Adding local stream to pc1Local");
        // The track is added before the coroutine creates the offer, so it appears in the SDP and
        // later raises OnTrack on pc1Remote.
        pc1Local.AddTrack(audioTrack);

        // Negotiation spans several frames, so it runs as a coroutine on this behaviour and stops
        // if the behaviour is destroyed.
        StartCoroutine(NegotiationPeer(pc1Local, pc1Remote));

        Debug.Log($"Processed Client RPC from: {fromClientId} to: {toClientId}");
    }

    /// <summary>
    /// Follows the offer/answer order: the local peer creates and sets the offer, the remote peer
    /// applies it and answers, then the local peer applies the answer. Only offer or answer
    /// creation is checked, and a failure logs and stops.
    /// </summary>
    private static IEnumerator NegotiationPeer(RTCPeerConnection localPeer, RTCPeerConnection remotePeer) 
    {
        var opCreateOffer = localPeer.CreateOffer();
        yield return opCreateOffer;
        if (opCreateOffer.IsError)
        {
            OnCreateSessionDescriptionError(opCreateOffer.Error);
            yield break;
        }
        var offerDesc = opCreateOffer.Desc;
        yield return localPeer.SetLocalDescription(ref offerDesc);
        Debug.Log($"Offer from LocalPeer \n {offerDesc.sdp}");
        yield return remotePeer.SetRemoteDescription(ref offerDesc);

        var opCreateAnswer = remotePeer.CreateAnswer();
        yield return opCreateAnswer;
        if (opCreateAnswer.IsError)
        {
            OnCreateSessionDescriptionError(opCreateAnswer.Error);
            yield break;
        }

        var answerDesc = opCreateAnswer.Desc;
        yield return remotePeer.SetLocalDescription(ref answerDesc);
        Debug.Log($"Answer from RemotePeer \n {answerDesc.sdp}");
        yield return localPeer.SetRemoteDescription(ref answerDesc);
    }

    private static void OnCreateSessionDescriptionError(RTCError error)
    {
        Debug.LogError($"Failed to create session description: {error.message}");
    }

    private AudioSource AddReceiveAudioSource() 
    {
        GameObject targetGO = new GameObject();
        // Parenting keeps the receiving source with this player and destroys it along with the
        // player.
        targetGO.transform.SetParent(transform);
        AudioSource targetAudio = targetGO.AddComponent<AudioSource>();
        return targetAudio;
    }

    private void SetUp() 
    {
        SetCollider();
        SetRigidbody();
    }

    private void SetCollider() 
    {
        SphereCollider sphereCollider = GetComponent<SphereCollider>();
        sphereCollider.radius = _zoneRadius;
        // The trigger sphere reports overlaps without physically pushing other players.
        sphereCollider.isTrigger = true;
    }

    private void SetRigidbody() 
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        // Unity raises trigger events only when a rigidbody is involved; making it kinematic stops
        // physics from moving the player.
        rigidbody.isKinematic = true;
        rigidbody.angularDrag = 0f;
        rigidbody.useGravity = false;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotationX
                                | RigidbodyConstraints.FreezeRotationY
                                | RigidbodyConstraints.FreezeRotationZ;
    }

    private bool IsPlayer(GameObject go) 
    {
        if (go == null) { return false; }
        // Any object carrying this component counts, including remote players' copies.
        return go.TryGetComponent<PlayerChatZoneRTC>(out _);
    }

    private ulong GetClientId(NetworkObject networkObject) 
    {
        // A null object yields 0, the default client id.
        if (networkObject == null) { return default; }
        return networkObject.OwnerClientId;
    }
}
