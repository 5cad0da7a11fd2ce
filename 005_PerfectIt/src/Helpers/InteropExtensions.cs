/*
 * Unwraps a TorvoTor.PerfectIt.Interop.Word.Range into the Word interop Range held in its
 * VSTORangeObject, logging entry and exit with Stopwatch timestamps around the cast.
 */
using System;
using Microsoft.Office.Interop.Word;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using System.Diagnostics;

namespace PerfectIt.Helpers
{
    public static class InteropExtensions
    {
        private static LoggerAdapter log = LogManagerAdapter.GetLogger(typeof(InteropExtensions));

        public static Microsoft.Office.Interop.Word.Range ToVSTORange(this TorvoTor.PerfectIt.Interop.Word.Range range)
        {
            log.TraceEnter("ToVSTORange();", null, new string[] { "range" }, new object[] { range });
            // Taken before the cast and passed to each TraceLeave call along with the exit
            // timestamp.
            long enterTicks = Stopwatch.GetTimestamp();

            Microsoft.Office.Interop.Word.Range retval;
            try
            {
                // A null object casts to null; any other non-Range object throws
                // InvalidCastException, which the catch logs.
                retval = (Microsoft.Office.Interop.Word.Range)range.VSTORangeObject;
            }
            catch (Exception ex)
            {
                log.TraceLeave("ToVSTORange();", null, enterTicks, Stopwatch.GetTimestamp(), new string[] { "ex" }, new object[] { ex });
                // Bare throw keeps the original stack trace.
                throw;
            }
            log.TraceLeave("ToVSTORange();", null, enterTicks, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { retval });
            return retval;
        }
    }
}
