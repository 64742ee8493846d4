// Stand-in for the Unity engine: Input, whose key, mouse and joystick state the host sets (buttons, axes and touches stay at rest).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The key codes the scripts and the start name, with Unity's numbers (Joystick1Button0 + 20 * n is pad n+1's button 0).</summary>
    public enum KeyCode
    {
        None = 0, Escape = 27, Alpha4 = 52, A = 97, Q = 113, S = 115, W = 119, UpArrow = 273, DownArrow = 274,
        RightArrow = 275, LeftArrow = 276, PageUp = 280, PageDown = 281, RightShift = 303, LeftShift = 304,
        RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Joystick1Button0 = 350,
        Joystick1Button1 = 351, Joystick1Button2 = 352, Joystick1Button3 = 353, Joystick1Button4 = 354,
        Joystick1Button5 = 355, Joystick1Button6 = 356, Joystick1Button7 = 357, Joystick1Button8 = 358,
        Joystick1Button9 = 359, Joystick1Button10 = 360, Joystick1Button11 = 361, Joystick1Button12 = 362,
        Joystick1Button13 = 363, Joystick1Button14 = 364, Joystick1Button15 = 365, Joystick1Button19 = 369
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>Held state set by the host; down/up edges hold for the one frame after a change.</summary>
        sealed class Edges<T>
        {
            readonly HashSet<T> m_Held = new HashSet<T>(), m_Prev = new HashSet<T>(), m_Down = new HashSet<T>(), m_Up = new HashSet<T>();
            public void Set(T k, bool held) { if (held) m_Held.Add(k); else m_Held.Remove(k); }
            public void BeginFrame()
            {
                m_Down.Clear(); m_Up.Clear();
                foreach (T k in m_Held) if (!m_Prev.Contains(k)) m_Down.Add(k);
                foreach (T k in m_Prev) if (!m_Held.Contains(k)) m_Up.Add(k);
                m_Prev.Clear(); m_Prev.UnionWith(m_Held);
            }
            public bool Held(T k) { return m_Prev.Contains(k); }
            public bool Down(T k) { return m_Down.Contains(k); }
            public bool Up(T k) { return m_Up.Contains(k); }
        }

        static Edges<KeyCode> s_Keys = new Edges<KeyCode>();
        static Edges<string> s_Buttons = new Edges<string>();
        static Edges<int> s_Mouse = new Edges<int>();
        static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static string[] s_Joysticks = new string[0];
        static Touch[] s_Touches = new Touch[0];

        internal static void Reset()
        {
            s_Keys = new Edges<KeyCode>(); s_Buttons = new Edges<string>(); s_Mouse = new Edges<int>();
            s_Axes = new Dictionary<string, float>(); s_Joysticks = new string[0]; s_Touches = new Touch[0];
            mousePosition = Vector3.zero; acceleration = Vector3.zero; multiTouchEnabled = true;
        }

        internal static void BeginFrame() { s_Keys.BeginFrame(); s_Buttons.BeginFrame(); s_Mouse.BeginFrame(); }

        // ---- host side ----
        public static void SetKey(KeyCode key, bool held) { s_Keys.Set(key, held); }
        public static void SetMouseButton(int button, bool held) { s_Mouse.Set(button, held); }
        public static void SetJoystickNames(params string[] names) { s_Joysticks = (string[])(names ?? new string[0]).Clone(); }

        // ---- game side ----
        public static bool GetKey(KeyCode key) { return s_Keys.Held(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Down(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Keys.Up(key); }
        /// <summary>
        /// Nothing on the host side fills the button set, so GetButton, GetButtonDown and
        /// GetButtonUp always give false here; Unity reads buttons from its Input Manager and
        /// throws an ArgumentException for a name that is not set up there.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_Buttons.Held(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_Buttons.Down(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_Buttons.Up(buttonName); }
        public static bool GetMouseButton(int button) { return s_Mouse.Held(button); }
        public static bool GetMouseButtonDown(int button) { return s_Mouse.Down(button); }
        public static bool GetMouseButtonUp(int button) { return s_Mouse.Up(button); }
        /// <summary>
        /// The axis table is never filled, so every axis reads 0 in this stub, including a name
        /// Unity would reject with an ArgumentException because it is not set up in the Input
        /// Manager.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static string[] GetJoystickNames() { return (string[])s_Joysticks.Clone(); }
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }
}
