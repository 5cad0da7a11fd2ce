using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.Helpers;

/// <summary>
/// Decisions the range search makes for each term it looks for in the document: what text to
/// find, which result group a found text belongs to, and which hits to keep.
/// </summary>
public static class SearchFunctions
{
    private static readonly Regex FormatToken = new Regex(@"¦(bold|italic|underline|superscript|subscript|smallcaps|allcaps)¦", RegexOptions.IgnoreCase);

    /// <summary>
    /// The formats a style's find pattern asks for, written in it as "¦italic¦": one row per
    /// format with the format's name (column 0) and where in the pattern it stood (column 1).
    /// </summary>
    public static string[,] PatternFormats(string pattern)
    {
        var matches = FormatToken.Matches(pattern ?? string.Empty).Cast<Match>().ToList();
        var result = new string[matches.Count, 2];
        for (int i = 0; i < matches.Count; i++)
        {
            result[i, 0] = matches[i].Groups[1].Value.ToLowerInvariant();
            result[i, 1] = matches[i].Index.ToString();
        }
        return result;
    }

    /// <summary>The find pattern without its format tokens.</summary>
    public static string PatternWithoutFormatting(string pattern) => FormatToken.Replace(pattern ?? string.Empty, string.Empty);

    /// <summary>
    /// The text to find for a match of the combined search pattern (column 1) and the text it is
    /// compared with when its group is looked up (column 2, in capitals).
    /// </summary>
    public static (string, string) GetTester(CheckType checkType, string matchText)
    {
        var find = (matchText ?? string.Empty).Trim();
        return (find, find.ToUpperInvariant());
    }

    /// <summary>
    /// The result group a found text belongs to: the row whose main form (or reverse form, which
    /// sets <paramref name="isReverse"/>) it is; a text that is neither is looked for in the
    /// groups' extra text (<paramref name="isExtra"/>). No group gives 0 and stops the search of
    /// the text unless it is extra.
    /// </summary>
    public static int GetGroup(CheckType checkType, bool reverseExists, ref bool isExtra, ref bool isReverse, int[,] resultsCount,
        string[,] resultsString, ref bool keepSearching, IFeaturesService featuresService, string testText, int countDelimited,
        string[] mainStringsUpper, string[] reverseStringsUpper)
    {
        isExtra = false;
        isReverse = false;
        int rows = resultsString?.GetLength(0) ?? 0;
        for (int g = 0; g < rows; g++)
        {
            if (mainStringsUpper != null && g < mainStringsUpper.Length && mainStringsUpper[g] == testText) return g;
            if (string.Equals(resultsString[g, 0], testText, StringComparison.OrdinalIgnoreCase)) return g;
        }
        if (reverseExists)
        {
            for (int g = 0; g < rows; g++)
            {
                if ((reverseStringsUpper != null && g < reverseStringsUpper.Length && reverseStringsUpper[g] == testText)
                    || string.Equals(resultsString[g, 1], testText, StringComparison.OrdinalIgnoreCase))
                {
                    isReverse = true;
                    return g;
                }
            }
        }
        for (int g = 0; g < rows; g++)
        {
            if (resultsString.GetUpperBound(1) >= 4 && (resultsString[g, 4] ?? string.Empty).IndexOf(testText, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                isExtra = true;
                return g;
            }
        }
        keepSearching = isExtra;
        return 0;
    }

    /// <summary>
    /// Whether the characters before and after a hit are tested (a hit inside a longer word is
    /// no hit). A search of the selection tests neither side of the first hit's edges.
    /// </summary>
    public static (bool, bool) BeforeAndAfter(CheckType checkType, bool selectionSearch) =>
        selectionSearch ? (false, false) : (true, true);

    /// <summary>
    /// For the abbreviation checks: a term that stands in brackets somewhere (it is being
    /// defined there) is not searched as a use. Other checks always search.
    /// </summary>
    public static bool AcroFilter(CheckType checkType, int[,] resultsCount, int group, string bracketedTerms, bool isReverse, string testText)
    {
        bool isAbbreviationCheck = checkType == CheckTypes.AbbrevWithoutDefinitions || checkType == CheckTypes.AbbrevUsedBeforeDefinition
                                   || checkType == CheckTypes.AbbrevInTwoForms || checkType == CheckTypes.AbbrevNotUsed;
        if (!isAbbreviationCheck || string.IsNullOrEmpty(bracketedTerms) || string.IsNullOrEmpty(testText)) return true;
        var delimiter = StringResources.GetString(564407993);
        return bracketedTerms.IndexOf(delimiter + testText + delimiter, StringComparison.Ordinal) < 0;
    }

    /// <summary>Whether result row <paramref name="group"/> has nothing to show (no main and no reverse locations).</summary>
    public static bool GoPastResults(CheckType checkType, int group, int[,] resultsCount, bool includeExtra)
    {
        if (resultsCount == null || group > resultsCount.GetUpperBound(0)) return true;
        int found = resultsCount[group, 0] + (resultsCount.GetUpperBound(1) >= 1 ? resultsCount[group, 1] : 0);
        return found <= 0;
    }

    /// <summary>
    /// Whether Word may search the check's terms as whole words: not for the checks whose terms
    /// are parts of words or punctuation (hyphens, dashes, brackets, the style's wildcards).
    /// </summary>
    public static bool AllowWholeWordSearch(CheckType checkType) =>
        !(checkType == CheckTypes.Wildcards || checkType == CheckTypes.HyphenationSpaces || checkType == CheckTypes.EnDashHyphens
          || checkType == CheckTypes.EnDashSpaces || checkType == CheckTypes.OpenBrackets || checkType == CheckTypes.StylePoints
          || checkType == CheckTypes.OxfordComma || checkType == CheckTypes.EditorialComments);

    /// <summary>Whether a sentence is not a quotation (it neither starts nor ends inside quotation marks).</summary>
    public static bool IsNotAQuote(string sentence)
    {
        var t = (sentence ?? string.Empty).Trim();
        if (t.Length == 0) return true;
        const string opening = "\"“‘'«";
        const string closing = "\"”’'»";
        var last = t.TrimEnd('.', ',', ';', ':', '!', '?', '\r');
        return !(opening.IndexOf(t[0]) >= 0 || (last.Length > 0 && closing.IndexOf(last[last.Length - 1]) >= 0));
    }
}
