using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.DataTypes.Checks;

/// <summary>
/// The lists of preferences check options share.
/// </summary>
public static class CheckPreferenceTypes
{
    /// <summary>Off or on.</summary>
    public static Lst<CheckPreferenceType> OnOffStylePreferences { get; } =
        Prelude.List(new CheckPreferenceType(0, "Off"), new CheckPreferenceType(1, "On"));

    /// <summary>Which highlighting to remove: none, all, or all but the usual review colours.</summary>
    public static Lst<CheckPreferenceType> HighlightStylePreferences { get; } =
        Prelude.List(new CheckPreferenceType(0, "Off"), new CheckPreferenceType(1, "All"), new CheckPreferenceType(2, "All except yellow"),
            new CheckPreferenceType(3, "All except yellow and green"));

    /// <summary>Whether a check is run with the style; the include preference bears the add-in's own name for it.</summary>
    public static Lst<CheckPreferenceType> IncludeCheckPreferences =>
        Prelude.List(new CheckPreferenceType(0, "Exclude"), new CheckPreferenceType(1, StringResources.GetString(564429642)));
}
