// Stand-in for the voice and text chat service and its SDK (VivoxUnity). The service is not
// rebuilt: it runs in this process with accounts, channels, participants, text messages, a
// transmitting session per login and 3D positions. Operations complete on the next frame, through
// their callbacks; a second login in the same process is another user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace VivoxUnity
{
    public enum LoginState { LoggedOut, LoggingIn, LoggedIn, LoggingOut }
    public enum ChannelType { Echo, NonPositional, Positional }
    public enum AudioFadeModel { None, InverseByDistance, LinearByDistance, ExponentialByDistance }

    /// <summary>
    /// Stored but never read here, as no audio is mixed; the real service uses these distances and
    /// the fade model to attenuate positional voice.
    /// </summary>
    public class Channel3DProperties
    {
        public int AudibleDistance { get; }
        public int ConversationalDistance { get; }
        public float AudioFadeIntensityByDistance { get; }
        public AudioFadeModel AudioFadeModel { get; }

        public Channel3DProperties(int audibleDistance, int conversationalDistance, float audioFadeIntensityByDistance, AudioFadeModel audioFadeModel)
        {
            AudibleDistance = audibleDistance;
            ConversationalDistance = conversationalDistance;
            AudioFadeIntensityByDistance = audioFadeIntensityByDistance;
            AudioFadeModel = audioFadeModel;
        }
    }

    public class ChannelId
    {
        public string Name { get; }
        public ChannelType Type { get; }
        public Channel3DProperties Properties { get; }

        public ChannelId(string name, ChannelType type, Channel3DProperties properties = null)
        {
            Name = name;
            Type = type;
            Properties = properties;
        }

        public override bool Equals(object obj) => obj is ChannelId o && o.Name == Name && o.Type == Type;
        public override int GetHashCode() => HashCode.Combine(Name, Type);
        public static bool operator ==(ChannelId a, ChannelId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ChannelId a, ChannelId b) => !(a == b);
    }

    public interface IParticipant
    {
        bool IsSelf { get; }
        string Account { get; }
        IChannelSession ParentChannelSession { get; }
    }

    public interface IChannelTextMessage
    {
        IChannelSession ChannelSession { get; }
        string Sender { get; }
        string Message { get; }
        DateTime ReceivedTime { get; }
        string ApplicationStanzaNamespace { get; }
        string ApplicationStanzaBody { get; }
    }

    public interface IChannelSession
    {
        ChannelId Channel { get; }
        bool AudioConnected { get; }
        bool IsTransmitting { get; }
        Vector3 Position { get; }
        event Action<IParticipant> ParticipantAdded;
        event Action<IChannelTextMessage> MessageReceived;
        IAsyncResult BeginConnect(bool connectAudio, bool connectText, bool switchTransmission, AsyncCallback callback);
        void EndConnect(IAsyncResult result);
        IAsyncResult BeginSetAudioConnected(bool value, bool switchTransmission, AsyncCallback callback);
        void EndSetAudioConnected(IAsyncResult result);
        IAsyncResult BeginSendText(string message, string applicationStanzaNamespace, string applicationStanzaBody, AsyncCallback callback);
        void EndSendText(IAsyncResult result);
        void Set3DPosition(Vector3 speakerPosition, Vector3 listenerPosition, Vector3 listenerForward, Vector3 listenerUp);
        void Disconnect();
    }

    /// <summary>
    /// Muted only turns IsTransmitting off here; in the real SDK it mutes the local capture device.
    /// </summary>
    public class AudioDevices
    {
        public bool Muted { get; set; }
    }

    /// <summary>A user's connection to the service; its channel sessions are the connected ones.</summary>
    public class LoginSession
    {
        private static readonly Dictionary<string, List<ChannelSession>> channels = new Dictionary<string, List<ChannelSession>>();
        private readonly List<ChannelSession> _sessions = new List<ChannelSession>();
        internal ChannelSession transmitting;

        public string Name { get; }
        public LoginState State { get; private set; }
        public AudioDevices AudioInputDevices { get; }
        public IReadOnlyList<IChannelSession> ChannelSessions => _sessions;

        public LoginSession(string name, AudioDevices audioInputDevices = null)
        {
            Name = name;
            AudioInputDevices = audioInputDevices ?? new AudioDevices();
        }

        /// <summary>
        /// No server address or access token is taken and the login cannot fail, while the real
        /// BeginLogin needs both.
        /// </summary>
        public IAsyncResult BeginLogin(AsyncCallback callback)
        {
            State = LoginState.LoggingIn;
            return Operation.Later(callback, () => State = LoginState.LoggedIn);
        }

        public void EndLogin(IAsyncResult result) => Operation.End(result);

        public IChannelSession GetChannelSession(ChannelId channelId)
        {
            if (channelId is null) throw new ArgumentNullException(nameof(channelId));
            return _sessions.FirstOrDefault(s => s.Channel == channelId) ?? new ChannelSession(this, channelId);
        }

        public void Logout()
        {
            foreach (var s in _sessions.ToList()) s.Disconnect();
            State = LoginState.LoggedOut;
        }

        internal static List<ChannelSession> Members(ChannelId id) =>
            channels.TryGetValue(id.Name, out var list) ? list : channels[id.Name] = new List<ChannelSession>();

        internal void Joined(ChannelSession s) => _sessions.Add(s);
        internal void Forget(ChannelSession s) => _sessions.Remove(s);

        static LoginSession() => EngineHost.resets.Add(channels.Clear);
    }

    public class ChannelSession : IChannelSession
    {
        private readonly LoginSession _login;
        private bool _connected, _text;

        public ChannelId Channel { get; }
        public bool AudioConnected { get; private set; }
        public bool IsTransmitting => _login.transmitting == this && AudioConnected && !_login.AudioInputDevices.Muted;
        public Vector3 Position { get; private set; }
        public event Action<IParticipant> ParticipantAdded;
        public event Action<IChannelTextMessage> MessageReceived;

        internal ChannelSession(LoginSession login, ChannelId channel)
        {
            _login = login;
            Channel = channel;
        }

        public IAsyncResult BeginConnect(bool connectAudio, bool connectText, bool switchTransmission, AsyncCallback callback) =>
            Operation.Later(callback, () =>
            {
                if (_login.State != LoginState.LoggedIn) throw new InvalidOperationException("not logged in");
                _connected = true;
                AudioConnected = connectAudio;
                _text = connectText;
                if (switchTransmission) _login.transmitting = this;
                _login.Joined(this);
                var members = LoginSession.Members(Channel);
                members.Add(this);
                foreach (var other in members.ToList())
                {
                    ParticipantAdded?.Invoke(new Participant(other._login.Name, other == this, this));
                    if (other != this) other.ParticipantAdded?.Invoke(new Participant(_login.Name, false, other));
                }
            });

        public void EndConnect(IAsyncResult result) => Operation.End(result);

        public IAsyncResult BeginSetAudioConnected(bool value, bool switchTransmission, AsyncCallback callback) =>
            Operation.Later(callback, () =>
            {
                if (!_connected) throw new InvalidOperationException("channel session is disconnected");
                AudioConnected = value;
                if (switchTransmission) _login.transmitting = this;
            });

        public void EndSetAudioConnected(IAsyncResult result) => Operation.End(result);

        public IAsyncResult BeginSendText(string message, string applicationStanzaNamespace, string applicationStanzaBody, AsyncCallback callback) =>
            Operation.Later(callback, () =>
            {
                if (!_connected || !_text) throw new InvalidOperationException("text is not connected in this channel");
                foreach (var to in LoginSession.Members(Channel).Where(s => s._text).ToList())
                    to.MessageReceived?.Invoke(new TextMessage(to, _login.Name, message, applicationStanzaNamespace, applicationStanzaBody));
            });

        public void EndSendText(IAsyncResult result) => Operation.End(result);

        /// <summary>
        /// Keeps only the speaker position, and only on a connected positional channel; the three
        /// listener vectors are ignored, whereas the real SDK sends all four to the service.
        /// </summary>
        public void Set3DPosition(Vector3 speakerPosition, Vector3 listenerPosition, Vector3 listenerForward, Vector3 listenerUp)
        {
            if (Channel.Type == ChannelType.Positional && _connected) Position = speakerPosition;
        }

        public void Disconnect()
        {
            _connected = AudioConnected = _text = false;
            LoginSession.Members(Channel).Remove(this);
            _login.Forget(this);
        }
    }

    internal class Participant : IParticipant
    {
        public bool IsSelf { get; }
        public string Account { get; }
        public IChannelSession ParentChannelSession { get; }

        public Participant(string account, bool isSelf, IChannelSession session)
        {
            Account = account;
            IsSelf = isSelf;
            ParentChannelSession = session;
        }
    }

    internal class TextMessage : IChannelTextMessage
    {
        public IChannelSession ChannelSession { get; }
        public string Sender { get; }
        public string Message { get; }
        public DateTime ReceivedTime { get; } = DateTime.Now;
        public string ApplicationStanzaNamespace { get; }
        public string ApplicationStanzaBody { get; }

        public TextMessage(IChannelSession session, string sender, string message, string ns, string body)
        {
            ChannelSession = session;
            Sender = sender;
            Message = message;
            ApplicationStanzaNamespace = ns;
            ApplicationStanzaBody = body;
        }
    }

    /// <summary>An operation that runs on the next frame and then calls back; End rethrows its failure.</summary>
    internal class Operation : IAsyncResult
    {
        private Exception _error;
        public object AsyncState => null;
        public WaitHandle AsyncWaitHandle => null;
        public bool CompletedSynchronously => false;
        public bool IsCompleted { get; private set; }

        internal static IAsyncResult Later(AsyncCallback callback, Action work)
        {
            var op = new Operation();
            EngineHost.Post(() =>
            {
                try { work(); }
                catch (Exception e) { op._error = e; }
                op.IsCompleted = true;
                callback?.Invoke(op);
            });
            return op;
        }

        internal static void End(IAsyncResult result)
        {
            if (((Operation)result)._error is Exception e) throw e;
        }
    }
}
