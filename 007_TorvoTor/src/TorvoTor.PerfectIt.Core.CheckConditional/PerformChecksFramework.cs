using System.Collections.Generic;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.CheckConditional;

/// <summary>
/// The test scenarios the single-document test run works through: each a gathered document,
/// its sections and the check to run. None are set unless a test set-up provides them.
/// </summary>
public static class PerformChecksFramework
{
    public static IReadOnlyList<(GatherData Gather, SectionsData Sections, TestData Test)> TestScenarios { get; set; }
}
