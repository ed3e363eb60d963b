// Stand-in host entry (part of the Engine class): input, screen, platform and log members.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        // Key (KeyCode name like "Escape", or Unity key name like "up") or button ("Brake"),
        // down for the next frame.
        public static void PressKey(string name)
        {
            KeyCode k;
            string n = Enum.TryParse(name, true, out k) ? Input.KeyName(k) : name.ToLowerInvariant();
            Input.down.Add(n);
        }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        // action: "down", "drag" (or "move"), "up"; screen pixels, y up.
        public static void SetMouse(string action, float x, float y, int button = 0)
        {
            Input.mouse = new Vector3(x, y, 0f);
            if (action == "down") { Input.mouseHeld[button] = true; Input.mouseDown[button] = true; }
            else if (action == "up") { Input.mouseHeld[button] = false; Input.mouseUp[button] = true; }
            else if (action != "drag" && action != "move") throw new ArgumentException("mouse action: " + action);
        }

        // phase: "began", "moved", "ended", "canceled". The first touch also drives mouse button 0, as in Unity.
        public static void SetTouch(int fingerId, float x, float y, string phase)
        {
            var p = new Vector2(x, y);
            int i = Input.touchList.FindIndex(t => t.fingerId == fingerId);
            if (phase == "began")
            {
                var t = new Touch { fingerId = fingerId, position = p, deltaPosition = Vector2.zero, phase = TouchPhase.Began };
                if (i >= 0) Input.touchList[i] = t; else Input.touchList.Add(t);
                if (Input.mouseTouch < 0) { Input.mouseTouch = fingerId; SetMouse("down", x, y); }
                return;
            }
            if (i < 0) throw new ArgumentException("no touch " + fingerId);
            Touch c = Input.touchList[i];
            c.deltaPosition += p - c.position;
            c.position = p;
            if (phase == "moved") { if (c.phase != TouchPhase.Began) c.phase = TouchPhase.Moved; }
            else if (phase == "ended") c.phase = TouchPhase.Ended;
            else if (phase == "canceled") c.phase = TouchPhase.Canceled;
            else throw new ArgumentException("touch phase: " + phase);
            Input.touchList[i] = c;
            if (Input.mouseTouch == fingerId)
            {
                bool end = c.phase == TouchPhase.Ended || c.phase == TouchPhase.Canceled;
                SetMouse(end ? "up" : "drag", x, y);
                if (end) Input.mouseTouch = -1;
            }
        }

        public static void SetTilt(float x, float y, float z) { Input.tilt = new Vector3(x, y, z); }

        // "android", "desktop" (WindowsPlayer), "editor" (WindowsEditor) or a RuntimePlatform name.
        public static void SetPlatform(string platform)
        {
            string p = platform.ToLowerInvariant();
            Application.platform = p == "desktop" ? RuntimePlatform.WindowsPlayer
                : p == "editor" ? RuntimePlatform.WindowsEditor
                : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform, true);
        }

        public static void SetScreen(int width, int height, float dpi = -1f)
        {
            Screen.width = width;
            Screen.height = height;
            if (dpi >= 0f) Screen.dpi = dpi;
        }

        public static string[] TakeLog()
        {
            string[] lines = Debug.Lines.ToArray();
            Debug.Lines.Clear();
            return lines;
        }
    }
}
