// Stand-in of Unity's UI Toolkit VisualElement, its queries and its scheduler (UnityEngine.UIElements), for running this project
// without Unity. Elements keep their tree, names, classes, inline style and transform; there is no layout or drawing, so their
// rectangles are empty.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.UIElements
{
    public enum PickingMode { Position, Ignore }

    public interface ITransform
    {
        Vector3 scale { get; set; }
    }

    public interface IVisualElementScheduledItem
    {
        /// <summary>Cancels the pending run and runs the action once, the given milliseconds from now.</summary>
        void ExecuteLater(long delayMs);
    }

    public interface IVisualElementScheduler
    {
        /// <summary>Runs the action once, at the panel's next update.</summary>
        IVisualElementScheduledItem Execute(Action timerUpdateEvent);
    }

    public class VisualElement : CallbackEventHandler
    {
        sealed class Placement : ITransform
        {
            public Vector3 scale { get; set; } = Vector3.one;
        }

        readonly List<VisualElement> kids = new List<VisualElement>();
        readonly List<string> classes = new List<string>();
        readonly InlineStyle inline = new InlineStyle();
        readonly Placement placement = new Placement();
        VisualElement up;
        /// <summary>Set on the root that a UIDocument shows.</summary>
        internal UIDocument document;

        public string name { get; set; } = "";
        public virtual VisualElement contentContainer => this;
        public IStyle style => inline;
        public ITransform transform => placement;
        public PickingMode pickingMode { get; set; } = PickingMode.Position;
        public IVisualElementScheduler schedule => new Scheduler.Of(this);
        public Rect contentRect => new Rect();
        public Rect localBound => new Rect();
        /// <summary>There is no layout: an element on a shown panel is taken to cover the screen, any other has no area.</summary>
        public Rect worldBound => InPanel ? new Rect(0f, 0f, Screen.width, Screen.height) : new Rect();

        public void MarkDirtyRepaint() { }
        public void AddToClassList(string className) { if (!string.IsNullOrEmpty(className) && !classes.Contains(className)) classes.Add(className); }

        /// <summary>Adds to the content container, taking the element from its old parent.</summary>
        public void Add(VisualElement child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            var host = contentContainer;
            if (host != this) { host.Add(child); return; }
            Adopt(child);
        }

        /// <summary>Removes a child of the content container; anything else is not its child.</summary>
        public void Remove(VisualElement element)
        {
            var host = contentContainer;
            if (host != this) { host.Remove(element); return; }
            if (element == null) throw new ArgumentNullException(nameof(element));
            if (element.up != this) throw new ArgumentException("This VisualElement is not my child");
            kids.Remove(element);
            element.up = null;
        }

        /// <summary>Removes every child of the content container.</summary>
        public void Clear()
        {
            var host = contentContainer;
            if (host != this) { host.Clear(); return; }
            foreach (var k in kids) k.up = null;
            kids.Clear();
        }

        /// <summary>The children of the content container.</summary>
        public IEnumerable<VisualElement> Children() => contentContainer.kids.ToList();

        // ---- stand-in plumbing ----

        internal VisualElement Parent => up;
        internal bool HasClass(string className) => classes.Contains(className);

        /// <summary>Adds to this element's own hierarchy, not to its content container.</summary>
        internal void Adopt(VisualElement child)
        {
            for (var a = this; a != null; a = a.up)
                if (a == child) throw new InvalidOperationException("Cannot add an element to its own descendant");
            child.up?.kids.Remove(child);
            child.up = this;
            kids.Add(child);
        }

        internal VisualElement Top
        {
            get { var t = this; while (t.up != null) t = t.up; return t; }
        }

        /// <summary>The document whose shown panel holds this element, or null.</summary>
        internal UIDocument Document
        {
            get { var d = Top.document; return d != null && d.Shows(Top) ? d : null; }
        }

        internal bool InPanel => Document != null;

        /// <summary>This element and its descendants, parents before children.</summary>
        internal IEnumerable<VisualElement> Tree()
        {
            yield return this;
            foreach (var k in kids.ToList())
                foreach (var e in k.Tree()) yield return e;
        }

        /// <summary>On a shown panel and drawn: no display None on the way up, and visibility (inherited) Visible.</summary>
        internal bool Shown
        {
            get
            {
                if (!InPanel) return false;
                bool? visible = null;
                for (var e = this; e != null; e = e.up)
                {
                    if (e.inline.display == DisplayStyle.None) return false;
                    var v = e.inline.visibility;
                    if (visible == null && v != StyleKeyword.Null && v != StyleKeyword.Initial) visible = v == Visibility.Visible;
                }
                return visible ?? true;
            }
        }
    }

    /// <summary>Runs scheduled actions on the player's frames, after the scripts' Update, for elements on a shown panel.</summary>
    internal static class Scheduler
    {
        sealed class Item : IVisualElementScheduledItem
        {
            public VisualElement owner;
            public Action action;
            public float dueMs;
            public void ExecuteLater(long delayMs)
            {
                dueMs = Now + delayMs;
                if (!items.Contains(this)) items.Add(this);
            }
        }

        internal sealed class Of : IVisualElementScheduler
        {
            readonly VisualElement owner;
            internal Of(VisualElement owner) { this.owner = owner; }
            public IVisualElementScheduledItem Execute(Action timerUpdateEvent)
            {
                var item = new Item { owner = owner, action = timerUpdateEvent, dueMs = Now };
                items.Add(item);
                return item;
            }
        }

        static readonly List<Item> items = new List<Item>();
        static float Now => Time.realtimeSinceStartup * 1000f;

        static Scheduler()
        {
            Player.Updating += Run;
            World.Resetting += items.Clear;
        }

        static void Run()
        {
            foreach (var item in items.ToList())
            {
                if (Now < item.dueMs || !item.owner.InPanel) continue;
                items.Remove(item);
                try { item.action?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    /// <summary>A query's result: the elements of a tree (the root included) of a type, a name and a class, parents first.</summary>
    public struct UQueryBuilder<T> where T : VisualElement
    {
        readonly VisualElement root;
        readonly string name, className;

        internal UQueryBuilder(VisualElement root, string name, string className)
        {
            this.root = root;
            this.name = name;
            this.className = className;
        }

        IEnumerable<T> Matches()
        {
            string n = name, c = className;
            return root == null ? Enumerable.Empty<T>() : root.Tree().OfType<T>().Where(e => (n == null || e.name == n) && (c == null || e.HasClass(c)));
        }

        public List<T> ToList() => Matches().ToList();
        internal T First() => Matches().FirstOrDefault();
        public static implicit operator T(UQueryBuilder<T> query) => query.First();
    }

    public static class UQueryExtensions
    {
        public static T Q<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement =>
            e.Query<T>(name, className).First();
        public static VisualElement Q(this VisualElement e, string name = null, string className = null) =>
            e.Query<VisualElement>(name, className).First();
        public static UQueryBuilder<T> Query<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement =>
            new UQueryBuilder<T>(e ?? throw new ArgumentNullException(nameof(e)), name, className);
    }
}
