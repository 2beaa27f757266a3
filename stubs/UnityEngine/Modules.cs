// Stand-in for the game engine's runtime modules (UnityEngine): time, keyboard, cursor,
// application, saved preferences, resources, logging, JSON, layers, physics queries, cameras,
// colliders, animation and audio. No renderer, no audio output and no real devices.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's time, input, cursor, preferences, resources, logging, physics queries,
    /// cameras, colliders, animation and audio with in-memory state, so game code runs without a
    /// renderer or devices; deltaTime here is a fixed 1/60 second, where Unity measures each
    /// frame's real duration.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 1f / 60f;
    }

    public enum KeyCode { None, Return, Space, L, M, KeypadEnter }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            World.Quit();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, whereas Unity's
        /// PlayerPrefs persist them between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var a) ? a as T : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int i) ? i : -1;
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest collider in the layer mask whose world bounds the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                // Hits are tested only against the collider's axis-aligned world bounds, not its
                // true shape as in Unity, so a sphere or a capsule is hit as if it were a box.
                if (c.bounds.IntersectRay(ray, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, aspect = 16f / 9f;

        public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()
            .FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Ray ViewportPointToRay(Vector3 p)
        {
            float h = MathF.Tan(fieldOfView * MathF.PI / 360f);
            var dir = new Vector3((p.x - 0.5f) * 2f * h * aspect, (p.y - 0.5f) * 2f * h, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        protected virtual Vector3 LocalSize => Vector3.zero;
        public Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, LocalSize));
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        protected override Vector3 LocalSize => Vector3.one * (radius * 2f);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 LocalSize => size;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        private Vector3 _lastPosition;
        private bool _moved;
        protected override Vector3 LocalSize => new Vector3(radius * 2f, MathF.Max(height, radius * 2f), radius * 2f);

        /// <summary>Its movement over the last frame, per second.</summary>
        public Vector3 velocity { get; private set; }

        internal void Moved()
        {
            velocity = _moved ? (transform.position - _lastPosition) / Time.deltaTime : Vector3.zero;
            _lastPosition = transform.position;
            _moved = true;
        }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char ch in name) hash = (hash ^ ch) * 16777619;
                return hash;
            }
        }

        public void SetBool(int id, bool value) => _bools[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public bool GetBool(string name) => _bools.TryGetValue(StringToHash(name), out bool v) && v;
    }

    public class AudioClip : Object
    {
        public int samples { get; internal set; }
        public int frequency { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag: no sound plays, and unlike Unity, isPlaying never turns false when a
        /// non-looping clip reaches its end.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    /// <summary>One stand-in device that records silence; its position advances in real time.</summary>
    public static class Microphone
    {
        private static readonly Dictionary<string, (AudioClip clip, Stopwatch clock)> recordings = new Dictionary<string, (AudioClip, Stopwatch)>();
        public static string[] devices => new[] { "Stand-in Microphone" };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            var clip = new AudioClip { name = "Microphone", samples = lengthSec * frequency, frequency = frequency };
            recordings[deviceName] = (clip, Stopwatch.StartNew());
            return clip;
        }

        public static int GetPosition(string deviceName) =>
            recordings.TryGetValue(deviceName, out var r) ? (int)(r.clock.Elapsed.TotalSeconds * r.clip.frequency % r.clip.samples) : 0;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Sprite : Object { }
}
