/*
 * Wraps the app's touch and mouse input as Input System actions built in code, grouped into two
 * maps that are created once with the controller. Enable and Disable switch both maps together,
 * and each map's SetEnabled walks its own fixed list of actions. Callers reach the actions through
 * the Touch and Mouse properties.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Script.InputSystem
{
    /// <summary>
    /// The app's input actions: the Touch map reads two fingers (position and contact), the Mouse map the pointer's
    /// movement (Rotate), the wheel in notches (Zoom) and the left and right buttons.
    /// </summary>
    public class TouchController
    {
        /// <summary>
        /// The maps are made with the controller and never replaced, so handlers attached to their
        /// actions stay attached across Disable and Enable.
        /// </summary>
        public TouchActions Touch { get; } = new TouchActions();
        public MouseActions Mouse { get; } = new MouseActions();

        public void Enable()
        {
            Touch.SetEnabled(true);
            Mouse.SetEnabled(true);
        }

        public void Disable()
        {
            Touch.SetEnabled(false);
            Mouse.SetEnabled(false);
        }

        public class TouchActions
        {
            public InputAction PrimaryFingerPosition { get; } = new InputAction("PrimaryFingerPosition", binding: "<Touchscreen>/touch0/position");
            public InputAction SecondaryFingerPosition { get; } = new InputAction("SecondaryFingerPosition", binding: "<Touchscreen>/touch1/position");
            /// <summary>
            /// The contact actions are Buttons, so they change phase when a finger goes down and
            /// up, while the position actions carry the finger's screen position as a value.
            /// </summary>
            public InputAction PrimaryTouchContact { get; } = new InputAction("PrimaryTouchContact", InputActionType.Button, "<Touchscreen>/touch0/press");
            public InputAction SecondaryTouchContact { get; } = new InputAction("SecondaryTouchContact", InputActionType.Button, "<Touchscreen>/touch1/press");

            internal void SetEnabled(bool on)
            {
                // The array must list every action of the map, since an action left out of it is
                // never enabled.
                foreach (var action in new[] { PrimaryFingerPosition, SecondaryFingerPosition, PrimaryTouchContact, SecondaryTouchContact })
                    if (on) action.Enable(); else action.Disable();
            }
        }

        public class MouseActions
        {
            public InputAction Rotate { get; } = new InputAction("Rotate", binding: "<Mouse>/delta");
            /// <summary>
            /// Zoom reads only the wheel's vertical axis, as one float.
            /// </summary>
            public InputAction Zoom { get; } = new InputAction("Zoom", binding: "<Mouse>/scroll/y");
            public InputAction MouseTouchContact { get; } = new InputAction("MouseTouchContact", InputActionType.Button, "<Mouse>/leftButton");
            public InputAction SecodaryMouseButton { get; } = new InputAction("SecodaryMouseButton", InputActionType.Button, "<Mouse>/rightButton");

            internal void SetEnabled(bool on)
            {
                // As with the touch map, an action added above must also be added here to switch
                // on and off.
                foreach (var action in new[] { Rotate, Zoom, MouseTouchContact, SecodaryMouseButton })
                    if (on) action.Enable(); else action.Disable();
            }
        }
    }
}
