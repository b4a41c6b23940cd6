// Stand-in of Unity's UI Toolkit events (UnityEngine.UIElements): callbacks, dispatch and pointer capture, for running this project
// without Unity. An event goes down from the panel's root to its target (TrickleDown callbacks), is handled at the target, and
// bubbles back up (NoTrickleDown callbacks), a press no further than a button; a callback that throws is logged and the others
// still run.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.UIElements
{
    public delegate void EventCallback<in TEventType>(TEventType evt);
    public enum TrickleDown { NoTrickleDown = 0, TrickleDown = 1 }
    public enum MouseButton { LeftMouse = 0, RightMouse = 1, MiddleMouse = 2 }

    public interface IEventHandler { }

    public abstract class EventBase
    {
        internal virtual bool Propagates => true;
        /// <summary>Whether the element handles the event so that it bubbles no further up.</summary>
        internal virtual bool StopsAt(VisualElement element) => false;
    }

    public abstract class EventBase<T> : EventBase where T : EventBase<T>, new() { }

    /// <summary>Sent by a field when its value really changes, while the field is on a shown panel.</summary>
    public class ChangeEvent<T> : EventBase<ChangeEvent<T>>
    {
        internal T next;
        public T newValue => next;
    }

    /// <summary>Where and with which button: the stand-in has no layout, so positions are the pointer's screen position.</summary>
    public abstract class PointerEventBase<T> : EventBase<T> where T : PointerEventBase<T>, new()
    {
        internal Vector3 at;
        internal int id;
        internal int pressed = -1;
        public Vector3 position => at;
        public int pointerId => id;
        public int button => pressed;
    }

    /// <summary>A button takes the press for its click: the press bubbles no further up than the button.</summary>
    public sealed class PointerDownEvent : PointerEventBase<PointerDownEvent>
    {
        internal override bool StopsAt(VisualElement element) => element is Button;
    }
    public sealed class PointerUpEvent : PointerEventBase<PointerUpEvent> { }
    public sealed class PointerMoveEvent : PointerEventBase<PointerMoveEvent> { }
    public sealed class ClickEvent : PointerEventBase<ClickEvent> { }
    /// <summary>Sent to each element the pointer enters; it neither trickles down nor bubbles up.</summary>
    public sealed class PointerEnterEvent : PointerEventBase<PointerEnterEvent>
    {
        internal override bool Propagates => false;
    }

    public abstract class CallbackEventHandler : IEventHandler
    {
        sealed class Entry
        {
            public Type type;
            public Delegate callback;
            public TrickleDown phase;
            public Action<EventBase> run;
        }

        readonly List<Entry> callbacks = new List<Entry>();

        /// <summary>Adds the callback once: the same callback for the same event and phase is not added twice.</summary>
        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase<TEventType>, new()
        {
            if (callback == null) throw new ArgumentException("callback parameter is null");
            if (callbacks.Any(e => e.type == typeof(TEventType) && e.phase == useTrickleDown && Equals(e.callback, callback))) return;
            callbacks.Add(new Entry { type = typeof(TEventType), callback = callback, phase = useTrickleDown, run = evt => callback((TEventType)evt) });
        }

        public void UnregisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase<TEventType>, new() =>
            callbacks.RemoveAll(e => e.type == typeof(TEventType) && e.phase == useTrickleDown && Equals(e.callback, callback));

        internal void Invoke(EventBase evt, TrickleDown phase)
        {
            foreach (var e in callbacks.Where(e => e.type == evt.GetType() && e.phase == phase).ToList())
            {
                try { e.run(evt); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }
    }

    /// <summary>Pointer capture: while an element holds a pointer, that pointer's events go to it.</summary>
    public static class PointerCaptureHelper
    {
        static readonly Dictionary<int, IEventHandler> captors = new Dictionary<int, IEventHandler>();

        static PointerCaptureHelper() => World.Resetting += captors.Clear;

        public static void CapturePointer(this IEventHandler handler, int pointerId)
        {
            if (handler != null) captors[pointerId] = handler;
        }

        public static void ReleasePointer(this IEventHandler handler, int pointerId)
        {
            if (captors.TryGetValue(pointerId, out var held) && held == handler) captors.Remove(pointerId);
        }

        internal static VisualElement Captor(int pointerId) => captors.TryGetValue(pointerId, out var held) ? held as VisualElement : null;
    }

    internal static class Dispatch
    {
        /// <summary>Sends the event through the panel that holds the target; an element on no shown panel gets no events.</summary>
        internal static void Send(VisualElement target, EventBase evt)
        {
            if (target == null || !target.InPanel) return;
            var path = new List<VisualElement>();
            for (var p = target.Parent; p != null; p = p.Parent) path.Add(p);
            if (evt.Propagates)
                for (int i = path.Count - 1; i >= 0; i--) path[i].Invoke(evt, TrickleDown.TrickleDown);
            target.Invoke(evt, TrickleDown.TrickleDown);
            target.Invoke(evt, TrickleDown.NoTrickleDown);
            if (!evt.Propagates || evt.StopsAt(target)) return;
            foreach (var p in path)
            {
                p.Invoke(evt, TrickleDown.NoTrickleDown);
                if (evt.StopsAt(p)) return;
            }
        }
    }
}
