// Stand-in of Unity's legacy Input (mouse, wheel, keys, touches) and on-screen keyboard, for running this project without Unity.
// StandIn.User presses, moves, turns the wheel and touches; what it does shows in the next frame, as a real one would.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>One finger on the screen this frame; positions in screen pixels.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>The legacy Input Manager's default sensitivity of the mouse axes: "Mouse X"/"Mouse Y" are the pointer's
        /// movement this frame in pixels times 0.1, "Mouse ScrollWheel" is the wheel's notches times 0.1.</summary>
        const float MouseSensitivity = 0.1f;

        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
        static Vector3 pointer, pointerAtFrame, pointerDelta;
        static Vector2 wheel, queuedWheel;
        static Touch[] fingers = new Touch[0], queuedFingers;

        static Input()
        {
            Player.FrameStarting += BeginFrame;
            World.Resetting += () =>
            {
                held.Clear(); down.Clear(); up.Clear(); queued.Clear();
                pointer = pointerAtFrame = pointerDelta = Vector3.zero;
                wheel = queuedWheel = Vector2.zero;
                fingers = new Touch[0];
                queuedFingers = null;
            };
        }

        public static Vector3 mousePosition => pointer;
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The default Input Manager's axes that the code reads; any other name is not set up, as Unity throws.</summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return pointerDelta.x * MouseSensitivity;
                case "Mouse Y": return pointerDelta.y * MouseSensitivity;
                case "Mouse ScrollWheel": return wheel.y * MouseSensitivity;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
        }

        /// <summary>The default Input Manager's virtual buttons that the code reads: Fire1 is the left mouse button.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            if (buttonName == "Fire1") return GetMouseButtonDown(0);
            throw new ArgumentException("Input Button " + buttonName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
        }

        /// <summary>The stand-in's user can touch the screen.</summary>
        public static bool touchSupported => true;
        public static int touchCount => fingers.Length;
        public static Touch[] touches => (Touch[])fingers.Clone();
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= fingers.Length) throw new ArgumentException("Index out of bounds.");
            return fingers[index];
        }

        /// <summary>The pointer's movement this frame in pixels, and the wheel's notches, for the Input System's devices.</summary>
        internal static Vector2 PointerDelta => pointerDelta;
        internal static Vector2 WheelNotches => wheel;

        /// <summary>Puts the pointer there at once, as if it had got there in frames before: no movement is counted.</summary>
        internal static void WarpTo(Vector2 position) => pointer = pointerAtFrame = new Vector3(position.x, position.y, 0f);
        /// <summary>Moves the pointer; the next frame counts the movement on the mouse axes.</summary>
        internal static void MoveTo(Vector2 position) => pointer = new Vector3(position.x, position.y, 0f);
        internal static void Queue(KeyCode key, bool press) => queued.Add((key, press));
        /// <summary>Turns the wheel by notches; the next frame shows them.</summary>
        internal static void QueueWheel(Vector2 notches) => queuedWheel += notches;
        /// <summary>The fingers the next frame shows; a frame with none queued keeps the fingers down as Stationary and
        /// drops those that ended.</summary>
        internal static void QueueTouches(Touch[] next) => queuedFingers = next;

        /// <summary>At the start of a frame the queued presses and releases take effect, one change per key and frame;
        /// the pointer's movement since the last frame, the wheel and the touches become this frame's.</summary>
        static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, press) in queued.ToArray())
            {
                if (down.Contains(key) || up.Contains(key)) continue;
                queued.Remove((key, press));
                if (press) { held.Add(key); down.Add(key); }
                else { held.Remove(key); up.Add(key); }
            }
            pointerDelta = pointer - pointerAtFrame;
            pointerAtFrame = pointer;
            wheel = queuedWheel;
            queuedWheel = Vector2.zero;
            if (queuedFingers != null)
            {
                fingers = queuedFingers;
                queuedFingers = null;
            }
            else
            {
                var still = new List<Touch>();
                foreach (var t in fingers)
                    if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                        still.Add(new Touch { fingerId = t.fingerId, position = t.position, deltaPosition = Vector2.zero, phase = TouchPhase.Stationary });
                fingers = still.ToArray();
            }
        }
    }

    public enum TouchScreenKeyboardType { Default = 0 }

    /// <summary>A device's on-screen keyboard: open until the user presses Return (done) or Escape (back).</summary>
    public class TouchScreenKeyboard
    {
        bool open = true;
        TouchScreenKeyboard(string text) { this.text = text; }
        public string text { get; set; }
        public bool active
        {
            get
            {
                if (open && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))) open = false;
                return open;
            }
            set => open = value;
        }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => new TouchScreenKeyboard(text);
    }
}
