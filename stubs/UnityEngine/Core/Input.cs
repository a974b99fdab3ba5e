// Stand-in for the Unity engine (UnityEngine): Input, whose pointer and keys the host sets before each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static Vector3 s_Mouse, s_NextMouse;
        static bool s_Held, s_NextHeld, s_Down, s_Up;
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_NextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_Mouse; } }
        /// <summary>
        /// Only button 0 is tracked here. Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        /// <summary>
        /// A key counts as held only if the host pressed it again before this frame, unlike Unity's
        /// physical key state.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        // ---- set by the host through EngineLoop ----
        internal static void SetPointer(Vector2 position, bool pressed) { s_NextMouse = position; s_NextHeld = pressed; }
        internal static void PressKey(KeyCode key) { s_NextKeys.Add(key); }
        internal static void BeginFrame()
        {
            s_Down = s_NextHeld && !s_Held;
            s_Up = !s_NextHeld && s_Held;
            s_Held = s_NextHeld;
            s_Mouse = s_NextMouse;
            s_KeysDown = new HashSet<KeyCode>(s_NextKeys); s_KeysDown.ExceptWith(s_Keys);
            s_Keys = s_NextKeys;
            s_NextKeys = new HashSet<KeyCode>();
        }
        internal static void ResetState()
        {
            s_Mouse = s_NextMouse = Vector3.zero;
            s_Held = s_NextHeld = s_Down = s_Up = false;
            s_Keys.Clear(); s_KeysDown.Clear(); s_NextKeys.Clear();
        }
    }
}
