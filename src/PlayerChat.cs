/*
 * Connects the local player to Vivox chat through VivoxVoiceManager. Login waits for Unity
 * Services, then logs in under the player's name with spaces turned to underscores, and the login
 * event joins three fixed channels for proximity voice, text chat and the forum. As join events
 * for this user arrive, ChannelJoined stores each channel's ChannelId, attaches positional voice
 * to the player object and hides the loading canvas once. Extra named channels, such as meeting
 * zones, go through JoinChannel and LeaveChannel. They are kept in _joinChannels and queued by a
 * coroutine until login completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EasyUI.Toast;
using Unity.Netcode;
using Unity.Services.Core;
using UnityEngine;
using VivoxUnity;

public class PlayerChat : NetworkBehaviour
{
    /// <summary>
    /// Given the player object and this user's participant once the proximity channel is joined.
    /// </summary>
    [SerializeField] private PositionalVoice _positionalVoice;

    /// <summary>
    /// Distances and fade settings for the proximity channel, used when login completes.
    /// </summary>
    [SerializeField] private int _audibleDistance = 2;
    [SerializeField] private int _conversationalDistance = 1;
    [SerializeField] private AudioFadeModel _audioFadeModel = AudioFadeModel.InverseByDistance;
    [SerializeField] private float _audioFadeIntensityByDist = 1.0f;

    private const string POS_VOICE_CHANNEL_NAME = "PositionalVoiceChannel";
    private const string TEXT_CHANNEL_NAME = "TextChatChannel";
    private const string FORUM_CHANNEL_NAME = "FocumChannel";
    
    /// <summary>
    /// Black at 80 percent opacity.
    /// </summary>
    private Color _toastColor = new Color(0f, 0f, 0f, 0.8f);

    /// <summary>
    /// Tracks one extra channel. channelId stays null until the join event for this user arrives,
    /// and joinCoroutine is null when the join was sent directly.
    /// </summary>
    public class JoinChannelInfo
    {
        public Coroutine joinCoroutine;
        public string joinMsg;
        public string leaveMsg;
        public ChannelId channelId;
    }

    /// <summary>
    /// Keyed by sanitized channel name, the same name ChannelJoined matches against.
    /// </summary>
    private Dictionary<string, JoinChannelInfo> _joinChannels = new();

    private GameObject _playerGO;

    private VivoxVoiceManager _vivoxVoiceManager;

    /// <summary>
    /// Set only by the login event and never reset in this class.
    /// </summary>
    private bool _userLoggedIn;

    private ChannelId _positionalChannelId;
    
    private ChannelId _textChannelId;
    public ChannelId TextChannelId => _textChannelId;
    
    private ChannelId _forumChannelId;
    public ChannelId ForumChannelId => _forumChannelId;

    /// <summary>
    /// For example, "Old Man" becomes "Old_Man".
    /// </summary>
    public string PlayerChatName => ToPlayerChatName(GameManager.Instance.PlayerName);

    public delegate void ChatRoomJoined();

    public event ChatRoomJoined OnChatRoomJoined;

    public delegate void TextMessageReceived(string sender, IChannelTextMessage channelTextMessage);

    public event TextMessageReceived OnTextMessageReceived;
    
    /// <summary>
    /// Makes the loading canvas hide only on the first proximity-channel join.
    /// </summary>
    private bool _loadingCanvasHidden;

    private void Start()
    {
        if (_positionalVoice == null)
        {
            _positionalVoice = GetComponent<PositionalVoice>();
        }

        // The null check stops the event subscriptions from being added twice when Login has
        // already run Start.
        if (_vivoxVoiceManager == null)
        {
            _vivoxVoiceManager = VivoxVoiceManager.Instance;
            _vivoxVoiceManager.OnUserLoggedInEvent += UserLoggedIn;
            _vivoxVoiceManager.OnParticipantAddedEvent += ChannelJoined;
            _vivoxVoiceManager.OnTextMessageLogReceivedEvent += TextMessageLogReceived;
        }
    }

    private void OnDestroy()
    {
        if (_vivoxVoiceManager != null)
        {
            _vivoxVoiceManager.OnUserLoggedInEvent -= UserLoggedIn;
            _vivoxVoiceManager.OnParticipantAddedEvent -= ChannelJoined;
            _vivoxVoiceManager.OnTextMessageLogReceivedEvent -= TextMessageLogReceived;
        }
    }

    /// <summary>
    /// Stores the player object for positional voice and runs Start if it has not run yet. It then
    /// polls each frame until Unity Services are initialized before logging in, and UserLoggedIn
    /// follows through the manager's event.
    /// </summary>
    public IEnumerator Login(GameObject playerGameObject)
    {
        _playerGO = playerGameObject;

        if (_vivoxVoiceManager == null)
        {
            Start();
        }

        while (UnityServices.State != ServicesInitializationState.Initialized)
        {
            yield return null;
        }

        _vivoxVoiceManager.Login(PlayerChatName);
    }

    public void SendTextMessage(string message)
    {
        if (string.IsNullOrWhiteSpace(message))
        {
            return;
        }

        // After going to the text channel, the message is also reported to ChatServerManager's
        // send event.
        _vivoxVoiceManager.SendTextMessage(message, _textChannelId, null, null);
        ChatServerManager.Instance.OnSendChatEvent.Invoke(message);
    }

    public void SendForumMessage(string message)
    {
        if (string.IsNullOrWhiteSpace(message))
        {
            return;
        }
        
        _vivoxVoiceManager.SendTextMessage(message, _forumChannelId, null, null);
    }

    /// <summary>
    /// Joins at once when logged in; otherwise it starts a coroutine that waits for login. Passing
    /// properties makes the channel positional, otherwise non-positional, and both are audio only.
    /// Because the record is added to a dictionary, joining a name already held throws until
    /// LeaveChannel removes it.
    /// </summary>
    public void JoinChannel(string channelName, string joinMsg, string leaveMsg, Channel3DProperties properties = null)
    {
        if (string.IsNullOrWhiteSpace(channelName))
        {
            return;
        }

        // Sanitize channel name
        channelName = SanitizeChannelName(channelName);
        
        Coroutine joinChannelCoroutine = null;

        // Check if the user logged in already.
        if (_userLoggedIn)
        {
            ChannelType channelType =
                properties != null ? ChannelType.Positional : ChannelType.NonPositional;
            _vivoxVoiceManager.JoinChannel(channelName, channelType, VivoxVoiceManager.ChatCapability.AudioOnly,
                true, properties);
        }
        else
        {
            // If not, queue up the action
            joinChannelCoroutine = StartCoroutine(JoinChannelCoroutine(channelName, properties));
        }

        // Default messages use the sanitized name. For example, " Zone A " gives "Joined voice
        // channel: Zone_A".
        if (string.IsNullOrWhiteSpace(joinMsg))
        {
            joinMsg = $"Joined voice channel: {channelName}";
        }

        if (string.IsNullOrWhiteSpace(leaveMsg))
        {
            leaveMsg = $"Left voice channel: {channelName}";
        }

        _joinChannels.Add(channelName,
            new JoinChannelInfo()
            {
                joinCoroutine = joinChannelCoroutine, joinMsg = joinMsg, leaveMsg = leaveMsg
            });
    }

    /// <summary>
    /// Ignores names without a record. Otherwise it stops a pending join coroutine and disconnects
    /// the session if the join had completed. It then shows the leave toast, drops the record and
    /// reconnects audio on the proximity channel.
    /// </summary>
    public void LeaveChannel(string channelName)
    {
        if (string.IsNullOrWhiteSpace(channelName))
            return;

        // Sanitize channel name
        channelName = SanitizeChannelName(channelName);
        
        // Check if the user has already joined the channel
        if (!_joinChannels.TryGetValue(channelName, out var channelInfo))
            return;

        // Check to see if a coroutine is waiting to execute
        if (channelInfo.joinCoroutine != null) StopCoroutine(channelInfo.joinCoroutine);

        // Check to see if the channel was already joined
        if (channelInfo.channelId != null) LeaveChannel(channelInfo.channelId);

        ShowToast(channelInfo.leaveMsg);
        
        _joinChannels.Remove(channelName);

        // Does nothing before the proximity channel has been joined.
        SetAudioConnected(_positionalChannelId, "Proximity Voice Chat Restored");
    }

    public static string ToPlayerChatName(string playerName)
    {
        if (string.IsNullOrWhiteSpace(playerName))
        {
            return playerName;
        }

        return playerName.Replace(' ', '_');
    }

    /// <summary>
    /// Reverses ToPlayerChatName only for names without underscores. For example, "A_B C" becomes
    /// "A_B_C", which maps back to "A B C".
    /// </summary>
    public static string ToPlayerName(string playerChatName)
    {
        if (string.IsNullOrWhiteSpace(playerChatName))
        {
            return playerChatName;
        }
        
        return playerChatName.Replace('_', ' ');
    }
    
    private void UserLoggedIn()
    {
        // Set before joining, so any JoinChannelCoroutine still waiting proceeds on its next
        // frame.
        _userLoggedIn = true;

        // Join Text and Positional channels
        Channel3DProperties channel3DProperties = new (_audibleDistance, _conversationalDistance, _audioFadeIntensityByDist, _audioFadeModel);
        // Proximity voice is positional and audio only; the text and forum channels are text only.
        _vivoxVoiceManager.JoinChannel(POS_VOICE_CHANNEL_NAME, ChannelType.Positional,
            VivoxVoiceManager.ChatCapability.AudioOnly, true, channel3DProperties);
        
        _vivoxVoiceManager.JoinChannel(TEXT_CHANNEL_NAME, ChannelType.NonPositional,
            VivoxVoiceManager.ChatCapability.TextOnly, false, null);

        _vivoxVoiceManager.JoinChannel(FORUM_CHANNEL_NAME, ChannelType.NonPositional,
            VivoxVoiceManager.ChatCapability.TextOnly, false, null);
    }

    /// <summary>
    /// Raised for every participant added, but only this user's own joins are handled, matched by
    /// channel name.
    /// </summary>
    private void ChannelJoined(string username, ChannelId channel, IParticipant participant)
    {
        // Set up the positional chat when the positional channel has been joined
        if (participant.IsSelf)
        {
            switch (channel.Name)
            {
                case POS_VOICE_CHANNEL_NAME:
                    _positionalChannelId = channel;
                    _positionalVoice.PositionalGameObject = _playerGO;
                    _positionalVoice.Participant = participant;
                    ShowToast("Proximity Voice Chat Initialized");
                    break;
                case TEXT_CHANNEL_NAME:
                    _textChannelId = channel;
                    OnChatRoomJoined?.Invoke();
                    break;
                case FORUM_CHANNEL_NAME:
                    _forumChannelId = channel;
                    break;
                default:
                    // Extra channels are recognised through their records. A join that completes
                    // after LeaveChannel dropped its record is left again at once.
                    if (_joinChannels.TryGetValue(channel.Name, out var channelInfo))
                    {
                        channelInfo.channelId = channel;
                        ShowToast(channelInfo.joinMsg);
                    }
                    else
                    {
                        LeaveChannel(channel);
                    }

                    break;
            }

            // _positionalChannelId is only set in the proximity case, so the loading canvas waits
            // for that channel.
            if (!_loadingCanvasHidden && channel == _positionalChannelId)
            {
                SceneLoader.Instance.HideLoadingCanvasPublic();
                _loadingCanvasHidden = true;
            }
        }
    }

    private void TextMessageLogReceived(string sender, IChannelTextMessage channelTextMessage)
    {
        OnTextMessageReceived?.Invoke(sender, channelTextMessage);
    }

    /// <summary>
    /// Trims, then turns spaces into underscores. Blank input gives null, though both callers
    /// reject blank names first.
    /// </summary>
    private string SanitizeChannelName(string channelName)
    {
        if (string.IsNullOrWhiteSpace(channelName))
        {
            return null;
        }

        // Trim
        channelName = channelName.Trim();
        
        channelName = ToPlayerChatName(channelName);

        return channelName;
    }

    /// <summary>
    /// Polls once per frame; LeaveChannel stops it if the channel is left before login.
    /// </summary>
    private IEnumerator JoinChannelCoroutine(string channelName, Channel3DProperties properties)
    {
        while (!_userLoggedIn)
        {
            yield return null;
        }

        ChannelType channelType =
            properties != null ? ChannelType.Positional : ChannelType.NonPositional;
        _vivoxVoiceManager.JoinChannel(channelName, channelType,
            VivoxVoiceManager.ChatCapability.AudioOnly,
            true, properties);
    }

    /// <summary>
    /// Returns without effect when no active session matches the id.
    /// </summary>
    private void SetAudioConnected(ChannelId channelId, string message)
    {
        var channelSession = GetChannelSession(channelId);
        if (channelSession == null)
        {
            return;
        }
        
        // Runs asynchronously. The toast appears only when EndSetAudioConnected completes without
        // throwing, so failures stay silent.
        channelSession.BeginSetAudioConnected(true, true, ar =>
        {
            try
            {
                channelSession.EndSetAudioConnected(ar);
                ShowToast(message);
            }
            catch (Exception)
            {
                // ignored
            }
        });
    }
    
    private void LeaveChannel(ChannelId channelIdToLeave)
    {
        var channelSession = GetChannelSession(channelIdToLeave);
        if (channelSession != null)
        {
            channelSession.Disconnect();
        }
    }

    /// <summary>
    /// Returns null for a null id or when no active session has a matching Channel.
    /// </summary>
    private IChannelSession GetChannelSession(ChannelId channelId)
    {
        if (channelId == null)
        {
            return null;
        }

        return _vivoxVoiceManager.ActiveChannels.FirstOrDefault(ac => ac.Channel == channelId);
    }

    private void ShowToast(string message)
    {
        Toast.Show(message, 2, _toastColor, ToastPosition.BottomCenter);
    }
}
