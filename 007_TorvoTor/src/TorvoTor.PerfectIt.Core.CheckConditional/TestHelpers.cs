using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.CheckConditional;

/// <summary>
/// Runs test scenarios through a check runner and collects what they report.
/// </summary>
public static class TestHelpers
{
    /// <summary>
    /// Runs every scenario with <paramref name="run"/>: a success adds the scenario's results
    /// with <paramref name="addResult"/> and its text with <paramref name="addString"/>; a failure
    /// adds the failure's text. The report starts with <paramref name="title"/>.
    /// </summary>
    public static Task RunTestsForDocument(IReadOnlyList<(GatherData Gather, SectionsData Sections, TestData Test)> scenarios,
        Action<TestData> addResult, Func<(GatherData, SectionsData, TestData), Either<Failure, string>> run, Func<string, Unit> addString, string title)
    {
        addString(title + Environment.NewLine);
        foreach (var scenario in scenarios ?? new List<(GatherData, SectionsData, TestData)>())
        {
            run(scenario).Match(
                Right: text =>
                {
                    addResult(scenario.Test);
                    return addString(text + Environment.NewLine);
                },
                Left: failure => addString(failure.ToString() + Environment.NewLine));
        }
        return Task.CompletedTask;
    }
}
