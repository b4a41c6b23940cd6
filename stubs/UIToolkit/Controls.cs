// Stand-in of Unity's UI Toolkit controls (UnityEngine.UIElements: Label, Button, Slider, Toggle, FloatField, ScrollView,
// TemplateContainer), for running this project without Unity. Controls keep their values and rules; they draw nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using StandIn;

namespace UnityEngine.UIElements
{
    public class TextElement : VisualElement
    {
        string shown = "";

        /// <summary>The text; a change on a shown document is reported as a text change of the document's GameObject.</summary>
        public virtual string text
        {
            get => shown;
            set
            {
                value ??= "";
                if (shown == value) return;
                shown = value;
                var doc = Document;
                if (doc != null) Player.Text(doc, value);
            }
        }
    }

    public class Label : TextElement { }

    public class Button : TextElement
    {
        /// <summary>Raised when the user clicks the button (a press and release over it).</summary>
        public event Action clicked;

        internal void Activate()
        {
            try { clicked?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>A field with a value: a real change sends a ChangeEvent while the field is on a shown panel.</summary>
    public abstract class BaseField<TValueType> : VisualElement
    {
        TValueType current;

        public virtual TValueType value
        {
            get => current;
            set
            {
                var next = Coerce(value);
                if (EqualityComparer<TValueType>.Default.Equals(current, next)) return;
                current = next;
                Dispatch.Send(this, new ChangeEvent<TValueType> { next = next });
            }
        }

        internal virtual TValueType Coerce(TValueType v) => v;
        internal void SetQuietly(TValueType v) => current = Coerce(v);
    }

    /// <summary>A horizontal slider; its value stays inside lowValue..highValue (0..10 unless the view sets them).</summary>
    public class Slider : BaseField<float>
    {
        float low, high = 10f;
        public float pageSize { get; set; }

        internal float lowValue { get => low; set { low = value; SetQuietly(this.value); } }
        internal float highValue { get => high; set { high = value; SetQuietly(this.value); } }
        internal override float Coerce(float v) => Mathf.Clamp(v, Math.Min(low, high), Math.Max(low, high));
    }

    /// <summary>A check box: a click flips its value.</summary>
    public class Toggle : BaseField<bool>
    {
        internal void Flip() => value = !value;
    }

    /// <summary>A number field: typed text sets the value as soon as it reads as a number.</summary>
    public class FloatField : BaseField<float>
    {
        string typed = "";

        internal void Focus() => typed = "";

        /// <summary>Digits, a sign, a decimal point and an exponent are taken; other characters are refused.</summary>
        internal void TypeCharacter(char c)
        {
            if ("0123456789+-.eE".IndexOf(c) < 0) return;
            typed += c;
            if (float.TryParse(typed, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) value = v;
        }
    }

    /// <summary>A scrolling view: its children live in its content container; the offset never goes below zero (there is no
    /// layout to bound it above).</summary>
    public class ScrollView : VisualElement
    {
        readonly VisualElement content = new VisualElement { name = "unity-content-container" };
        Vector2 offset;

        public ScrollView()
        {
            var viewport = new VisualElement { name = "unity-content-viewport" };
            Adopt(viewport);
            viewport.Adopt(content);
        }

        public override VisualElement contentContainer => content;
        public Vector2 scrollOffset
        {
            get => offset;
            set => offset = new Vector2(Math.Max(0f, value.x), Math.Max(0f, value.y));
        }
    }

    /// <summary>The root of a cloned view.</summary>
    public class TemplateContainer : VisualElement { }
}
