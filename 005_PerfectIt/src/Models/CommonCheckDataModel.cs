/*
 * Carries data between check steps as plain settable properties: result flags, phrase and acronym
 * strings, two-dimensional acronym and hyphen tables, the sentences to examine and the run type.
 * Only the constructor has code, and it just traces entry, exit and timing.
 */
using System;
using System.Diagnostics;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace PerfectIt.Models
{
    public class CommonCheckDataModel
    {
        private static readonly TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter tracer =
            TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(CommonCheckDataModel));
            
        public CommonCheckDataModel()
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("ctor", null, null, null);

            var traceStart = Stopwatch.GetTimestamp();

            try
            {
                
            }
            catch (Exception ex)
            {
                // Logs the exception together with the start and end timestamps, then rethrows it
                // with throw; so the caller still sees the original stack trace.
                tracer.TraceLeave("ctor", null, traceStart, Stopwatch.GetTimestamp(), new[] {"EXCEPTION"}, new object[] {ex});
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("ctor", null, traceStart, Stopwatch.GetTimestamp(), null, null);
        }

        public bool[] arrTestsPassed { get; set; }
        public bool cycleAllTests { get; set; }
        public string strPhrasesInCaps { get; set; }
        public string strDefinedPhrases { get; set; }
        public string[,] arrAcronymDefinitions { get; set; }
        public string ListOfAllAcronyms { get; set; }
        public bool inAspose { get; set; }
        public string[,] arrHyphenMatches { get; set; }
        public SentenceToInvestigate[] Sentences { get; set; }
        public string preventDuplicates { get; set; }
        public CheckRunType CheckRunType { get; set; }
    }
}
