// Stand-in for the Unity engine (UnityEngine.Input, KeyCode, Event, EventType): keys, mouse and tilt that the host sets for a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, A = 97, D = 100, S = 115, T = 116, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum EventType { mouseDown = 0, mouseUp = 1, mouseDrag = 3, Layout = 8, Used = 12 }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public void Use() { type = EventType.Used; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
            nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        /// <summary>Host/test hook: presses or releases a key; GetKeyDown/GetKeyUp see it in the next frame.</summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown) { if (held.Add(key)) nextDown.Add(key); }
            else if (held.Remove(key)) nextUp.Add(key);
        }
        public static void SetMouseButton(int button, bool isDown) { SetKey(KeyCode.Mouse0 + button, isDown); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// An unknown name gives false here, where Unity throws an ArgumentException; names are
        /// matched, ignoring case, against the KeyCode member names, not Unity's key names such as
        /// "up".
        /// </summary>
        public static bool GetKeyDown(string name) { KeyCode k; return Enum.TryParse(name, true, out k) && down.Contains(k); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }

        /// <summary>"Horizontal"/"Vertical" from the arrow and WASD keys, -1..1.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }
        static float Axis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

        internal static void BeginFrame()
        {
            down.UnionWith(nextDown); up.UnionWith(nextUp);
            nextDown.Clear(); nextUp.Clear();
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear();
            mousePosition = acceleration = Vector3.zero;
        }
    }
}
