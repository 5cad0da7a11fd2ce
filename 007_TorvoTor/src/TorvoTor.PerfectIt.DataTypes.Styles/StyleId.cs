using System;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// Identifies a style in the library by its name and edition. Two ids are equal when their
    /// names match and so do their editions; an id without an edition (0: the preferences keep a
    /// style by its name) equals every edition of its name.
    /// </summary>
    public sealed class StyleId : IEquatable<StyleId>, IComparable<StyleId>
    {
        private StyleId(string name, int edition)
        {
            Name = name ?? string.Empty;
            Edition = edition;
        }

        /// <summary>The style's name as the user sees it.</summary>
        public string Name { get; }

        /// <summary>The edition of the style; a newer release of a style has a higher edition.</summary>
        public int Edition { get; }

        /// <summary>The id that names no style.</summary>
        public static StyleId Empty { get; } = new StyleId(string.Empty, 0);

        /// <summary>Creates an id for the given name and edition.</summary>
        public static StyleId New(string name, int edition = 0) => new StyleId(name, edition);

        public bool Equals(StyleId other) =>
            !(other is null) && string.Equals(Name, other.Name, StringComparison.Ordinal)
            && (Edition == other.Edition || Edition == 0 || other.Edition == 0);

        public override bool Equals(object obj) => Equals(obj as StyleId);

        public override int GetHashCode() => Name.GetHashCode();

        public int CompareTo(StyleId other)
        {
            if (other is null) return 1;
            var c = string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
            return c != 0 ? c : Edition.CompareTo(other.Edition);
        }

        public static bool operator ==(StyleId a, StyleId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(StyleId a, StyleId b) => !(a == b);

        /// <summary>The name, which is what lists and messages show.</summary>
        public override string ToString() => Name;
    }
}
