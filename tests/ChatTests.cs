/*
 * Drives PlayerChat, meeting zones and the audio UI against the in-process chat service in a
 * House_Interior scene. Interior builds the scene with a networked player prefab and zones and
 * starts a client; Login runs the login coroutine for four frames; Listen logs a second account
 * into a channel and collects what it hears. The tests check which channels are joined and in what
 * order, zone joins and leaves with their toasts, text and forum sends, muting with M and chat
 * bubbles sent through RPCs.
 */
using System.Collections.Generic;
using System.Linq;
using EasyUI.Toast;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VivoxUnity;
using Xunit;

public class ChatTests
{
    public ChatTests() => EngineHost.Reset();

    private PlayerChat _chat;
    private GameObject _canvas, _prefab;
    private NetworkManager _net;

    // The interior as the scene data has it: chat object, zones at x = 10, 20, ..., network manager.
    private GameObject Interior(params string[] zones)
    {
        // The Player tag, NetworkObject and collider let zone triggers see the prefab's copies;
        // the child bubble's PlayerUIManager writes to its TMP_Text.
        _prefab = EngineHost.NewPrefab("Player");
        _prefab.tag = "Player";
        _prefab.AddComponent<NetworkObject>();
        _prefab.AddComponent<BoxCollider>();
        GameObject bubble = new GameObject("Bubble");
        bubble.transform.SetParent(_prefab.transform);
        EngineHost.Set(bubble.AddComponent<PlayerUIManager>(), "chatText", bubble.AddComponent<TMP_Text>());
        EngineHost.AddScene("House_Interior", () =>
        {
            EngineHost.Set(new GameObject("GameManager").AddComponent<GameManager>(), "_playerName", "Ann Lee");
            _canvas = new GameObject("Loading");
            EngineHost.Set(new GameObject("SceneLoader").AddComponent<SceneLoader>(), "_loadingCanvas", _canvas);
            GameObject chat = new GameObject("Chat");
            _chat = chat.AddComponent<PlayerChat>();
            chat.AddComponent<PositionalVoice>();
            // Arguments are name and message pairs, and the pair starting at i sits at x = 10 +
            // 5i, so Interior("A", "a", "B", "b") puts A at 10 and B at 20; an odd count indexes
            // past the end.
            for (int i = 0; i < zones.Length; i += 2)
            {
                GameObject zone = new GameObject("Zone");
                zone.transform.position = new Vector3(10 + 5 * i, 0, 0);
                zone.AddComponent<BoxCollider>().isTrigger = true;
                MeetingZone meetingZone = zone.AddComponent<MeetingZone>();
                EngineHost.Set(meetingZone, "_meetingZoneName", zones[i]);
                EngineHost.Set(meetingZone, "_meetingZoneJoinedMsg", zones[i + 1]);
            }
            _net = new GameObject("Net").AddComponent<NetworkManager>();
            _net.PlayerPrefab = _prefab;
        });
        SceneManager.LoadScene("House_Interior");
        EngineHost.Frame();
        _net.StartClient();
        return _net.ConnectedClients[0].PlayerObject.gameObject;
    }

    private static IChannelSession Session(string name) =>
        VivoxVoiceManager.Instance.ActiveChannels.FirstOrDefault(c => c.Channel.Name == name);

    private void Login(GameObject player)
    {
        // Four frames let the coroutine and the stub's next-frame operations finish the login and
        // the channel joins.
        _chat.StartCoroutine(_chat.Login(player));
        EngineHost.Frames(4);
    }

    /// <summary>
    /// Channel members are keyed by name only, so this NonPositional id meets the player's channel
    /// whatever its type; one frame completes the login and another the text-only connect, and
    /// messages land in the returned list as they arrive.
    /// </summary>
    private static List<string> Listen(string channel)
    {
        var heard = new List<string>();
        var bob = new LoginSession("Bob");
        bob.BeginLogin(null);
        EngineHost.Frame();
        IChannelSession session = bob.GetChannelSession(new ChannelId(channel, ChannelType.NonPositional));
        session.MessageReceived += m => heard.Add(m.Sender + ": " + m.Message);
        session.BeginConnect(false, true, false, null);
        EngineHost.Frame();
        return heard;
    }

    [Fact]
    public void LoginJoinsTheChannelsAndTheLocalPlayersZoneAndSendsText()
    {
        GameObject player = Interior("Meeting Room", "Welcome");
        Assert.True(_canvas.activeSelf);
        Login(player);

        // Login is expected to join exactly these three channels in this order, then toast and
        // hide the loading canvas.
        Assert.Equal(new[] { "PositionalVoiceChannel", "TextChatChannel", "FocumChannel" },
            VivoxVoiceManager.Instance.ActiveChannels.Select(c => c.Channel.Name));
        Assert.Equal("Proximity Voice Chat Initialized", Toast.Last);
        Assert.False(_canvas.activeSelf);
        player.transform.position = new Vector3(3, 1, 2);
        EngineHost.Frame();
        Assert.Equal(new Vector3(3, 1, 2), Session("PositionalVoiceChannel").Position);

        // x = 10 is the first zone, whose channel name has the space turned into an underscore;
        // two frames later its message shows and it transmits. Leaving drops it at once and
        // positional transmission is back one frame later.
        player.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frames(2);
        Assert.Equal("Welcome", Toast.Last);
        Assert.True(Session("Meeting_Room").IsTransmitting);
        player.transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.Equal("Left voice channel: Meeting_Room", Toast.Last);
        Assert.Null(Session("Meeting_Room"));
        EngineHost.Frame();
        Assert.Equal("Proximity Voice Chat Restored", Toast.Last);
        Assert.True(Session("PositionalVoiceChannel").IsTransmitting);

        var sent = new List<string>();
        ChatServerManager.Instance.OnSendChatEvent.AddListener(sent.Add);
        List<string> text = Listen("TextChatChannel"), forum = Listen("FocumChannel");
        // Blank and empty messages send nothing; only Hi reaches the text channel and the send
        // event, with the sender's space turned into an underscore.
        _chat.SendTextMessage(" ");
        _chat.SendForumMessage("");
        _chat.SendTextMessage("Hi");
        _chat.SendForumMessage("Post");
        EngineHost.Frame();
        Assert.Equal(new[] { "Ann_Lee: Hi" }, text);
        Assert.Equal(new[] { "Ann_Lee: Post" }, forum);
        Assert.Equal(new[] { "Hi" }, sent);

        // Shutting down is expected to log out and leave no channels.
        ChatServerManager.Instance.ShutDown();
        Assert.Equal(LoginState.LoggedOut, VivoxVoiceManager.Instance.LoginState);
        Assert.Empty(VivoxVoiceManager.Instance.ActiveChannels);
    }

    [Fact]
    public void ZoneJoinWaitsForLoginIgnoresRemotePlayersAndBlankNamesAndDropsLateJoins()
    {
        // Meeting Room with an empty message sits at x = 10 and a blank-named zone at x = 20; the
        // remote copy enters the first zone and the local player passes both before login.
        GameObject player = Interior("Meeting Room", "", " ", "Nowhere");
        GameObject remote = Object.Instantiate(_prefab);
        remote.GetComponent<NetworkObject>().SpawnWithOwnership(1);
        remote.transform.position = new Vector3(10, 0, 0);
        player.transform.position = new Vector3(20, 0, 0); // the blank-named zone
        EngineHost.Frame(); // a remote's entry, if taken, would make the local one below join twice
        player.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frame();
        Login(player);
        EngineHost.Frame();

        Assert.Equal("Joined voice channel: Meeting_Room", Toast.Last);
        // Left before the service confirms the join: dropped when it does.
        _chat.JoinChannel("Late", "", "");
        // The padded name is expected to match Late, so the confirmed join is dropped and never
        // listed.
        _chat.LeaveChannel(" Late ");
        EngineHost.Frame();
        Assert.Equal(new[] { "PositionalVoiceChannel", "TextChatChannel", "FocumChannel", "Meeting_Room" },
            VivoxVoiceManager.Instance.ActiveChannels.Select(c => c.Channel.Name));
    }

    [Fact]
    public void MTogglesTheMicAfterLoginUnlessATextFieldHasFocus()
    {
        GameObject player = Interior();
        AudioStateUI ui = new GameObject("AudioState").AddComponent<AudioStateUI>();
        GameObject icon = new GameObject("Icon");
        TMP_Text label = icon.AddComponent<TMP_Text>();
        TMP_InputField field = ui.gameObject.AddComponent<TMP_InputField>();
        EngineHost.Set(ui, "_micImage", ui.gameObject.AddComponent<Image>());
        EngineHost.Set(ui, "_stateIconGO", icon);
        EngineHost.Set(ui, "_stateText", label);
        EngineHost.Set(ui, "_muteText", "Mute");
        EngineHost.Set(ui, "_unmuteText", "Unmute");
        Login(player);
        Assert.False(icon.activeSelf);
        Assert.Equal("Mute", label.text);

        // M mutes: the icon shows, the label offers unmute and nothing transmits while muted; with
        // the field focused, M is ignored and the device stays muted.
        EngineHost.Press(KeyCode.M);
        EngineHost.Frame();
        Assert.True(icon.activeSelf);
        Assert.Equal("Unmute", label.text);
        Assert.False(Session("PositionalVoiceChannel").IsTransmitting);
        field.ActivateInputField();
        EngineHost.Press(KeyCode.M);
        EngineHost.Frame();
        Assert.True(VivoxVoiceManager.Instance.AudioInputDevices.Muted);

        EngineHost.Press(KeyCode.Return);
        EngineHost.Frame();
        EngineHost.Press(KeyCode.M);
        EngineHost.Frame();
        Assert.False(icon.activeSelf);
        Assert.Equal("Mute", label.text);
        Assert.True(Session("PositionalVoiceChannel").IsTransmitting);
    }

    [Fact]
    public void ChatBubbleGoesThroughTheOwnersRpcsAndShowsOnOtherPlayers()
    {
        GameObject player = Interior();
        // The remote copy belongs to client 1; a send is expected to log one server RPC and one
        // client RPC on the copy and leave the local bubble empty, and the remote's own RPC fills
        // only its bubble.
        GameObject remote = Object.Instantiate(_prefab);
        remote.GetComponent<NetworkObject>().SpawnWithOwnership(1);
        Login(player);
        Assert.Equal("Server RPC Called\nClient RPC Called on Player(Clone)\n", ZoneRtcTests.Log(() => _chat.SendTextMessage("Hi")));
        Assert.Null(player.GetComponentInChildren<TMP_Text>().text);

        remote.GetComponentInChildren<PlayerUIManager>().UpdatePlayerChatTextServerRpc("Yo");
        Assert.Equal("Yo", remote.GetComponentInChildren<TMP_Text>().text);
        Assert.Null(player.GetComponentInChildren<TMP_Text>().text);
    }
}
