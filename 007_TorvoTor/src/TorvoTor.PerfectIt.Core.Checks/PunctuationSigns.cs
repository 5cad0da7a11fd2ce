using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.Checks
{
    /// <summary>
    /// Smallest declaration the style upgrade needs (owned by the check-engine part): the
    /// punctuation signs a check's bespoke options name.
    /// </summary>
    public class PunctuationSigns
    {
        private static readonly string[] Signs = { "Full stop", "Comma", "Colon", "Semicolon", "Question mark", "Exclamation mark" };

        /// <summary>The bespoke options of the check: one per punctuation sign, from the given one on.</summary>
        public string[] BespokeOptions(int checkId, int first) =>
            first <= 0 ? (string[])Signs.Clone() : System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(Signs, first));

        public string[] BespokeOptions(CheckId checkId, int first) => BespokeOptions(checkId.ToInt(), first);

        /// <summary>
        /// The punctuation a paragraph end stands for, by the gather's punctuation code (0 none,
        /// 1 full stop, 2 comma, 3 semicolon, 4 colon, 5 question mark, 6 "; and").
        /// </summary>
        public string[] PunctuationSymbols(bool spaced) =>
            spaced ? new[] { string.Empty, ". ", ", ", "; ", ": ", "? ", "; and " } : new[] { string.Empty, ".", ",", ";", ":", "?", "; and" };

        /// <summary>
        /// The names of a check's bespoke settings. For Cleanup these are the clean-up tasks, in the
        /// order the clean-up runs them (the row of each task's patterns).
        /// </summary>
        public string[] BespokeStyleDescriptions(CheckId checkId) => checkId.ToInt() == 60 ? (string[])CleanupTasks.Clone() : new string[0];

        private static readonly string[] CleanupTasks =
        {
            "RemoveBlankParagraphs", "RemoveSectionBreaks", "RemoveHyperlinks", "RemoveAutoNumbering",
            "RemoveColumnBreaks", "RemoveOptionalHyphens", "RemoveTableShading", "RemoveBookmarks",
            "RemoveSoftHyphens", "RemoveMultipleSpaces", "RemovePageBreaks", "RemoveSpaceAfterOpeningQuotes",
            "RemoveSpaceAfterBeforeParagraph", "RemoveSpaceBetweenNumberAndPercent", "RemoveSpaceBeforePunctuation", "RemoveSpaceBeforeClosingQuotes",
            "RemoveSpaceAfterOpeningParenthesis", "ChangeHiddenTextToVisible", "ReplaceNonBreakingSpacesWithSpace", "ReplaceNonBreakingHyphensWithHyphen",
            "ReplaceTabToSpace", "ChangeAllCapsToUppercaseText", "ReplaceManualLineBreaksToSpaces", "ChangeAutoTextToPlainTextInWordFields",
            "ReplaceFontColourToBlack", "ReplaceRangeSeparatorToEndash", "ReplaceDoubleSpaceHyphenToDash", "ChangeAutomaticListNumberingToText",
            "ReplaceUnderliningToItalics", "AutoFormatSmartQuotes", "AcceptTrackedRevisions", "RemoveHighlighting",
            "RemoveHiddenText",
        };
    }
}
