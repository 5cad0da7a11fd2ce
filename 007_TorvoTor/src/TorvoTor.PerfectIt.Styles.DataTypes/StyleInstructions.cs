using System;

namespace TorvoTor.PerfectIt.Styles.DataTypes
{
    /// <summary>
    /// The instructions a style gives the user for a setting or choice (shown with the issues it finds).
    /// </summary>
    public sealed class StyleInstructions : IEquatable<StyleInstructions>
    {
        private StyleInstructions(string value) => Value = value ?? string.Empty;

        /// <summary>The text.</summary>
        public string Value { get; }

        /// <summary>No text.</summary>
        public static StyleInstructions Empty { get; } = new StyleInstructions(string.Empty);

        public static StyleInstructions New(string value) => new StyleInstructions(value);

        public bool Equals(StyleInstructions other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => Equals(obj as StyleInstructions);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value;
    }
}
