/*
 * Wraps the text that a style choice searches for, so terms compare by ordinal text. A null value
 * becomes the empty string, and equal text gives equal terms and equal hash codes.
 */
using System;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// The text of a style choice that is searched for in the document.
    /// </summary>
    public sealed class SearchTerm : IEquatable<SearchTerm>
    {
        private SearchTerm(string value) => Value = value ?? string.Empty;

        /// <summary>The text.</summary>
        public string Value { get; }

        /// <summary>No text.</summary>
        public static SearchTerm Empty { get; } = new SearchTerm(string.Empty);

        public static SearchTerm New(string value) => new SearchTerm(value);

        public bool Equals(SearchTerm other) => !(other is null) && Value == other.Value;

        public override bool Equals(object obj) => Equals(obj as SearchTerm);

        public override int GetHashCode() => Value.GetHashCode();

        /// <summary>
        /// Makes == compare by text instead of by reference. Two null terms are equal; a null term
        /// and a non-null term are not.
        /// </summary>
        public static bool operator ==(SearchTerm a, SearchTerm b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(SearchTerm a, SearchTerm b) => !(a == b);

        public override string ToString() => Value;
    }
}
