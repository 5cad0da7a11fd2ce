/*
 * String extensions that split a paragraph on whitespace, dropping empty entries, to give its
 * upper-cased first word (taken by TextAdjuster.GetStrFirstWordFromSplit) or its word count. Null
 * or all-whitespace input gives string.Empty or 0.
 */
using TorvoTor.Logging.NLog.Tracer.Annotations;
using TorvoTor.Logging.NLog.Tracer.Enums;

using System;

using LogManager = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter;
using LoggerAdapter = TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter;

namespace PerfectIt.Services;

public static class AdjustmentUtils {
    private static readonly LoggerAdapter Logger = LogManager.GetLogger(typeof(AdjustmentUtils));

    public static string FirstWord(this string paragraph)
    {
        using ITraceScope trace = Logger.TraceMethodParams(Category.Adjustments, TraceEventTypes.Information,
            paragraph);
        try {
            // A null separator array splits on any whitespace, so "  the cat " becomes ["the",
            // "cat"].
            var split = paragraph?.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return split != null && split.Length is not 0 ? TorvoTor.PerfectIt.Core.Services.TextAdjuster.GetStrFirstWordFromSplit(split).ToUpper() : string.Empty;
        } catch (Exception ex) {
            trace.Error(ex);
            throw;
        }
    }
    public static int WordCount(this string paragraph)
    {
        using ITraceScope trace = Logger.TraceMethodParams(Category.Adjustments, TraceEventTypes.Information,
            paragraph);
        try {
            // A null paragraph falls through to default, which is 0; "  the cat " counts as 2.
            return paragraph?.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)?.Length ?? default;
        } catch (Exception ex) {
            trace.Error(ex);
            throw;
        }
    }
}
