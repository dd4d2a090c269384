// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the touches, mouse and keys that the host
// sets for the next frame. As on a phone, the first touch also drives the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Touches, mouse button 0 and a handful of keys exist only as the host queues them between
    /// BeginFrame and EndFrame, not from any device.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>
    /// Five keys only, while Unity's KeyCode has many more, and the numbers differ from Unity's,
    /// where Escape is 27.
    /// </summary>
    public enum KeyCode
    {
        None,
        Escape,
        Menu,
        F2,
        JoystickButton7
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> queuedTouches = new List<Touch>();
        static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
        static Touch[] current = new Touch[0];
        static readonly List<KeyCode> down = new List<KeyCode>();
        static readonly List<KeyCode> up = new List<KeyCode>();
        static bool mouseHeld;
        static bool mouseDown;
        static bool mouseUp;
        static Vector3 mouse;

        public static bool multiTouchEnabled = true;

        internal static void QueueTouch(Touch t)
        {
            queuedTouches.RemoveAll(q => q.fingerId == t.fingerId);
            queuedTouches.Add(t);
        }

        internal static void QueueKey(KeyCode k)
        {
            queuedKeys.Add(k);
        }

        internal static void BeginFrame()
        {
            current = multiTouchEnabled || queuedTouches.Count < 2 ? queuedTouches.ToArray() : new[] { queuedTouches[0] };
            queuedTouches.Clear();
            down.Clear();
            down.AddRange(queuedKeys);
            queuedKeys.Clear();
            mouseDown = mouseUp = false;
            if (current.Length > 0)
            {
                Touch t = current[0];
                mouse = t.position;
                mouseDown = t.phase == TouchPhase.Began;
                mouseUp = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                mouseHeld = !mouseUp;
            }
        }

        // A touch that was not ended stays on the screen, stationary, until the host moves or lifts it.
        internal static void EndFrame()
        {
            up.Clear();
            up.AddRange(down);
            foreach (Touch t in current)
            {
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && !queuedTouches.Exists(q => q.fingerId == t.fingerId))
                {
                    queuedTouches.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary });
                }
            }
        }

        public static Touch[] touches
        {
            get { return (Touch[])current.Clone(); }
        }

        public static int touchCount
        {
            get { return current.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        /// <summary>
        /// Unity reports a key up in the frame it is released, but here it reports each key that
        /// went down in the frame before.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }
    }
}
