using System.Collections.Generic;
using TorvoTor.PerfectIt.Core.DataTypes.Reports;

namespace TorvoTor.PerfectIt.DataTypes.Reports;

/// <summary>
/// The reports, in the order the reports menu shows them.
/// </summary>
public static class ReportTypes
{
    public static ReportType ChangesReport { get; } = new ReportType(0, "Changes report");
    public static ReportType TableOfAbbreviations { get; } = new ReportType(1, "Table of abbreviations");
    public static ReportType TextInComments { get; } = new ReportType(2, "Text in comments");

    public static List<ReportType> All => new List<ReportType> { ChangesReport, TableOfAbbreviations, TextInComments };
}
