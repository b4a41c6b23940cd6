// Stand-in of the Input System package's actions, for running this project without it: an action reads the control
// its binding path names from the stand-in's mouse and touch screen (the ones StandIn.User drives).
using System;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public class InputAction
    {
        readonly string path;

        /// <summary>An action bound to one control, e.g. "&lt;Mouse&gt;/delta" or "&lt;Touchscreen&gt;/touch1/position".</summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            path = binding ?? "";
        }

        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>The bound control's value this frame; a disabled action reads the default.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (!enabled) return default;
            object value = Control();
            return value is TValue v ? v : throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from control '{path}'");
        }

        object Control()
        {
            switch (path)
            {
                case "<Mouse>/delta": return Input.PointerDelta;
                case "<Mouse>/position": return (Vector2)Input.mousePosition;
                case "<Mouse>/scroll/y": return Input.WheelNotches.y;
                case "<Mouse>/leftButton": return Input.GetMouseButton(0) ? 1f : 0f;
                case "<Mouse>/rightButton": return Input.GetMouseButton(1) ? 1f : 0f;
                case "<Mouse>/middleButton": return Input.GetMouseButton(2) ? 1f : 0f;
            }
            const string touch = "<Touchscreen>/touch";
            if (path.StartsWith(touch) && int.TryParse(path.Substring(touch.Length, 1), out int finger))
            {
                bool down = finger < Input.touchCount && Input.GetTouch(finger).phase != TouchPhase.Ended && Input.GetTouch(finger).phase != TouchPhase.Canceled;
                switch (path.Substring(touch.Length + 1))
                {
                    case "/position": return finger < Input.touchCount ? Input.GetTouch(finger).position : Vector2.zero;
                    case "/press": return down ? 1f : 0f;
                }
            }
            throw new InvalidOperationException("No control matches the binding path " + path);
        }
    }
}
