// Stand-in for Unity's Input, fed by the host: touches, key presses, and the mouse following the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Vector3 lastMouse;

        // Host: the touches seen from the next frame on, until changed.
        public static void SetTouches(params Touch[] touches)
        {
            current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            if (current.Length > 0) lastMouse = current[0].position;
        }

        // Host: GetKeyDown(k) is true during the next frame only.
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        // Engine: end of a frame. Key downs end; lifted touches go away; touches left alone become Stationary.
        public static void NextFrame()
        {
            keysDown.Clear();
            bool allLifted = true;
            foreach (Touch t in current)
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) allLifted = false;
            if (allLifted)
            {
                current = new Touch[0];
                return;
            }
            for (int i = 0; i < current.Length; i++)
                if (current[i].phase == TouchPhase.Began || current[i].phase == TouchPhase.Moved)
                    current[i].phase = TouchPhase.Stationary;
        }

        // Engine: back to no input at all.
        public static void Reset()
        {
            current = new Touch[0];
            keysDown.Clear();
            lastMouse = Vector3.zero;
        }

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static Vector3 mousePosition { get { return lastMouse; } }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && current.Length > 0
                && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Ended;
        }
    }
}
