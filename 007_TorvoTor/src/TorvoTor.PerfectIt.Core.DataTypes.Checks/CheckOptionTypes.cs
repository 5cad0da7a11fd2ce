using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.DataTypes.Checks;

/// <summary>
/// The options of the Cleanup job, each numbered by its place.
/// </summary>
public static class CheckOptionTypes
{
    private static readonly string[] CleanupNames =
    {
        "RemoveEmptyParagraphs", "RemoveMultipleBlankLines", "RemoveDoubleSpace", "RemoveHiddenText", "RemoveHiddenCharacters",
        "RemoveSpacesInNumbers", "RemoveStrayColons", "RemoveBorders", "RemovePersonalInformation", "UpdateFields", "UpdateTOC",
        "RefreshNumbering", "AutoCaptionFormatting", "AutoNumberIndentStyle", "NumberedListSpacing", "BlankLineBeforeBullet",
        "BlankLineBeforeFigure", "BlankLineBeforeParagraph", "BlankLineBeforeSection", "BlankLineBeforeTable", "NoBlankLineBeforeHyperlink",
        "OverlappingHyperlinks", "EnsureCellSpaceSpace", "MergeDuplicateCellsInTable", "PictureLayoutInTables", "TableCellMargins",
        "TableOptions", "Textbox", "TagRemoveBackgroundColour", "TagRemoveOddHighlighting", "HighlightRandom",
    };

    /// <summary>The Cleanup options; each is on or off except HighlightRandom, which takes a highlight preference.</summary>
    public static Lst<CheckOptionType> CleanupStyleOptions { get; } =
        CleanupNames.Select((name, i) => new CheckOptionType(i, name,
            name == "HighlightRandom" ? CheckPreferenceTypes.HighlightStylePreferences : CheckPreferenceTypes.OnOffStylePreferences)).Freeze();
}
