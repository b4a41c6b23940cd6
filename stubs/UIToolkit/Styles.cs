// Stand-in of Unity's UI Toolkit inline styles and style values (UnityEngine.UIElements), for running this project without Unity.
// A style value is a value or a keyword; two are equal only when both their keyword and their value agree, so an unset
// property (keyword Null) never equals a plain value.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public enum StyleKeyword { Undefined, Null, Auto, None, Initial }
    public enum DisplayStyle { Flex, None }
    public enum Visibility { Visible, Hidden }
    public enum LengthUnit { Pixel, Percent }

    /// <summary>A style value: Undefined means "the value is set", any other keyword stands instead of a value.</summary>
    internal interface IStyleSlot { StyleKeyword Keyword { get; } }

    public struct Length : IEquatable<Length>
    {
        readonly float amount;
        readonly LengthUnit kind;
        /// <summary>
        /// Unity's Length also has a constructor that takes only a value, in pixels; this stub
        /// needs the unit as well.
        /// </summary>
        public Length(float value, LengthUnit unit) { amount = value; kind = unit; }
        public bool Equals(Length other) => amount == other.amount && kind == other.kind;
        public override bool Equals(object obj) => obj is Length l && Equals(l);
        public override int GetHashCode() => HashCode.Combine(amount, kind);
        public static bool operator ==(Length a, Length b) => a.Equals(b);
        public static bool operator !=(Length a, Length b) => !a.Equals(b);
    }

    public struct StyleEnum<T> : IEquatable<StyleEnum<T>>, IStyleSlot where T : struct, IConvertible
    {
        readonly T item;
        readonly StyleKeyword word;
        /// <summary>
        /// These constructors are internal, as are those of StyleColor and StyleLength, whereas
        /// Unity's are public, so code outside this assembly can make these values only through the
        /// implicit conversions.
        /// </summary>
        internal StyleEnum(T v) { item = v; word = StyleKeyword.Undefined; }
        internal StyleEnum(StyleKeyword keyword) { item = default; word = keyword; }
        StyleKeyword IStyleSlot.Keyword => word;
        public static implicit operator StyleEnum<T>(T v) => new StyleEnum<T>(v);
        public static implicit operator StyleEnum<T>(StyleKeyword keyword) => new StyleEnum<T>(keyword);
        public bool Equals(StyleEnum<T> other) => word == other.word && EqualityComparer<T>.Default.Equals(item, other.item);
        public override bool Equals(object obj) => obj is StyleEnum<T> s && Equals(s);
        public override int GetHashCode() => HashCode.Combine(item, word);
        public static bool operator ==(StyleEnum<T> a, StyleEnum<T> b) => a.Equals(b);
        public static bool operator !=(StyleEnum<T> a, StyleEnum<T> b) => !a.Equals(b);
    }

    public struct StyleColor : IEquatable<StyleColor>, IStyleSlot
    {
        readonly Color item;
        readonly StyleKeyword word;
        internal StyleColor(Color v) { item = v; word = StyleKeyword.Undefined; }
        internal StyleColor(StyleKeyword keyword) { item = Color.clear; word = keyword; }
        StyleKeyword IStyleSlot.Keyword => word;
        public static implicit operator StyleColor(Color v) => new StyleColor(v);
        public static implicit operator StyleColor(StyleKeyword keyword) => new StyleColor(keyword);
        public bool Equals(StyleColor other) => word == other.word && item == other.item;
        public override bool Equals(object obj) => obj is StyleColor s && Equals(s);
        public override int GetHashCode() => HashCode.Combine(item, word);
        public static bool operator ==(StyleColor a, StyleColor b) => a.Equals(b);
        public static bool operator !=(StyleColor a, StyleColor b) => !a.Equals(b);
    }

    public struct StyleLength : IEquatable<StyleLength>, IStyleSlot
    {
        readonly Length item;
        readonly StyleKeyword word;
        internal StyleLength(Length v) { item = v; word = StyleKeyword.Undefined; }
        internal StyleLength(float v) : this(new Length(v, LengthUnit.Pixel)) { }
        internal StyleLength(StyleKeyword keyword) { item = default; word = keyword; }
        StyleKeyword IStyleSlot.Keyword => word;
        public static implicit operator StyleLength(float v) => new StyleLength(v);
        public static implicit operator StyleLength(Length v) => new StyleLength(v);
        public static implicit operator StyleLength(StyleKeyword keyword) => new StyleLength(keyword);
        public bool Equals(StyleLength other) => word == other.word && item == other.item;
        public override bool Equals(object obj) => obj is StyleLength s && Equals(s);
        public override int GetHashCode() => HashCode.Combine(item, word);
        public static bool operator ==(StyleLength a, StyleLength b) => a.Equals(b);
        public static bool operator !=(StyleLength a, StyleLength b) => !a.Equals(b);
    }

    /// <summary>A background image: the sprite it shows (art is a blank placeholder), or a keyword.</summary>
    public struct StyleBackground : IEquatable<StyleBackground>, IStyleSlot
    {
        readonly Sprite item;
        readonly StyleKeyword word;
        /// <summary>
        /// Only a Sprite can be given here, while Unity's StyleBackground also takes a Texture2D.
        /// </summary>
        public StyleBackground(Sprite v) { item = v; word = StyleKeyword.Undefined; }
        internal StyleBackground(StyleKeyword keyword) { item = null; word = keyword; }
        StyleKeyword IStyleSlot.Keyword => word;
        public bool Equals(StyleBackground other) => word == other.word && ReferenceEquals(item, other.item);
        public override bool Equals(object obj) => obj is StyleBackground s && Equals(s);
        public override int GetHashCode() => HashCode.Combine(item, word);
        public static bool operator ==(StyleBackground a, StyleBackground b) => a.Equals(b);
        public static bool operator !=(StyleBackground a, StyleBackground b) => !a.Equals(b);
    }

    /// <summary>An element's inline style: the properties the code sets; each reads StyleKeyword.Null until set.</summary>
    public interface IStyle
    {
        StyleColor backgroundColor { get; set; }
        StyleBackground backgroundImage { get; set; }
        StyleLength borderBottomLeftRadius { get; set; }
        StyleLength borderBottomRightRadius { get; set; }
        StyleLength borderTopLeftRadius { get; set; }
        StyleLength borderTopRightRadius { get; set; }
        StyleColor color { get; set; }
        StyleEnum<DisplayStyle> display { get; set; }
        StyleLength fontSize { get; set; }
        StyleLength left { get; set; }
        StyleLength right { get; set; }
        StyleColor unityBackgroundImageTintColor { get; set; }
        StyleEnum<Visibility> visibility { get; set; }
        StyleLength width { get; set; }
    }

    /// <summary>
    /// Setting a property here only stores its value, while Unity's inline style also marks the
    /// element for a new layout and repaint.
    /// </summary>
    internal sealed class InlineStyle : IStyle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        T Get<T>(string key, T unset) => values.TryGetValue(key, out var v) ? (T)v : unset;
        /// <summary>Setting StyleKeyword.Null removes the inline value, as Unity's inline style does.</summary>
        void Set<T>(string key, T value) where T : IStyleSlot
        {
            if (value.Keyword == StyleKeyword.Null) values.Remove(key); else values[key] = value;
        }

        public StyleColor backgroundColor { get => Get<StyleColor>(nameof(backgroundColor), StyleKeyword.Null); set => Set(nameof(backgroundColor), value); }
        public StyleBackground backgroundImage { get => Get(nameof(backgroundImage), new StyleBackground(StyleKeyword.Null)); set => Set(nameof(backgroundImage), value); }
        public StyleLength borderBottomLeftRadius { get => Get<StyleLength>(nameof(borderBottomLeftRadius), StyleKeyword.Null); set => Set(nameof(borderBottomLeftRadius), value); }
        public StyleLength borderBottomRightRadius { get => Get<StyleLength>(nameof(borderBottomRightRadius), StyleKeyword.Null); set => Set(nameof(borderBottomRightRadius), value); }
        public StyleLength borderTopLeftRadius { get => Get<StyleLength>(nameof(borderTopLeftRadius), StyleKeyword.Null); set => Set(nameof(borderTopLeftRadius), value); }
        public StyleLength borderTopRightRadius { get => Get<StyleLength>(nameof(borderTopRightRadius), StyleKeyword.Null); set => Set(nameof(borderTopRightRadius), value); }
        public StyleColor color { get => Get<StyleColor>(nameof(color), StyleKeyword.Null); set => Set(nameof(color), value); }
        public StyleEnum<DisplayStyle> display { get => Get<StyleEnum<DisplayStyle>>(nameof(display), StyleKeyword.Null); set => Set(nameof(display), value); }
        public StyleLength fontSize { get => Get<StyleLength>(nameof(fontSize), StyleKeyword.Null); set => Set(nameof(fontSize), value); }
        public StyleLength left { get => Get<StyleLength>(nameof(left), StyleKeyword.Null); set => Set(nameof(left), value); }
        public StyleLength right { get => Get<StyleLength>(nameof(right), StyleKeyword.Null); set => Set(nameof(right), value); }
        public StyleColor unityBackgroundImageTintColor { get => Get<StyleColor>(nameof(unityBackgroundImageTintColor), StyleKeyword.Null); set => Set(nameof(unityBackgroundImageTintColor), value); }
        public StyleEnum<Visibility> visibility { get => Get<StyleEnum<Visibility>>(nameof(visibility), StyleKeyword.Null); set => Set(nameof(visibility), value); }
        public StyleLength width { get => Get<StyleLength>(nameof(width), StyleKeyword.Null); set => Set(nameof(width), value); }
    }
}
