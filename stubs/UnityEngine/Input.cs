// Stand-in for the Unity engine (UnityEngine): Input fed by the host, one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool s_pendDown, s_down;
        static HashSet<KeyCode> s_pendKeys = new(), s_keys = new();
        static Touch[] s_pendTouches, s_touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && s_down;
        /// <summary>
        /// Same value as GetMouseButtonDown, true only in the frame after a fed press and only for
        /// button 0; Unity keeps it true every frame the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_down;
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);
        public static int touchCount => s_touches.Length;
        public static Touch GetTouch(int index) => s_touches[index];

        // Host feed: each takes effect during the next Step only.
        public static void SimulateMouseDown(Vector3 screenPos) { s_pendDown = true; mousePosition = screenPos; }
        public static void SimulateKeyDown(KeyCode key) => s_pendKeys.Add(key);
        public static void SimulateTouches(Touch[] touches) => s_pendTouches = touches;

        internal static void BeginFrame()
        {
            s_down = s_pendDown;
            (s_keys, s_pendKeys) = (s_pendKeys, s_keys);
            s_touches = s_pendTouches ?? s_touches;
            Clear();
        }
        internal static void Clear() { s_pendDown = false; s_pendKeys.Clear(); s_pendTouches = null; }
        internal static void EndFrame() { s_down = false; s_keys.Clear(); s_touches = new Touch[0]; }
    }
}
