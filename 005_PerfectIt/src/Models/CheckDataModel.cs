/*
 * Holds the per-check state of one document check: the text searched by the regex, the
 * two-dimensional result, list box and fix-word tables, error state, style results and fix data.
 * Each auto-property keeps whatever value or array reference it is given, with no checks.
 * Newtonsoft.Json serializes the public properties except the four Range tables.
 */
using System;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using Newtonsoft.Json;

namespace PerfectIt.Models
{
    public class CheckDataModel
    {
        static LoggerAdapter LOG = LogManagerAdapter.GetLogger(typeof(CheckDataModel));

        /// <summary>
        /// FixData is created here so that a fresh model, such as the empty one the AppModel
        /// helpers add for a check with no entry yet, gives a non-null FixData to
        /// GetCurrentFixData.
        /// </summary>
        public CheckDataModel()
        {
            FixData = new FixData();
        }

        public string docTextForRegex { get; set; }

        public bool logOfFix { get; set; }

        public string[,] arrReverseListBoxCurrentText { get; set; }

        public string[,] arrMainListBoxCurrentText { get; set; }

        public int[,] arrExtraCountResults { get; set; }

        public int[,] arrResultsCount { get; set; }

        public string[,] arrResultsString { get; set; }

        public string ErrorLog { get; set; }

        public string RegexPattern { get; set; }

        public bool HitError { get; set; }

        public string[,] arrCommentText { get; set; }

        public string[,] arrMainFixWords { get; set; }

        public int[,] arrCountResultsForTable { get; set; }

        public string[,] arrStringResultsForTable { get; set; }

        public StyleResults StyleResults { get; set; }

        public AppTestType AppType { get; set; }

        public CheckType TestType { get; set; }

        public CheckRunType CheckRunType { get; set; }

        public FixData FixData { get; set; }

        /// <summary>
        /// The Range tables are skipped by JSON, so a model read back from JSON has all four set to
        /// null.
        /// </summary>
        [JsonIgnore]
        public Range[,] arrMainMatches { get; set; }

        [JsonIgnore]
        public Range[,] arrReverseRanges { get; set; }

        [JsonIgnore]
        public Range[,] arrExtraMainMatches { get; set; }

        [JsonIgnore]
        public Range[,] arrExtraReverseRanges { get; set; }

        public int[,] arrCountResultsClassic { get; set; }
    }
}
