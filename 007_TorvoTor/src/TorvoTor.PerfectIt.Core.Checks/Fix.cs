using System;
using System.Linq;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.Spelling;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// The fixes offered for a check's results: for every found location the text it becomes when
/// fixed, and the texts of the fix buttons. A location of the main form is fixed to the reverse
/// form and one of the reverse form to the main form, keeping the found text's capitals; the
/// paragraph checks change a paragraph's capitalisation or end punctuation to the other way.
/// </summary>
public class Fix
{
    private readonly ISpellingService spellingService;
    private readonly ILoggerService logger;

    public Fix(ISpellingService spellingService, ILoggerService logger)
    {
        this.spellingService = spellingService;
        this.logger = logger;
    }

    /// <summary>
    /// The fixed text of each location in <c>arrTextFromRanges</c> (same shape): with
    /// <paramref name="direction"/> 0 the locations are of the main form, with 1 of the reverse form.
    /// </summary>
    public string[,] BuildFixArray(FixData data, int direction = 0)
    {
        var texts = data?.arrTextFromRanges;
        if (texts == null) return new string[0, 0];
        var groups = ResultTable.Read(data.arrStringResults, data.arrCountResults);
        var result = new string[texts.GetLength(0), texts.GetLength(1)];
        for (int g = 0; g < texts.GetLength(0); g++)
        {
            var group = g < groups.Count ? groups[g] : new ResultGroup();
            for (int k = 0; k < texts.GetLength(1); k++)
            {
                if (texts[g, k] == null) continue;
                try
                {
                    result[g, k] = FixedText(data.TestType, group, texts[g, k], direction);
                }
                catch (Exception ex)
                {
                    data.blnHitError = true;
                    logger?.LogDebug(ex);
                    result[g, k] = texts[g, k];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The texts of the fix buttons of each group, one for each location of <paramref name="fixArray"/>
    /// (the pane reads the one of the selected location): the form a fix in that direction writes.
    /// </summary>
    public string[,] BuildOptionButtonArray(FixData data, string[,] fixArray, int direction = 0)
    {
        var groups = ResultTable.Read(data?.arrStringResults, data?.arrCountResults);
        var result = new string[Math.Max(groups.Count, fixArray?.GetLength(0) ?? 0), Math.Max(1, fixArray?.GetLength(1) ?? 1)];
        for (int g = 0; g < groups.Count; g++)
        {
            for (int k = 0; k < result.GetLength(1); k++)
                result[g, k] = direction == 0 ? groups[g].Reverse : groups[g].Main;
        }
        return result;
    }

    /// <summary>
    /// Which parts of the fix area the pane shows, by slot: 1 the preferred option, 2 the
    /// alternative option, 3 the fix description, 4 the description at the alternative's row.
    /// A check without another form to choose shows its fix as a description alone.
    /// </summary>
    public bool[] DescriptionToDisplay(CheckType checkType)
    {
        bool hasReverse = !(checkType == CheckTypes.EditorialComments || checkType == CheckTypes.LongSentences || checkType == CheckTypes.LongQuotes
                            || checkType == CheckTypes.AbbrevWithoutDefinitions || checkType == CheckTypes.AbbrevNotUsed || checkType == CheckTypes.AbbrevDefinedTwice || checkType == CheckTypes.AbbrevUsedBeforeDefinition
                            || checkType == CheckTypes.AbbrevUsedOnlyOnce || checkType == CheckTypes.TableTitlesMissing || checkType == CheckTypes.OpenBrackets);
        return new[] { true, hasReverse, hasReverse, !hasReverse, false };
    }

    private static bool IsParagraphPunctuation(CheckType t) =>
        t == CheckTypes.BulletPuncWithinAList || t == CheckTypes.PuncWithinANoList || t == CheckTypes.TablePunc;

    private static bool IsFirstLetterCase(CheckType t) =>
        t == CheckTypes.BulletCapWithinAList || t == CheckTypes.CapWithinANoList || t == CheckTypes.CapInTbls;

    private static string FixedText(CheckType checkType, ResultGroup group, string found, int direction)
    {
        if (checkType == CheckTypes.CapOfHeadings)
        {
            int target = direction == 1 ? group.Preference : (group.Preference == 1 ? 2 : 1);
            return target == 1 ? ToTitleCase(found) : ToSentenceCase(found);
        }
        if (IsFirstLetterCase(checkType))
        {
            bool upper = direction == 1 ? group.Preference == 1 : group.Preference != 1;
            int at = found.TakeWhile(c => !char.IsLetter(c)).Count();
            return at >= found.Length ? found : found.Substring(0, at) + (upper ? char.ToUpper(found[at]) : char.ToLower(found[at])) + found.Substring(at + 1);
        }
        if (IsParagraphPunctuation(checkType))
        {
            var source = direction == 1 ? group.Main : group.Reverse;
            var symbols = new PunctuationSigns().PunctuationSymbols(false);
            var wanted = symbols[Math.Min(symbols.Length - 1, TextAdjuster.GetGatherPunctuationCode(source))];
            var trimmed = found.TrimEnd('\r', ' ');
            var stripped = trimmed.TrimEnd('.', ',', ';', ':', '?', '!');
            if (trimmed.EndsWith("; and") || trimmed.EndsWith("; or")) stripped = trimmed.Substring(0, trimmed.LastIndexOf(';'));
            return stripped + wanted + found.Substring(trimmed.Length);
        }
        // An abbreviation used before its definition takes the definition; the definition becomes the abbreviation alone.
        if (checkType == CheckTypes.AbbrevUsedBeforeDefinition) return found == group.Reverse ? group.Main : group.Reverse;
        var replacement = direction == 1 ? group.Main : group.Reverse;
        // Capitalisation of phrases (check 35) writes the other form's own capitals: they are what it checks.
        if (checkType == CheckTypes.CapOfPhrases && !string.IsNullOrEmpty(replacement)) return replacement;
        return string.IsNullOrEmpty(replacement) ? found : MatchCapitals(found, replacement);
    }

    /// <summary>The replacement written with the found text's capitals (all capitals, first capital, or as given).</summary>
    public static string MatchCapitals(string found, string replacement)
    {
        var letters = found.Where(char.IsLetter).ToList();
        if (letters.Count > 1 && letters.All(char.IsUpper)) return replacement.ToUpperInvariant();
        if (letters.Count > 0 && char.IsUpper(letters[0]) && replacement.Length > 0 && char.IsLower(replacement[0]))
            return char.ToUpper(replacement[0]) + replacement.Substring(1);
        return replacement;
    }

    private static readonly string[] MinorWords = { "a", "an", "the", "and", "or", "but", "nor", "of", "in", "on", "at", "to", "for", "by", "with", "from", "as" };

    private static string ToTitleCase(string text)
    {
        var words = text.Split(' ');
        for (int i = 0; i < words.Length; i++)
        {
            var w = words[i];
            if (w.Length == 0 || (i > 0 && MinorWords.Contains(w.ToLowerInvariant()))) continue;
            words[i] = char.ToUpper(w[0]) + w.Substring(1);
        }
        return string.Join(" ", words);
    }

    private static string ToSentenceCase(string text)
    {
        var words = text.Split(' ');
        for (int i = 1; i < words.Length; i++)
        {
            var w = words[i];
            // Words in capitals throughout (abbreviations) keep them.
            if (w.Length > 1 && w.Where(char.IsLetter).All(char.IsUpper)) continue;
            if (w.Length > 0) words[i] = char.ToLower(w[0]) + w.Substring(1);
        }
        return string.Join(" ", words);
    }
}
