// The user's hands for the stand-in: what a person does to the app, through the app's own controls and the
// EventSystem's handlers. StandIn.Player and StandIn.User are the only stand-in API that Unity does not have.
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

        /// <summary>The object named so, or ending in that path (a/b/c); an active one before an inactive one.</summary>
        public static GameObject Find(string name)
        {
            var all = World.Named(name).ToList();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault()
                ?? throw new ArgumentException("no object named " + name);
        }

        static GameObject Active(string name)
        {
            var go = Find(name);
            if (!go.activeInHierarchy) throw new InvalidOperationException(name + " is not active");
            return go;
        }

        static bool IsUi(GameObject go) => go.transform is RectTransform;

        static Vector2 ScreenPoint(GameObject go) => go.transform is RectTransform rt ? rt.ScreenCenter() : ProjectToScreen(go);
        static Func<GameObject, Vector2> projector = go => Vector2.zero;
        /// <summary>Where a 3D object shows on the screen; the camera stand-in sets how.</summary>
        internal static Func<GameObject, Vector2> ProjectToScreen { get => projector; set => projector = value; }
        /// <summary>What a press over a 3D object does beyond the pointer (mouse messages); the physics stand-in sets it.</summary>
        internal static Action<GameObject, string> PointerMessage = (go, message) => { };

        static PointerEventData Point(GameObject go, Vector2 at)
        {
            var es = EventSystem.current;
            var data = new PointerEventData(es) { position = at, pressPosition = at, button = PointerEventData.InputButton.Left };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = IsUi(go) ? go : null, screenPosition = at };
            Input.MoveTo(at);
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

        static PointerEventData Press(GameObject go)
        {
            var data = Point(go, ScreenPoint(go));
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
            else
            {
                if (es != null) es.SetSelectedGameObject(null, data);
                PointerMessage(go, "OnMouseDown");
            }
            Input.Queue(KeyCode.Mouse0, true);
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
            else PointerMessage(go, "OnMouseUp");
            Input.Queue(KeyCode.Mouse0, false);
        }

        /// <summary>Presses and releases the pointer over the object, a frame apart.</summary>
        public static void Click(string name)
        {
            if (ClickElement(name)) return;
            var go = Active(name);
            var data = Press(go);
            Player.Step();
            Release(go, data);
        }

        /// <summary>Presses on the object, moves the pointer by (dx, dy) screen pixels over some frames, and releases.</summary>
        public static void Drag(string name, float dx, float dy)
        {
            var go = Active(name);
            var data = Press(go);
            var step = new Vector2(dx, dy) / DragSteps;
            for (int i = 0; i < DragSteps; i++)
            {
                Player.Step();
                data.delta = step;
                data.position += step;
                Input.MoveTo(data.position);
                if (!IsUi(go)) { PointerMessage(go, "OnMouseDrag"); continue; }
                if (data.pointerDrag == null) continue;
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

        /// <summary>Turns the mouse wheel over the object.</summary>
        public static void Scroll(string name, float dx, float dy)
        {
            var go = Active(name);
            var data = Point(go, ScreenPoint(go));
            data.scrollDelta = new Vector2(dx, dy);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.scrollHandler);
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
