// Stand-in for Unity's input: keys, axes, buttons and touches, all set by the player.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256,
        F10 = 291,
        LeftShift = 304
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Touch[] currentTouches = new Touch[0];

        static Input()
        {
            EngineHost.Resetting += () =>
            {
                keysHeld.Clear();
                keysDown.Clear();
                axes.Clear();
                currentTouches = new Touch[0];
            };
        }

        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])currentTouches.Clone(); }
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis never set gives 0 here, unlike Unity, which throws for an axis not in the
            // input settings.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // The default input settings: "Jump" is the space key.
        public static bool GetButton(string buttonName)
        {
            return buttonName == "Jump" && GetKey(KeyCode.Space);
        }

        // The key is down and held during the next frame.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            keysHeld.Add(key);
        }

        // Held until changed.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // The touches of the coming frames, until changed; none clears them.
        public static void SetTouches(params Touch[] newTouches)
        {
            currentTouches = newTouches == null ? new Touch[0] : (Touch[])newTouches.Clone();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            // GetKey is true for only one frame after PressKey, unlike Unity, where it stays true
            // for as long as the key is held.
            keysHeld.Clear();
        }
    }
}
