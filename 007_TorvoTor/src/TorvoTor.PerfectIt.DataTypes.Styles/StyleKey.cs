using System;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// The key of a setting in a style (an option, custom option or fine tuning of a check, or a
    /// global setting). Compares by its text, ignoring case, and converts to and from string.
    /// </summary>
    public sealed class StyleKey : IEquatable<StyleKey>
    {
        private StyleKey(string value) => Value = value ?? string.Empty;

        /// <summary>The key's text.</summary>
        public string Value { get; }

        public static StyleKey New(string value) => new StyleKey(value);

        public static implicit operator StyleKey(string value) => new StyleKey(value);

        public static implicit operator string(StyleKey key) => key?.Value;

        /// <summary>A check option's number as a key.</summary>
        public static implicit operator StyleKey(int value) => new StyleKey(value.ToString(System.Globalization.CultureInfo.InvariantCulture));

        public bool Equals(StyleKey other) => !(other is null) && string.Equals(Value, other.Value, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is string s ? Equals(New(s)) : Equals(obj as StyleKey);

        public override int GetHashCode() => Value.ToLowerInvariant().GetHashCode();

        public static bool operator ==(StyleKey a, StyleKey b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(StyleKey a, StyleKey b) => !(a == b);

        public override string ToString() => Value;
    }
}
