// Part of the Unity stand-in: keyboard state driven by the console `key` command.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly object gate = new object();
        private static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> up = new HashSet<KeyCode>();

        internal static void Press(KeyCode key)
        {
            lock (gate) pending.Add(key);
        }

        internal static void BeginFrame()
        {
            lock (gate)
            {
                up = down;
                down = pending;
                pending = new HashSet<KeyCode>();
            }
        }

        internal static void Clear()
        {
            lock (gate)
            {
                pending.Clear();
                down.Clear();
                up.Clear();
            }
        }

        public static bool GetKey(KeyCode key)
        {
            // A key counts as held only in the frame of its press, the same test as GetKeyDown.
            // Unity's GetKey stays true for as long as the key is held down.
            lock (gate) return down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            lock (gate) return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            lock (gate) return up.Contains(key);
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        private static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "enter": return KeyCode.KeypadEnter;
                case "return": return KeyCode.Return;
                case "tab": return KeyCode.Tab;
                case "escape": return KeyCode.Escape;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            KeyCode k;
            if (Enum.TryParse(name, true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
