using System;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// The text of a style choice that is put in place of what was found.
    /// </summary>
    public sealed class ReplaceTerm : IEquatable<ReplaceTerm>
    {
        private ReplaceTerm(string value) => Value = value ?? string.Empty;

        /// <summary>The text.</summary>
        public string Value { get; }

        /// <summary>No text.</summary>
        public static ReplaceTerm Empty { get; } = new ReplaceTerm(string.Empty);

        public static ReplaceTerm New(string value) => new ReplaceTerm(value);

        public bool Equals(ReplaceTerm other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => Equals(obj as ReplaceTerm);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value;
    }
}
