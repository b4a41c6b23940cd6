// The user's hands on UI Toolkit panels, for the stand-in: when no GameObject has a name, the commands that take a control's
// name reach the elements of the shown UIDocuments. StandIn.Player and StandIn.User are the only stand-in API that Unity does
// not have.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace StandIn
{
    public static partial class User
    {
        const int MousePointer = 0;

        /// <summary>The pointer's hover state on the panels: the elements it is over.</summary>
        static class Hover
        {
            internal static readonly List<VisualElement> over = new List<VisualElement>();
            static Hover() => World.Resetting += over.Clear;
        }

        /// <summary>
        /// The first shown element named so (or whose named ancestors and document's GameObjects end in the path a/b/c) when no
        /// GameObject has the name; null when there is a GameObject or no such element. An element that exists only hidden, on a
        /// disabled document or under display None, gets nothing: that is an error, as clicking an inactive object is.
        /// When nothing has the name, an unnamed element that shows the text is found (as an unnamed uGUI control is, which
        /// comes first).
        /// </summary>
        static VisualElement Element(string path)
        {
            if (World.Named(path).Any()) return null;
            var parts = path.TrimStart('/').Split('/');
            var found = new List<VisualElement>();
            var roots = World.Find<UIDocument>(true).Select(doc => (doc, root: doc.isActiveAndEnabled ? doc.rootVisualElement : doc.BuiltRoot))
                .Where(d => d.root != null).ToList();
            foreach (var (doc, root) in roots)
                found.AddRange(root.Tree().Where(e => e.name == parts[parts.Length - 1] && Ends(e, doc, parts)));
            if (found.Count == 0 && Labelled(path) == null)
                foreach (var (_, root) in roots)
                    found.AddRange(root.Tree().OfType<TextElement>().Where(t => string.IsNullOrEmpty(t.name) && t.text == path));
            if (found.Count == 0) return null;
            return found.FirstOrDefault(e => e.Shown) ?? throw new InvalidOperationException(path + " is not shown");
        }

        static bool Ends(VisualElement e, UIDocument doc, string[] parts)
        {
            var names = new List<string>();
            for (var p = e.Parent; p != null; p = p.Parent) if (!string.IsNullOrEmpty(p.name)) names.Add(p.name);
            for (var t = doc.transform; t != null; t = t.parent) names.Add(t.gameObject.name);
            int i = parts.Length - 2;
            foreach (var n in names) if (i >= 0 && n == parts[i]) i--;
            return i < 0;
        }

        /// <summary>The element that a press on e reaches: e, or its nearest ancestor that takes the pointer.</summary>
        static VisualElement Picked(VisualElement e)
        {
            for (var p = e; p != null; p = p.Parent) if (p.pickingMode == PickingMode.Position) return p;
            return null;
        }

        static T Pointer<T>(int button) where T : PointerEventBase<T>, new() =>
            new T { at = Input.mousePosition, id = MousePointer, pressed = button };

        static void EnterOnly(VisualElement target)
        {
            var path = new List<VisualElement>();
            for (var p = target; p != null; p = p.Parent) path.Add(p);
            Hover.over.RemoveAll(e => !path.Contains(e));
            foreach (var e in path.AsEnumerable().Reverse())
                if (!Hover.over.Contains(e))
                {
                    Hover.over.Add(e);
                    Dispatch.Send(e, Pointer<PointerEnterEvent>(-1));
                }
        }

        static void PressElement(VisualElement target)
        {
            EnterOnly(target);
            Dispatch.Send(PointerCaptureHelper.Captor(MousePointer) ?? target, Pointer<PointerDownEvent>((int)MouseButton.LeftMouse));
        }

        /// <summary>Releases over the target; a release that no other element has captured clicks it.</summary>
        static void ReleaseElement(VisualElement target, bool click)
        {
            var captor = PointerCaptureHelper.Captor(MousePointer);
            Dispatch.Send(captor ?? target, Pointer<PointerUpEvent>((int)MouseButton.LeftMouse));
            if (!click || (captor != null && captor != target) || !target.Shown) return;
            for (var p = target; p != null; p = p.Parent)
            {
                if (p is Button b) { b.Activate(); break; }
                if (p is UnityEngine.UIElements.Toggle t) { AsHandler(t.Flip); break; }
            }
            Dispatch.Send(target, Pointer<ClickEvent>((int)MouseButton.LeftMouse));
        }

        /// <summary>Clicks the element: pointer down, a frame, pointer up, then the button's clicked and a ClickEvent.</summary>
        static bool ClickElement(string name)
        {
            var e = Element(name);
            if (e == null) return false;
            var target = Picked(e);
            if (target == null) return true;
            PressElement(target);
            Player.Step();
            ReleaseElement(target, click: true);
            return true;
        }

        static bool SlideElement(string name, float value)
        {
            var e = Element(name);
            if (e == null) return false;
            var slider = e as UnityEngine.UIElements.Slider ?? throw new InvalidOperationException(name + " is no slider");
            var target = Picked(slider) ?? slider;
            PressElement(target);
            AsHandler(() => slider.value = value);
            Player.Step();
            ReleaseElement(target, click: false);
            return true;
        }

        /// <summary>Presses the element at its centre, moves the pointer by (dx, dy) in even steps over the following frames and
        /// releases it in the next; the pointer's captor, if any, gets the moves and the release. A drag clicks nothing.</summary>
        static bool DragElement(string name, float dx, float dy, int button)
        {
            var e = Element(name);
            if (e == null) return false;
            var target = Picked(e) ?? e;
            var from = target.worldBound.center;
            Input.WarpTo(from);
            EnterOnly(target);
            Dispatch.Send(PointerCaptureHelper.Captor(MousePointer) ?? target, Pointer<PointerDownEvent>(button));
            for (int i = 1; i <= DragSteps; i++)
            {
                Player.Step();
                Input.MoveTo(from + new Vector2(dx, dy) * i / DragSteps);
                Dispatch.Send(PointerCaptureHelper.Captor(MousePointer) ?? target, Pointer<PointerMoveEvent>(-1));
            }
            Player.Step();
            Dispatch.Send(PointerCaptureHelper.Captor(MousePointer) ?? target, Pointer<PointerUpEvent>(button));
            return true;
        }

        static bool ToggleElement(string name)
        {
            var e = Element(name);
            if (e == null) return false;
            if (!(e is UnityEngine.UIElements.Toggle)) throw new InvalidOperationException(name + " is no toggle");
            return ClickElement(name);
        }

        /// <summary>Clicks a number field (which selects its text) and types the text over it, character by character.</summary>
        static bool TypeElement(string name, string text)
        {
            var e = Element(name);
            if (e == null) return false;
            var field = e as FloatField ?? throw new InvalidOperationException(name + " takes no typing");
            ClickElement(name);
            if (!field.Shown) return true;
            field.Focus();
            foreach (var c in text) AsHandler(() => field.TypeCharacter(c));
            return true;
        }

        /// <summary>The texts of the shown labels and buttons of the shown documents, with the document's GameObject.</summary>
        static IEnumerable<(GameObject go, string text)> ElementTexts() =>
            World.Find<UIDocument>(false).Where(d => d.isActiveAndEnabled)
                .SelectMany(d => d.rootVisualElement.Tree().OfType<TextElement>().Where(t => t.text.Length > 0 && t.Shown)
                    .Select(t => (d.gameObject, t.text)));
    }
}
