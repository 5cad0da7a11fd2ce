using System.Collections.Generic;
using System.Linq;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Texts made from a check run's data.
/// </summary>
public static class TestDataExtensions
{
    /// <summary>
    /// The line shown while a check runs: the check's name and, where the style gives
    /// instructions for it, those instructions.
    /// </summary>
    public static string GetDescriptionForSelector(this CheckType checkType, StyleResults styleResults, bool withInstructions)
    {
        var name = checkType?.DisplayName.Value ?? string.Empty;
        var instructions = styleResults?.Instructions;
        return withInstructions && !string.IsNullOrWhiteSpace(instructions) ? name + ": " + instructions : name;
    }

    /// <summary>The result groups of a run as issues, in group order.</summary>
    public static List<Issue> TransformToTextResultCollection(this TestData testData) =>
        ResultTable.Read(testData?.arrResultsString, testData?.arrResultsCount)
            .Select((g, i) => new Issue
            {
                ClassicGroupNumber = i,
                MainTextFound = g.Main,
                ReverseTextFound = g.Reverse,
                MainLocationsCount = g.MainCount,
                ReverseLocationsCount = g.ReverseCount,
                ExtraMainLocations = ResultTable.ParseParagraphList(g.Extra),
                ExtraReverseLocations = ResultTable.ParseParagraphList(g.Extra2),
            }).ToList();

    /// <summary>
    /// The results with <paramref name="comment"/> added to the text shown for group
    /// <paramref name="group"/> (e.g. that more locations were found than are listed).
    /// </summary>
    public static string[,] WriteToComment(CheckType checkType, int group, string[,] resultsString, string comment)
    {
        if (resultsString == null || group < 0 || group > resultsString.GetUpperBound(0) || resultsString.GetUpperBound(1) < 4)
            return resultsString;
        var current = resultsString[group, 4] ?? string.Empty;
        if (current.IndexOf(comment) < 0) resultsString[group, 4] = current.Length == 0 ? comment : current + " " + comment;
        return resultsString;
    }
}
