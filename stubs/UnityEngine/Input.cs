// Stand-in for Unity's Input and KeyCode, fed by the host's commands through StandIn.InputState. Own code.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => InputState.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => InputState.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => InputState.up.Contains(key);
        public static bool anyKey => InputState.held.Count > 0 || InputState.mouseHeld;
        public static bool anyKeyDown => InputState.down.Count > 0 || InputState.mouseDown;
        public static Vector3 mousePosition => InputState.mouse;
        public static bool GetMouseButton(int button) => button == 0 && InputState.mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && InputState.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && InputState.mouseUp;
        public static int touchCount => Settings.Mobile && InputState.mouseHeld ? 1 : 0;
        public static bool multiTouchEnabled { get; set; } = true;
        public static float GetAxis(string axis) => 0f;
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>The keys and pointer the host presses; Down and Up last one frame.</summary>
    public static class InputState
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Vector3 mouse;
        internal static bool mouseHeld, mouseDown, mouseUp;

        static InputState() { Engine.EndOfFrame += () => { down.Clear(); up.Clear(); mouseDown = mouseUp = false; }; }

        public static void PressKey(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void ReleaseKey(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        /// <summary>Moves the pointer to a screen pixel and sets button 0.</summary>
        public static void Pointer(Vector2 screen, bool pressed)
        {
            mouse = new Vector3(screen.x, screen.y, 0);
            if (pressed && !mouseHeld) mouseDown = true;
            if (!pressed && mouseHeld) mouseUp = true;
            mouseHeld = pressed;
        }
        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear();
            mouse = Vector3.zero;
            mouseHeld = mouseDown = mouseUp = false;
        }
    }
}
