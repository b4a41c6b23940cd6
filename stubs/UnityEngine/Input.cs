// Stand-in of Unity's legacy Input (mouse buttons, pointer position, keys) and on-screen keyboard, for running this project without Unity.
// StandIn.User presses and releases; a press or release shows in the next frame, as a real one would.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
        static Vector3 pointer;

        static Input()
        {
            Player.FrameStarting += BeginFrame;
            World.Resetting += () => { held.Clear(); down.Clear(); up.Clear(); queued.Clear(); pointer = Vector3.zero; };
        }

        public static Vector3 mousePosition => pointer;
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void MoveTo(Vector2 position) => pointer = new Vector3(position.x, position.y, 0f);
        internal static void Queue(KeyCode key, bool press) => queued.Add((key, press));

        /// <summary>At the start of a frame the queued presses and releases take effect, one change per key and frame.</summary>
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
