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
        public static bool GetKeyDown(KeyCode key) => InputState.down.Contains(key);
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>The keys the host presses; a key is down for the frame it is pressed in.</summary>
    public static class InputState
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        static InputState() { Engine.EndOfFrame += () => down.Clear(); }

        public static void PressKey(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void ReleaseKey(KeyCode k) => held.Remove(k);
        internal static void Clear()
        {
            held.Clear();
            down.Clear();
        }
    }
}
