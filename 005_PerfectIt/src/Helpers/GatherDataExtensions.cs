/*
 * Makes an independent copy of a GatherData by writing it to a JSON string with Json.NET and
 * reading that string back into a new object, so the copy shares no references with the source.
 * Only members that Json.NET writes and reads under its default settings carry over; anything it
 * skips has its default value in the copy.
 */
namespace PerfectIt.Helpers
{
    using System;
    using System.Reflection;
    using TorvoTor.Logging.NLog.Tracer.Adapters;
    using TorvoTor.PerfectIt.Core.DataTypes;
    using LanguageExt;
    using Newtonsoft.Json;

    /// <summary>
    /// gather data extensions
    /// </summary>
    public static class GatherDataExtensions
    {
        /// <summary>
        /// gets the logger
        /// </summary>
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(
            MethodInfo.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// performs a deep clone on the gather data
        /// </summary>
        /// <param name="value">the gather data</param>
        /// <returns>the cloned object</returns>
        public static GatherData DeepClone(this GatherData value)
        {
            logger.TraceEnter(new { value });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // A null value is written as "null" and read back as null, so a null input gives a
                // null result.
                var serialised = JsonConvert.SerializeObject(value);
                var cloned = JsonConvert.DeserializeObject<GatherData>(serialised);

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { cloned });
                return cloned;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }
    }
}
