using System;

namespace TorvoTor.PerfectIt.Styles.DataTypes
{
    /// <summary>
    /// The group a style choice is listed under in the style sheet editor.
    /// </summary>
    public sealed class StyleChoiceGroup : IEquatable<StyleChoiceGroup>
    {
        private StyleChoiceGroup(string value) => Value = value ?? string.Empty;

        /// <summary>The text.</summary>
        public string Value { get; }

        /// <summary>No text.</summary>
        public static StyleChoiceGroup Empty { get; } = new StyleChoiceGroup(string.Empty);

        public static StyleChoiceGroup New(string value) => new StyleChoiceGroup(value);

        public bool Equals(StyleChoiceGroup other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => Equals(obj as StyleChoiceGroup);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value;
    }
}
