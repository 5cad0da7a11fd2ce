using System;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor.DataTypes
{
    /// <summary>
    /// A style as a style list (combo box, ribbon dropdown) shows it; a disabled item is a style
    /// the licence does not unlock.
    /// </summary>
    public sealed class StyleListItem : IEquatable<StyleListItem>
    {
        private StyleListItem(StyleId styleId, bool disabled)
        {
            StyleId = styleId ?? StyleId.Empty;
            Disabled = disabled;
        }

        public StyleId StyleId { get; }

        public bool Disabled { get; }

        public static StyleListItem Empty { get; } = new StyleListItem(StyleId.Empty, false);

        public static StyleListItem New(StyleId styleId, bool disabled = false) => new StyleListItem(styleId, disabled);

        /// <summary>An available style's item, by the style's name.</summary>
        public static StyleListItem New(string styleName) => New(StyleId.New(styleName));

        public static explicit operator string(StyleListItem item) => item?.ToString();

        public bool Equals(StyleListItem other) => !(other is null) && StyleId == other.StyleId && Disabled == other.Disabled;

        public override bool Equals(object obj) => Equals(obj as StyleListItem);

        public override int GetHashCode() => StyleId.GetHashCode() ^ Disabled.GetHashCode();

        public static bool operator ==(StyleListItem a, StyleListItem b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(StyleListItem a, StyleListItem b) => !(a == b);

        /// <summary>The style's name, which the list shows.</summary>
        public override string ToString() => StyleId.Name;
    }
}
