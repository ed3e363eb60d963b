// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode (state set by the host through Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Keys and virtual buttons share one table of lower-case names ("escape", "up", "brake").
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static Vector3 mouse;
        internal static int mouseTouch = -1;
        internal static Vector3 tilt = new Vector3(0f, 0f, -1f);

        internal static string KeyName(KeyCode k)
        {
            switch (k)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftArrow: return "left";
                default: return k.ToString().ToLowerInvariant();
            }
        }

        static string N(string name) { return (name ?? "").ToLowerInvariant(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(KeyName(key)); }
        /// <summary>
        /// An unknown button gives false here, where Unity throws for a button not set up in the
        /// Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return down.Contains(N(buttonName)); }

        public static float GetAxis(string axisName)
        {
            float v;
            // Unknown axes give 0 here; Unity throws ArgumentException for an axis not set up, and
            // smooths keyboard axes.
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only buttons 0 to 2 exist here; Unity accepts higher numbers.
        /// </summary>
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Vector3 acceleration { get { return tilt; } }

        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }
    }
}
