/*
 * Copies result groups into two parallel arrays, strings and counts, with one row per group and
 * fixed column positions, and reads them back into groups. Read tolerates arrays that are short,
 * with missing columns read as empty or zero and extra rows in either array ignored. It also
 * writes sets of paragraph numbers as "|"-separated text and parses that text back.
 */
using System.Collections.Generic;
using System.Linq;
using TorvoTor.PerfectIt.Core.DataTypes;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Writes result groups into a run's result arrays, and reads them back.
/// </summary>
public static class ResultTable
{
    /// <summary>
    /// The width of each array; every row holds one group.
    /// </summary>
    public const int StringColumns = 6;
    public const int CountColumns = 6;

    /// <summary>Fills the results of <paramref name="testData"/>; no groups gives no arrays (null).</summary>
    public static TestData Write(TestData testData, IReadOnlyList<ResultGroup> groups)
    {
        // No groups gives null arrays, which Read turns back into an empty list.
        if (groups == null || groups.Count == 0)
        {
            testData.arrResultsString = null;
            testData.arrResultsCount = null;
            return testData;
        }

        var strings = new string[groups.Count, StringColumns];
        var counts = new int[groups.Count, CountColumns];
        for (int g = 0; g < groups.Count; g++)
        {
            var group = groups[g];
            strings[g, 0] = group.Main;
            strings[g, 1] = group.Reverse;
            strings[g, 2] = group.Extra;
            strings[g, 3] = group.Extra2;
            strings[g, 4] = group.Display;
            // The flag is stored as the marker text "MatchCase" or as empty text.
            strings[g, 5] = group.MatchCase ? "MatchCase" : string.Empty;
            counts[g, 0] = group.MainCount;
            counts[g, 1] = group.ReverseCount;
            counts[g, 2] = group.Code;
            counts[g, 3] = group.Preference;
            counts[g, 4] = group.Paragraph;
            // Column 5 holds the total of both counts, for example 3 + 2 = 5; Read does not read
            // it back.
            counts[g, 5] = groups[g].MainCount + groups[g].ReverseCount;
        }

        testData.arrResultsString = strings;
        testData.arrResultsCount = counts;
        return testData;
    }

    /// <summary>The groups held by result arrays (the reverse of <see cref="Write"/>).</summary>
    public static List<ResultGroup> Read(string[,] strings, int[,] counts)
    {
        var result = new List<ResultGroup>();
        if (strings == null || counts == null) return result;
        // Only rows present in both arrays are read.
        int rows = System.Math.Min(strings.GetLength(0), counts.GetLength(0));
        // A missing column or a null cell reads as empty text, and a missing count column reads as
        // 0.
        string S(int r, int c) => c < strings.GetLength(1) ? strings[r, c] ?? string.Empty : string.Empty;
        int C(int r, int c) => c < counts.GetLength(1) ? counts[r, c] : 0;
        for (int r = 0; r < rows; r++)
        {
            result.Add(new ResultGroup
            {
                Main = S(r, 0), Reverse = S(r, 1), Extra = S(r, 2), Extra2 = S(r, 3), Display = S(r, 4),
                MatchCase = S(r, 5) == "MatchCase",
                MainCount = C(r, 0), ReverseCount = C(r, 1), Code = C(r, 2), Preference = C(r, 3), Paragraph = C(r, 4),
            });
        }
        return result;
    }

    /// <summary>Paragraph numbers written as "|3|7|".</summary>
    public static string ParagraphList(IEnumerable<int> paragraphs) =>
        "|" + string.Join("|", paragraphs.Distinct()) + "|";

    /// <summary>The paragraph numbers of a "|3|7|" list.</summary>
    public static List<int> ParseParagraphList(string list) =>
        (list ?? string.Empty).Split('|').Where(s => s.Length > 0).Select(s => int.TryParse(s, out var n) ? n : -1).Where(n => n >= 0).ToList();
}
