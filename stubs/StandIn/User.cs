// The user's hands for the stand-in: what a person does to the app, through the app's own controls, the
// EventSystem's handlers and UnityEngine.Input (mouse, wheel, keys, touch screen).
// StandIn.Player and StandIn.User are the only stand-in API that Unity does not have.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static partial class User
    {
        /// <summary>A text component that the host's `show` lists while it is visible.</summary>
        internal interface IVisibleText { bool Visible { get; } string Shown { get; } }
        /// <summary>A control that takes typed characters once it has the focus.</summary>
        internal interface ITypable { void TypeCharacter(char c); }
        /// <summary>A control whose entries are picked by index.</summary>
        internal interface IPickable { int Count { get; } void Pick(int index); }

        const int DragSteps = 10;
        static readonly List<GameObject> entered = new List<GameObject>();

        static User() => World.Resetting += entered.Clear;

        /// <summary>The texts now visible: active text components with their GameObject.</summary>
        public static IEnumerable<(GameObject go, string text)> VisibleTexts() =>
            World.Find<Component>(false).OfType<IVisibleText>().Where(t => t.Visible)
                .Select(t => (((Component)t).gameObject, t.Shown)).Concat(ElementTexts()).ToList();

        /// <summary>The object named so, or ending in that path (a/b/c); an active one before an inactive one. A control that
        /// has no name of its own (one of several made from a prefab) is found by the text it shows.</summary>
        public static GameObject Find(string name)
        {
            var all = World.Named(name).ToList();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault() ?? Labelled(name)
                ?? throw new ArgumentException("no object named " + name);
        }

        static GameObject Labelled(string text) =>
            World.Find<Component>(false).OfType<IVisibleText>().Where(t => t.Visible && t.Shown == text)
                .Select(t => ((Component)t).GetComponentInParent<Selectable>()).FirstOrDefault(s => s != null)?.gameObject;

        static GameObject Active(string name)
        {
            var go = Find(name);
            if (!go.activeInHierarchy) throw new InvalidOperationException(name + " is not active");
            return go;
        }

        static bool IsUi(GameObject go) => go.transform is RectTransform;

        /// <summary>Where the object shows on the screen: a UI element's centre, else (through Camera.main) the centre of
        /// its collider or its position; the screen's origin when there is no camera.</summary>
        static Vector2 ScreenPoint(GameObject go)
        {
            if (go.transform is RectTransform rt) return rt.ScreenCenter();
            var cam = Camera.main;
            if (cam == null) return Vector2.zero;
            var collider = go.GetComponentInChildren<Collider>();
            return cam.WorldToScreenPoint(collider != null ? collider.WorldBounds().center : go.transform.position);
        }

        static PointerEventData Point(GameObject go, Vector2 at, int button = 0)
        {
            var es = EventSystem.current;
            var data = new PointerEventData(es) { position = at, pressPosition = at, button = (PointerEventData.InputButton)button };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = IsUi(go) ? go : null, screenPosition = at };
            Input.WarpTo(at);
            if (es != null) es.pointerOver = IsUi(go) ? go : null;
            foreach (var old in entered.Where(o => o != null && (!IsUi(go) || !go.transform.IsChildOf(o.transform))).ToList())
            {
                ExecuteEvents.Execute(old, data, ExecuteEvents.pointerExitHandler);
                entered.Remove(old);
            }
            if (IsUi(go))
                for (var t = go.transform; t != null; t = t.parent)
                    if (!entered.Contains(t.gameObject) && ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler))
                        entered.Add(t.gameObject);
            return data;
        }

        /// <summary>Puts the pointer over the object and presses the button; the next frame sees the press, and a collider
        /// under the pointer gets OnMouseDown then (left button).</summary>
        static PointerEventData Press(GameObject go, int button = 0)
        {
            var data = Point(go, ScreenPoint(go), button);
            var es = EventSystem.current;
            if (IsUi(go))
            {
                if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
                data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
                data.rawPointerPress = go;
                data.eligibleForClick = true;
                data.pointerPressRaycast = data.pointerCurrentRaycast;
                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            }
            else if (es != null) es.SetSelectedGameObject(null, data);
            Input.Queue(KeyCode.Mouse0 + button, true);
            return data;
        }

        static void Release(GameObject go, PointerEventData data)
        {
            if (IsUi(go))
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                    ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
                if (data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                data.pointerPress = null;
                data.dragging = false;
            }
            Input.Queue(KeyCode.Mouse0 + (int)data.button, false);
        }

        /// <summary>Presses and releases the left button over the object, a frame apart (the release shows in the next frame).</summary>
        public static void Click(string name)
        {
            if (ClickElement(name)) return;
            var go = Active(name);
            var data = Press(go);
            Player.Step();
            Release(go, data);
        }

        /// <summary>Presses a mouse button (0 left, 1 right, 2 middle) on the object, moves the pointer by (dx, dy) screen
        /// pixels in even steps over the following frames, and releases it (the release shows in the next frame). Each
        /// frame's movement shows on the "Mouse X"/"Mouse Y" axes; a UI object gets the drag handlers, a collider under
        /// the pointer OnMouseDown, OnMouseDrag and OnMouseUp (left button), a UI Toolkit element its pointer events.</summary>
        public static void Drag(string name, float dx, float dy, int button = 0)
        {
            if (button < 0 || button > 2) throw new ArgumentOutOfRangeException(nameof(button), "0 left, 1 right, 2 middle");
            if (DragElement(name, dx, dy, button)) return;
            var go = Active(name);
            var data = Press(go, button);
            var step = new Vector2(dx, dy) / DragSteps;
            for (int i = 0; i < DragSteps; i++)
            {
                Player.Step();
                data.delta = step;
                data.position += step;
                Input.MoveTo(data.position);
                if (!IsUi(go) || data.pointerDrag == null) continue;
                if (!data.dragging && (data.position - data.pressPosition).magnitude >= (EventSystem.current?.pixelDragThreshold ?? 10))
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                    data.dragging = true;
                    data.eligibleForClick = false;
                }
                if (data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
            Player.Step();
            data.delta = Vector2.zero;
            Release(go, data);
        }

        /// <summary>Turns the mouse wheel by (dx, dy) notches over the object (positive y away from the user) and runs a
        /// frame: a UI object gets the scroll handler at once, and the frame's "Mouse ScrollWheel" axis is dy x 0.1.</summary>
        public static void Scroll(string name, float dx, float dy)
        {
            var go = Active(name);
            var data = Point(go, ScreenPoint(go));
            data.scrollDelta = new Vector2(dx, dy);
            if (IsUi(go)) ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.scrollHandler);
            Input.QueueWheel(new Vector2(dx, dy));
            Player.Step();
        }

        /// <summary>Touches the object with one finger, or two side by side (100 px apart), moves them together by (dx, dy)
        /// pixels in even steps over the following frames, and lifts them (Ended shows in the next frame). Touches are
        /// read through Input.touches only: they press no mouse button and run no UI handler.</summary>
        public static void Swipe(string name, float dx, float dy, int fingers = 1)
        {
            if (fingers < 1 || fingers > 2) throw new ArgumentOutOfRangeException(nameof(fingers), "one or two fingers");
            var at = TouchPoint(Active(name));
            var start = fingers == 1 ? new[] { at } : new[] { at, at + new Vector2(100f, 0f) };
            var step = new Vector2(dx, dy) / DragSteps;
            Gesture(start, Enumerable.Repeat(step, start.Length).ToArray());
        }

        /// <summary>Puts two fingers on the screen either side of the object, 200 px apart, and spreads them by pixels
        /// (closes them if negative) in even steps over the following frames, then lifts them.</summary>
        public static void Pinch(string name, float pixels)
        {
            var at = TouchPoint(Active(name));
            var half = new Vector2(pixels / 2f / DragSteps, 0f);
            Gesture(new[] { at - new Vector2(100f, 0f), at + new Vector2(100f, 0f) }, new[] { Vector2.zero - half, half });
        }

        static Vector2 TouchPoint(GameObject go)
        {
            var es = EventSystem.current;
            if (es != null) es.pointerOver = IsUi(go) ? go : null;
            return ScreenPoint(go);
        }

        /// <summary>Fingers down at start (Began), then DragSteps frames moving each by its step (Moved), then lifted.</summary>
        static void Gesture(Vector2[] start, Vector2[] step)
        {
            var at = (Vector2[])start.Clone();
            Touch[] Frame(TouchPhase phase, bool moving) => at.Select((p, i) => new Touch
                { fingerId = i, position = p, deltaPosition = moving ? step[i] : Vector2.zero, phase = phase }).ToArray();
            Input.QueueTouches(Frame(TouchPhase.Began, false));
            for (int n = 0; n < DragSteps; n++)
            {
                Player.Step();
                for (int i = 0; i < at.Length; i++) at[i] += step[i];
                Input.QueueTouches(Frame(TouchPhase.Moved, true));
            }
            Player.Step();
            Input.QueueTouches(Frame(TouchPhase.Ended, false));
        }

        /// <summary>Clicks an input field and types the text into it, character by character.</summary>
        public static void Type(string name, string text)
        {
            if (TypeElement(name, text)) return;
            Click(name);
            var field = Find(name).GetComponents<Component>().OfType<ITypable>().FirstOrDefault()
                ?? throw new InvalidOperationException(name + " takes no typing");
            if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject != Find(name)) return;
            foreach (var c in text) AsHandler(() => field.TypeCharacter(c));
        }

        /// <summary>Moves a slider's handle to the value.</summary>
        public static void Slide(string name, float value)
        {
            if (SlideElement(name, value)) return;
            var slider = Active(name).GetComponent<Slider>() ?? throw new InvalidOperationException(name + " is no slider");
            var data = Press(slider.gameObject);
            if (slider.IsActive() && slider.IsInteractable()) AsHandler(() => slider.value = value);
            Player.Step();
            Release(slider.gameObject, data);
        }

        /// <summary>Flips a toggle by clicking it.</summary>
        public static void Toggle(string name)
        {
            if (ToggleElement(name)) return;
            if (Active(name).GetComponent<Toggle>() == null) throw new InvalidOperationException(name + " is no toggle");
            Click(name);
        }

        /// <summary>Opens a dropdown and picks the entry at the index.</summary>
        public static void Pick(string name, int index)
        {
            var go = Active(name);
            var list = go.GetComponents<Component>().OfType<IPickable>().FirstOrDefault() ?? throw new InvalidOperationException(name + " is no dropdown");
            if (index < 0 || index >= list.Count) throw new ArgumentOutOfRangeException(nameof(index), name + " has " + list.Count + " entries");
            Click(name);
            var s = go.GetComponent<Selectable>();
            if (s == null || (s.IsActive() && s.IsInteractable())) AsHandler(() => list.Pick(index));
        }

        /// <summary>Runs what a control does for the user as the event system runs a handler: what the scripts throw is logged.</summary>
        static void AsHandler(Action act)
        {
            try { act(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Presses and releases a key, a frame apart.</summary>
        public static void Key(KeyCode key)
        {
            Input.Queue(key, true);
            Player.Step();
            Input.Queue(key, false);
        }
    }
}
