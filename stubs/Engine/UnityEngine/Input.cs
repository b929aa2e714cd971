// Stand-in for UnityEngine's Input: keys and mouse buttons set by the host; Down/Up hold for the one frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static Vector3 s_MousePosition;

        // ---- host setters ----

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && s_Held.Add(key))
            {
                s_PendingDown.Add(key);
            }
            else if (!held && s_Held.Remove(key))
            {
                s_PendingUp.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool held)
        {
            SetKey(KeyCode.Mouse0 + button, held);
        }

        public static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        internal static void BeginFrame()
        {
            s_Down = s_PendingDown;
            s_Up = s_PendingUp;
            s_PendingDown = new HashSet<KeyCode>();
            s_PendingUp = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_MousePosition = new Vector3(0f, 0f, 0f);
        }

        // ---- as Unity ----

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static Vector3 mousePosition
        {
            // Changes only through SetMousePosition, unlike Unity, which reads the real pointer
            // position each frame.
            get { return s_MousePosition; }
        }

    }
}
