// Stand-in for the WebRTC package (Unity.WebRTC): peer connections negotiate in process. An offer
// or answer lists the tracks added to its connection; setting it as the remote description raises
// OnTrack with a track carrying the sender's audio source. No network is used.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.WebRTC
{
    public enum EncoderType { Software, Hardware }
    public enum NativeLoggingSeverity { LS_VERBOSE, LS_INFO, LS_WARNING, LS_ERROR, LS_NONE }
    public enum RTCSdpType { Offer, Answer }

    public static class WebRTC
    {
        public static int Users { get; private set; }
        /// <summary>
        /// Only counts calls here; the real package sets up and releases its native plugin.
        /// </summary>
        public static void Initialize(EncoderType type, bool limitTextureSize, bool enableNativeLog, NativeLoggingSeverity nativeLoggingSeverity) => Users++;
        public static void Dispose() => Users = Math.Max(0, Users - 1);
        static WebRTC() => EngineHost.resets.Add(() => Users = 0);
    }

    public struct RTCIceServer
    {
        public string[] urls;
    }

    public struct RTCConfiguration
    {
        public RTCIceServer[] iceServers;
    }

    public struct RTCError
    {
        public string message;
    }

    public struct RTCSessionDescription
    {
        public RTCSdpType type;
        public string sdp;
    }

    public class RTCIceCandidate
    {
        public string Candidate { get; }
        public RTCIceCandidate(string candidate) => Candidate = candidate;
    }

    public class MediaStreamTrack
    {
        private static int _next;
        internal static readonly Dictionary<string, MediaStreamTrack> live = new Dictionary<string, MediaStreamTrack>();
        public string Id { get; } = "track" + ++_next;
        protected MediaStreamTrack() => live[Id] = this;
        static MediaStreamTrack() => EngineHost.resets.Add(live.Clear);
    }

    public class AudioStreamTrack : MediaStreamTrack
    {
        public AudioSource Source { get; }
        public AudioStreamTrack(AudioSource source) => Source = source;
    }

    public class MediaStream { }

    public class RTCTrackEvent
    {
        public MediaStreamTrack Track { get; }
        internal RTCTrackEvent(MediaStreamTrack track) => Track = track;
    }

    public delegate void DelegateOnTrack(RTCTrackEvent e);
    public delegate void DelegateOnIceCandidate(RTCIceCandidate candidate);

    public class AsyncOperationBase : CustomYieldInstruction
    {
        public bool IsDone { get; internal set; } = true;
        public bool IsError { get; internal set; }
        public RTCError Error { get; internal set; }
        public override bool keepWaiting => !IsDone;
    }

    public class RTCSessionDescriptionAsyncOperation : AsyncOperationBase
    {
        public RTCSessionDescription Desc { get; internal set; }
    }

    public class RTCSetSessionDescriptionAsyncOperation : AsyncOperationBase { }

    public class RTCPeerConnection
    {
        private readonly List<MediaStreamTrack> _tracks = new List<MediaStreamTrack>();
        public DelegateOnTrack OnTrack { get; set; }
        public DelegateOnIceCandidate OnIceCandidate { get; set; }
        public RTCSessionDescription? RemoteDescription { get; private set; }

        /// <summary>
        /// The configuration and its ICE servers are ignored.
        /// </summary>
        public RTCPeerConnection(ref RTCConfiguration configuration) { }

        public void AddTrack(MediaStreamTrack track) => _tracks.Add(track);

        /// <summary>
        /// Accepts any text starting with "candidate:"; nothing is parsed or applied.
        /// </summary>
        public bool AddIceCandidate(RTCIceCandidate candidate) => candidate.Candidate.StartsWith("candidate:");

        public RTCSessionDescriptionAsyncOperation CreateOffer() => Describe(RTCSdpType.Offer);

        public RTCSessionDescriptionAsyncOperation CreateAnswer() => RemoteDescription?.type == RTCSdpType.Offer
            ? Describe(RTCSdpType.Answer)
            : new RTCSessionDescriptionAsyncOperation { IsError = true, Error = new RTCError { message = "no remote offer to answer" } };

        /// <summary>
        /// Ready at once, as IsDone starts true, and the SDP holds only a version line and a line
        /// per added track, not the media and codec lines of a real one.
        /// </summary>
        private RTCSessionDescriptionAsyncOperation Describe(RTCSdpType type) => new RTCSessionDescriptionAsyncOperation
        {
            Desc = new RTCSessionDescription
            {
                type = type,
                sdp = "v=0\r\n" + string.Concat(_tracks.Select(t => $"a=track:{t.Id}\r\n"))
            }
        };

        public RTCSetSessionDescriptionAsyncOperation SetLocalDescription(ref RTCSessionDescription desc)
        {
            // Raises one loopback host candidate during this call rather than gathering candidates
            // over time.
            OnIceCandidate?.Invoke(new RTCIceCandidate($"candidate:1 1 udp 2122260223 127.0.0.1 {50000 + (GetHashCode() & 0x1FFF)} typ host"));
            return new RTCSetSessionDescriptionAsyncOperation();
        }

        public RTCSetSessionDescriptionAsyncOperation SetRemoteDescription(ref RTCSessionDescription desc)
        {
            RemoteDescription = desc;
            foreach (var line in desc.sdp.Split("\r\n").Where(l => l.StartsWith("a=track:")))
                if (MediaStreamTrack.live.TryGetValue(line.Substring(8), out var track) && track is AudioStreamTrack audio)
                    OnTrack?.Invoke(new RTCTrackEvent(new AudioStreamTrack(audio.Source)));
            return new RTCSetSessionDescriptionAsyncOperation();
        }
    }

    public static class WebRTCAudioSourceExtension
    {
        /// <summary>Plays the audio that the track carries through this source.</summary>
        public static void SetTrack(this AudioSource source, AudioStreamTrack track) => source.clip = track.Source.clip;
    }
}
