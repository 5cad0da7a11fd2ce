using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles.DataTypes
{
    /// <summary>
    /// A term the style teaches a check: "always prefer" (find <see cref="Find"/> and suggest
    /// <see cref="Replace"/>) or, when <see cref="NeverFind"/> is set, a term the check must never
    /// report.
    /// </summary>
    public sealed class StyleChoice
    {
        public StyleChoice(StyleChoiceGroup group, SearchTerm find, ReplaceTerm replace, StyleInstructions instructions,
            bool matchCase, bool matchWildcards, bool neverFind, StyleAnnotations annotations, int uniqueId = 0)
        {
            Group = group ?? StyleChoiceGroup.Empty;
            Find = find ?? SearchTerm.Empty;
            Replace = replace ?? ReplaceTerm.Empty;
            Instructions = instructions ?? StyleInstructions.Empty;
            MatchCase = matchCase;
            MatchWildcards = matchWildcards;
            NeverFind = neverFind;
            Annotations = annotations ?? StyleAnnotations.Empty;
            UniqueId = uniqueId;
        }

        public StyleChoiceGroup Group { get; }

        public SearchTerm Find { get; }

        public ReplaceTerm Replace { get; }

        public StyleInstructions Instructions { get; }

        public bool MatchCase { get; }

        public bool MatchWildcards { get; }

        public bool NeverFind { get; }

        public StyleAnnotations Annotations { get; }

        /// <summary>Identifies this entry within its style; 0 means not yet given one.</summary>
        public int UniqueId { get; }

        public StyleChoice With(int? UniqueId = null, StyleInstructions Instructions = null) =>
            new StyleChoice(Group, Find, Replace, Instructions ?? this.Instructions, MatchCase, MatchWildcards, NeverFind, Annotations, UniqueId ?? this.UniqueId);
    }
}
