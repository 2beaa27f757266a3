/*
 * Wraps one Vivox login session and the channels opened through it, and turns the SDK's callbacks
 * into the program's own events. Awake starts Unity Services initialization. Login then creates
 * the session. JoinChannel and SendTextMessage both go through that session, so they may only be
 * called after Login. Each joined channel forwards new participants and incoming text messages to
 * the public events. Before Login, LoginState reports logged out and ActiveChannels gives an empty
 * list.
 */
using System;
using System.Collections.Generic;
using Unity.Services.Core;
using VivoxUnity;

/// <summary>
/// The program's connection to the voice and text chat service: login, channels and messages.
/// </summary>
public class VivoxVoiceManager : Singleton<VivoxVoiceManager>
{
    public enum ChatCapability
    {
        TextOnly,
        AudioOnly,
        TextAndAudio
    }

    public delegate void LoginStatusChangedHandler();
    public delegate void ParticipantStatusChangedHandler(string username, ChannelId channel, IParticipant participant);
    public delegate void ChannelTextMessageChangedHandler(string sender, IChannelTextMessage channelTextMessage);

    public event LoginStatusChangedHandler OnUserLoggedInEvent;
    public event ParticipantStatusChangedHandler OnParticipantAddedEvent;
    public event ChannelTextMessageChangedHandler OnTextMessageLogReceivedEvent;

    private LoginSession _loginSession;

    public LoginState LoginState => _loginSession == null ? LoginState.LoggedOut : _loginSession.State;

    public AudioDevices AudioInputDevices { get; } = new AudioDevices();

    public IReadOnlyList<IChannelSession> ActiveChannels =>
        _loginSession == null ? Array.Empty<IChannelSession>() : _loginSession.ChannelSessions;

    /// <summary>
    /// The services must be initialized before login; PlayerChat.Login waits for them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The returned task is not awaited, so Awake returns before initialization has finished.
        UnityServices.InitializeAsync();
    }

    public void Login(string displayName)
    {
        _loginSession = new LoginSession(displayName, AudioInputDevices);
        _loginSession.BeginLogin(ar =>
        {
            // EndLogin completes the asynchronous login; if it throws, OnUserLoggedInEvent is not
            // raised.
            _loginSession.EndLogin(ar);
            OnUserLoggedInEvent?.Invoke();
        });
    }

    public void JoinChannel(string channelName, ChannelType channelType, ChatCapability chatCapability,
        bool switchTransmission = true, Channel3DProperties properties = null)
    {
        ChannelId channelId = new ChannelId(channelName, channelType, properties);
        // Requires a prior Login, because the session field is null until then.
        IChannelSession channelSession = _loginSession.GetChannelSession(channelId);
        channelSession.ParticipantAdded += participant =>
            OnParticipantAddedEvent?.Invoke(participant.Account, channelId, participant);
        channelSession.MessageReceived += message =>
            OnTextMessageLogReceivedEvent?.Invoke(message.Sender, message);
        // Audio connects for AudioOnly and TextAndAudio, and text for TextOnly and TextAndAudio;
        // for example, TextOnly passes audio false and text true.
        channelSession.BeginConnect(chatCapability != ChatCapability.TextOnly,
            chatCapability != ChatCapability.AudioOnly, switchTransmission, ar => channelSession.EndConnect(ar));
    }

    public void SendTextMessage(string messageToSend, ChannelId channel, string applicationStanzaNamespace = null,
        string applicationStanzaBody = null)
    {
        IChannelSession channelSession = _loginSession.GetChannelSession(channel);
        channelSession.BeginSendText(messageToSend, applicationStanzaNamespace, applicationStanzaBody,
            ar => channelSession.EndSendText(ar));
    }

    public void Logout()
    {
        // Does nothing when Login was never called; the session field keeps its value afterwards.
        _loginSession?.Logout();
    }
}
