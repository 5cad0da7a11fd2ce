using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.Spelling;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Runs one check over a gathered document and writes what it found into the run's
/// <see cref="TestData"/>; reports a run's results as text.
/// </summary>
public static class CheckRunner
{
    private const int DefaultMaxSentenceWords = 40;
    private const int DefaultMaxQuoteWords = 40;

    /// <summary>
    /// Runs the check <paramref name="testData"/>.TestType names over the paragraphs of
    /// <paramref name="gatherData"/> and the style's results for the check, and fills the
    /// result arrays (see <see cref="TestData"/>). An exception inside a check sets HitError
    /// and is logged; the results are then empty.
    /// </summary>
    public static TestData StartTest(ILoggerService logger, ISpellingService spelling, PerfectItTest.ProgressUpdateHandler progress, GatherData gatherData, TestData testData)
    {
        testData ??= new TestData();
        try
        {
            progress?.Invoke(0, 100, 50, 0);
            var scanner = new TextScanner(gatherData);
            var groups = Run(testData.TestType, scanner, testData.StyleResults, spelling);
            ResultTable.Write(testData, groups);
            testData.arrExtraCountResults = testData.arrResultsCount == null ? null : new int[testData.arrResultsCount.GetLength(0), 2];
            if (testData.TestType == CheckTypes.GenerateAbbrevTable)
            {
                // The table of abbreviations is the run's text: one line per abbreviation, with
                // its definition after a tab.
                testData.RegexPattern = string.Join(Environment.NewLine, groups.Select(g => g.Main + "\t" + g.Extra2));
            }
            if (testData.TestType == CheckTypes.CapOfPhrases)
            {
                // The phrases the document writes in capitals, kept for the fixes of this check.
                testData.strPhrasesInCaps = "|" + string.Join("|", groups.Select(g => g.Main).Where(m => m.Any(char.IsUpper)).Distinct()) + "|";
            }
            progress?.Invoke(100, 100, 50, 0);
            logger?.LogDebug($"{testData.TestType.Name}: {groups.Count} result group(s)");
        }
        catch (Exception e)
        {
            testData.HitError = true;
            testData.ErrorLog = e.Message;
            logger?.LogCritical("CheckRunner.StartTest " + testData.TestType?.Name, e.Message + e.StackTrace);
        }
        return testData;
    }

    /// <summary>The groups check <paramref name="checkType"/> finds in the scanned document.</summary>
    public static List<ResultGroup> Run(CheckType checkType, TextScanner scanner, StyleResults style, ISpellingService spelling)
    {
        List<ResultGroup> Styled(List<ResultGroup> found) => StyleTermChecks.Apply(scanner, style, found);

        if (checkType == CheckTypes.HyphenationWords) return Styled(WordFormChecks.Hyphenation(scanner, false));
        if (checkType == CheckTypes.CompoundWords) return Styled(WordFormChecks.Hyphenation(scanner, true));
        if (checkType == CheckTypes.HyphenationSpaces) return Styled(WordFormChecks.SpacedHyphens(scanner));
        if (checkType == CheckTypes.EnDashHyphens) return Styled(StylePointChecks.Run(scanner, null, StyleTypes.ConvertHyphenToEnDash));
        if (checkType == CheckTypes.EnDashSpaces) return Styled(StylePointChecks.Run(scanner, Option(style, (bool?)null, ("Spaced en dash", true), ("Unspaced en dash", false)), StyleTypes.SpacingAroundDashes));
        if (checkType == CheckTypes.PreferredSpelling) return Styled(WordFormChecks.SpellingVariants(scanner));
        if (checkType == CheckTypes.IntlSpelling) return Styled(WordFormChecks.InternationalSpelling(scanner));
        if (checkType == CheckTypes.Accents) return Styled(WordFormChecks.Accents(scanner));
        if (checkType == CheckTypes.NumCharacters) return Styled(WordFormChecks.Numbers(scanner));
        if (checkType == CheckTypes.Superscript)
            return Styled(WordFormChecks.ScriptedDigits(scanner, Option(style, SuperscriptPreferenceTypes.Consistency, ("Superscript", SuperscriptPreferenceTypes.Superscript),
                ("Subscript", SuperscriptPreferenceTypes.Subscript), ("Not superscript", SuperscriptPreferenceTypes.NoSuperOrSubscript))));
        if (checkType == CheckTypes.Contractions) return Styled(WordFormChecks.Contractions(scanner));
        if (checkType == CheckTypes.CommonTypos) return Styled(WordFormChecks.DoubledWords(scanner).Concat(Misspellings(scanner, spelling)).ToList());
        if (checkType == CheckTypes.ConfusedWords) return Styled(WordFormChecks.ConfusedWords(scanner));
        if (checkType == CheckTypes.StylePoints) return Styled(StylePointChecks.Run(scanner, null, StyleTypes.ThousandSeparator, StyleTypes.Percentages, StyleTypes.Decimals));
        if (checkType == CheckTypes.Wildcards) return StyleTermChecks.Find(scanner, style, true);
        if (checkType == CheckTypes.WarningWords) return StyleTermChecks.Find(scanner, style, false);
        if (checkType == CheckTypes.Italics) return Styled(WordFormChecks.Italics(scanner));
        if (checkType == CheckTypes.AbbrevInTwoForms) return Styled(AbbreviationChecks.InTwoForms(scanner));
        if (checkType == CheckTypes.AbbrevWithTwoDefinitions) return AbbreviationChecks.WithTwoDefinitions(scanner);
        if (checkType == CheckTypes.AbbrevUsedBeforeDefinition) return AbbreviationChecks.UsedBeforeDefinition(scanner);
        if (checkType == CheckTypes.AbbrevDefinedTwice) return AbbreviationChecks.DefinedTwice(scanner);
        if (checkType == CheckTypes.AbbrevWithoutDefinitions) return Styled(AbbreviationChecks.WithoutDefinitions(scanner));
        if (checkType == CheckTypes.AbbrevNotUsed) return AbbreviationChecks.NotUsed(scanner);
        if (checkType == CheckTypes.AbbrevUsedOnlyOnce) return AbbreviationChecks.UsedOnlyOnce(scanner);
        if (checkType == CheckTypes.CapOfPhrases) return Styled(PhraseChecks.CapitalisationOfPhrases(scanner));
        if (checkType == CheckTypes.OxfordComma)
            return PhraseChecks.OxfordComma(scanner, Option(style, OxfordCommaPreferenceTypes.Consistency,
                ("Serial comma", OxfordCommaPreferenceTypes.UseOxfordComma), ("No serial comma", OxfordCommaPreferenceTypes.DoNotUseOxfordComma)));
        if (checkType == CheckTypes.OpenBrackets) return PhraseChecks.OpenBrackets(scanner);
        if (checkType == CheckTypes.EditorialComments) return PhraseChecks.EditorialComments(scanner).Concat(StyleTermChecks.Find(scanner, style, false)).ToList();
        if (checkType == CheckTypes.LongSentences) return PhraseChecks.LongSentences(scanner, Setting(style, "Words", DefaultMaxSentenceWords));
        if (checkType == CheckTypes.LongQuotes) return PhraseChecks.LongQuotes(scanner, Setting(style, "Words", DefaultMaxQuoteWords));
        if (checkType == CheckTypes.CapOfHeadings) return ParagraphChecks.HeadingCapitalisation(scanner);
        if (checkType == CheckTypes.CapInTbls) return ParagraphChecks.TableCapitalisation(scanner);
        if (checkType == CheckTypes.TablePunc) return ParagraphChecks.TablePunctuation(scanner);
        if (checkType == CheckTypes.BulletPuncWithinAList) return ParagraphChecks.ListPunctuation(scanner, SectionParagraphTypes.Bullet);
        if (checkType == CheckTypes.PuncWithinANoList) return ParagraphChecks.ListPunctuation(scanner, SectionParagraphTypes.NumberedList);
        if (checkType == CheckTypes.BulletCapWithinAList) return ParagraphChecks.ListCapitalisation(scanner, SectionParagraphTypes.Bullet);
        if (checkType == CheckTypes.CapWithinANoList) return ParagraphChecks.ListCapitalisation(scanner, SectionParagraphTypes.NumberedList);
        if (checkType == CheckTypes.TableTitlesConsistency) return ParagraphChecks.TitleConsistency(scanner);
        if (checkType == CheckTypes.TableBoxFigureOrder) return ParagraphChecks.TitleOrder(scanner);
        if (checkType == CheckTypes.TableTitlesMissing) return ParagraphChecks.MissingTitles(scanner);
        if (checkType == CheckTypes.GenerateAbbrevTable) return AbbreviationChecks.Table(scanner);
        return new List<ResultGroup>();
    }

    /// <summary>
    /// Words the dictionary does not know that differ by one swapped or missing letter from a
    /// word the document uses more ("teh" beside "the").
    /// </summary>
    private static IEnumerable<ResultGroup> Misspellings(TextScanner scanner, ISpellingService spelling)
    {
        if (spelling == null) yield break;
        var counts = scanner.WordCounts(StringComparer.OrdinalIgnoreCase);
        foreach (var entry in counts.Where(w => w.Key.Length > 2 && !spelling.IsCorrect(w.Key)).ToList())
        {
            var word = entry.Key;
            var count = entry.Value;
            var near = counts.Where(o => o.Value > count && o.Key.Length > 2 && spelling.IsCorrect(o.Key) && OneEditApart(word, o.Key))
                             .OrderByDescending(o => o.Value).Select(o => o.Key).FirstOrDefault();
            if (near == null) continue;
            yield return new ResultGroup { Main = word, Reverse = near, MainCount = count, ReverseCount = counts[near], Display = word + " / " + near };
        }
    }

    private static bool OneEditApart(string a, string b)
    {
        a = a.ToLowerInvariant(); b = b.ToLowerInvariant();
        if (a == b || Math.Abs(a.Length - b.Length) > 1) return false;
        if (a.Length == b.Length)
        {
            var diff = Enumerable.Range(0, a.Length).Where(i => a[i] != b[i]).ToList();
            return diff.Count == 1 || (diff.Count == 2 && diff[1] == diff[0] + 1 && a[diff[0]] == b[diff[1]] && a[diff[1]] == b[diff[0]]);
        }
        var (shorter, longer) = a.Length < b.Length ? (a, b) : (b, a);
        for (int i = 0; i < longer.Length; i++)
        {
            if (longer.Remove(i, 1) == shorter) return true;
        }
        return false;
    }

    /// <summary>The number the style sets under a setting whose key holds <paramref name="key"/>, or the default.</summary>
    private static int Setting(StyleResults style, string key, int fallback)
    {
        var settings = style?.Settings;
        if (settings == null || settings.GetUpperBound(1) < 1) return fallback;
        for (int r = 0; r <= settings.GetUpperBound(0); r++)
        {
            if ((settings[r, 0] ?? string.Empty).IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0
                && int.TryParse(settings[r, 1], out var n) && n > 0) return n;
        }
        return fallback;
    }

    /// <summary>
    /// The style's choice among a check's options: the choice whose name (as the Style Sheet
    /// Editor saves it) is the value of one of the style's settings for the check, or
    /// <paramref name="fallback"/> when none is.
    /// </summary>
    private static T Option<T>(StyleResults style, T fallback, params (string Name, T Choice)[] names)
    {
        var settings = style?.Settings;
        if (settings == null || settings.GetUpperBound(1) < 1) return fallback;
        for (int r = 0; r <= settings.GetUpperBound(0); r++)
        {
            foreach (var (name, choice) in names)
            {
                if (string.Equals((settings[r, 1] ?? string.Empty).Trim(), name, StringComparison.OrdinalIgnoreCase)) return choice;
            }
        }
        return fallback;
    }

    /// <summary>
    /// The results of a run as lines of text for the log of the session: the check's name, then
    /// one line per group with the main and reverse forms and their counts.
    /// </summary>
    public static string PresentResults(ILoggerService logger, CheckType checkType, TestData testData, FixData fixData, string prefix)
    {
        var sb = new StringBuilder();
        var groups = ResultTable.Read(testData?.arrResultsString, testData?.arrResultsCount);
        sb.Append(prefix).Append(checkType?.DisplayName.Value).Append(": ").Append(groups.Count).Append(' ')
          .AppendLine(groups.Count == 1 ? checkType?.Description.Singular : checkType?.Description.Plural);
        foreach (var g in groups)
        {
            sb.Append('\t').Append(g.Main).Append(" (").Append(g.MainCount).Append(')');
            if (!string.IsNullOrEmpty(g.Reverse)) sb.Append(" / ").Append(g.Reverse).Append(" (").Append(g.ReverseCount).Append(')');
            sb.AppendLine();
        }
        if (fixData?.blnHitError == true) sb.AppendLine("\t!");
        return sb.ToString();
    }

    /// <summary>
    /// The summary of a session: how many locations each check found and fixed (rows of the
    /// two count tables by check id: locations, fixes, locations fixed), the words checked and
    /// the time taken.
    /// </summary>
    public static string LogSummary(string applicationName, int[,] totalLocations, int[,] fixedLocations, int wordCount, DateTime start, DateTime end)
    {
        var sb = new StringBuilder();
        sb.AppendLine(applicationName + " " + start.ToString("g", CultureInfo.CurrentCulture));
        int found = 0, fixedCount = 0;
        if (totalLocations != null)
        {
            for (int id = 0; id <= totalLocations.GetUpperBound(0); id++)
            {
                int locations = totalLocations[id, 0];
                int fixes = fixedLocations != null && id <= fixedLocations.GetUpperBound(0) ? fixedLocations[id, 0] : 0;
                if (locations == 0 && fixes == 0) continue;
                var name = CheckTypes.GetById(CheckId.New(id)).Match(c => c.DisplayName.Value, () => id.ToString());
                sb.AppendLine($"{name}\t{locations}\t{fixes}");
                found += locations;
                fixedCount += fixes;
            }
        }
        sb.AppendLine($"{wordCount}\t{found}\t{fixedCount}\t{(end - start):hh\\:mm\\:ss}");
        return sb.ToString();
    }
}
