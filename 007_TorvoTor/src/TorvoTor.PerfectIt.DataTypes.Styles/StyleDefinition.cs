using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>
    /// A house style: its id, the built-in style it was made from (for custom styles), the
    /// settings that hold for the whole document, and the rules for each check.
    /// </summary>
    public sealed class StyleDefinition
    {
        public StyleDefinition(StyleId id, Option<StyleId> parentId, bool isBuiltIn, bool isReadOnly, string legacyChecksum,
            StyleGlobalSettings globalSettings, StyleRuleSet rules)
        {
            Id = id ?? StyleId.Empty;
            ParentId = parentId;
            IsBuiltIn = isBuiltIn;
            IsReadOnly = isReadOnly;
            LegacyChecksum = legacyChecksum ?? string.Empty;
            GlobalSettings = globalSettings ?? StyleGlobalSettings.Empty;
            Rules = rules ?? StyleRuleSet.Empty;
        }

        public StyleId Id { get; }

        /// <summary>The style this one was copied from, if any.</summary>
        public Option<StyleId> ParentId { get; }

        /// <summary>True for the styles shipped with the program.</summary>
        public bool IsBuiltIn { get; }

        /// <summary>True when the user may not edit this style in place (edits make a custom copy).</summary>
        public bool IsReadOnly { get; }

        /// <summary>The checksum by which styles of earlier versions named the style they came from.</summary>
        public string LegacyChecksum { get; }

        public StyleGlobalSettings GlobalSettings { get; }

        public StyleRuleSet Rules { get; }

        /// <summary>The style with no id, settings or rules.</summary>
        public static StyleDefinition Empty { get; } =
            new StyleDefinition(StyleId.Empty, None, false, false, string.Empty, StyleGlobalSettings.Empty, StyleRuleSet.Empty);

        /// <summary>The style's rules for the check in the form the checks read them.</summary>
        public Option<StyleResults> GetStyleResultsForCheck(CheckType checkType) => this.ToStyleResults(checkType);

        public StyleDefinition With(StyleId Id = null, Option<StyleId>? ParentId = null, bool? IsBuiltIn = null, bool? IsReadOnly = null,
            string LegacyChecksum = null, StyleGlobalSettings GlobalSettings = null, StyleRuleSet Rules = null) =>
            new StyleDefinition(Id ?? this.Id, ParentId ?? this.ParentId, IsBuiltIn ?? this.IsBuiltIn, IsReadOnly ?? this.IsReadOnly,
                LegacyChecksum ?? this.LegacyChecksum, GlobalSettings ?? this.GlobalSettings, Rules ?? this.Rules);

        public override string ToString() => Id.ToString();
    }
}
