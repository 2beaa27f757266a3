// Stand-ins for the game engine's packages that the scripts use: events (UnityEngine.Events),
// the UI toolkit (UnityEngine.UI), text (TMPro), scenes (UnityEngine.SceneManagement), the input
// system (UnityEngine.InputSystem), timelines (UnityEngine.Playables) and the camera rig
// (Cinemachine). Written from the project's calls; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEventBase<TAction> where TAction : Delegate
    {
        protected readonly List<TAction> listeners = new List<TAction>();
        public void AddListener(TAction call) => listeners.Add(call);
        public void RemoveListener(TAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToList()) l(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (var l in listeners.ToList()) l(arg0, arg1); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        private float _value;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                // Values are stored unclamped here, unlike Unity's Slider, which clamps them to
                // its minimum and maximum (0 and 1 by default) before storing and notifying.
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// The position is only stored here; Unity's ScrollRect derives it from the content and
        /// viewport and moves the content when it is set.
        /// </summary>
        public Vector2 normalizedPosition { get; set; } = new Vector2(0, 1);
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }
        public void SetText(string sourceText) => text = sourceText;
    }

    /// <summary>A text field; while it has the keyboard focus, Return ends the edit.</summary>
    public class TMP_InputField : MonoBehaviour
    {
        public string text { get; set; }
        public bool isFocused { get; private set; }
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();

        /// <summary>
        /// Typed keys never change text in this stub, and text changes only through the text
        /// property; TextMesh Pro's field edits its text from keyboard input while focused.
        /// </summary>
        public void ActivateInputField() => isFocused = true;

        private void Update()
        {
            if (!isFocused || !Input.GetKeyDown(KeyCode.Return)) return;
            isFocused = false;
            onEndEdit.Invoke(text);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public Scene(string name) => this.name = name;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads on the next frame: every root object not kept is destroyed, then the scene is built.</summary>
        public static void LoadScene(string sceneName) => World.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene(World.activeScene);
        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        static SceneManager() => EngineHost.resets.Add(() => sceneLoaded = null);
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        public bool isPressed { get; }
        public InputValue(bool isPressed) => this.isPressed = isPressed;
    }

    /// <summary>Sends its actions to its object as messages named "On" + action, while enabled.</summary>
    public class PlayerInput : MonoBehaviour
    {
        public void SendAction(string action, bool pressed)
        {
            if (isActiveAndEnabled) gameObject.SendMessage("On" + action, new InputValue(pressed));
        }
    }
}

namespace UnityEngine.Playables
{
    public class Playable
    {
        private double _speed = 1;
        public void SetSpeed(double value) => _speed = value;
        public double GetSpeed() => _speed;
    }

    public class PlayableGraph
    {
        private readonly List<Playable> _roots = new List<Playable> { new Playable() };
        public Playable GetRootPlayable(int index) => _roots[index];
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableGraph playableGraph { get; } = new PlayableGraph();
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow { get; set; }
    }
}

namespace StarterAssets
{
    /// <summary>Stand-in for the starter character controller's input holder.</summary>
    public class StarterAssetsInputs : MonoBehaviour
    {
        public Vector2 move, look;
        public bool cursorLocked = true, cursorInputForLook = true;
        public void MoveInput(Vector2 newMoveDirection) => move = newMoveDirection;
        public void LookInput(Vector2 newLookDirection) => look = newLookDirection;
    }
}

namespace EasyUI.Toast
{
    public enum ToastPosition { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>Stand-in for the toast package: logs the text and keeps the last one shown.</summary>
    public static class Toast
    {
        public static string Last { get; private set; }

        public static void Show(string text, float duration, Color color, ToastPosition position)
        {
            Last = text;
            Debug.Log($"[toast] {text}");
        }

        static Toast() => EngineHost.resets.Add(() => Last = null);
    }
}
