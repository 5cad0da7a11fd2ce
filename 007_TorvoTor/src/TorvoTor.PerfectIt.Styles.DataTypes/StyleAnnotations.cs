using System;

namespace TorvoTor.PerfectIt.Styles.DataTypes
{
    /// <summary>
    /// Notes the style's author keeps on a setting or choice; they do not change what a check finds.
    /// </summary>
    public sealed class StyleAnnotations : IEquatable<StyleAnnotations>
    {
        private StyleAnnotations(string value) => Value = value ?? string.Empty;

        /// <summary>The text.</summary>
        public string Value { get; }

        /// <summary>No text.</summary>
        public static StyleAnnotations Empty { get; } = new StyleAnnotations(string.Empty);

        public static StyleAnnotations New(string value) => new StyleAnnotations(value);

        public bool Equals(StyleAnnotations other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => Equals(obj as StyleAnnotations);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value;
    }
}
