using System.Collections.Generic;

namespace TorvoTor.PerfectIt.DataTypes.Reports
{
    /// <summary>
    /// The reports the add-in offers.
    /// </summary>
    public static class ReportTypes
    {
        public static readonly ReportType ChangesReport = new ReportType("Changes report");
        public static readonly ReportType TableOfAbbreviations = new ReportType("Table of abbreviations");
        public static readonly ReportType TextInComments = new ReportType("List all comments");

        /// <summary>
        /// Gets every report, in the order they are listed (a new list on each call).
        /// </summary>
        public static List<ReportType> All => new List<ReportType> { ChangesReport, TableOfAbbreviations, TextInComments };
    }
}
