/*
 * Labels text by the dash-like character it contains and can append that label in parentheses.
 * AppendDashType asks GetDashType for an Option label, turning Some into a suffix and None into
 * the unchanged text. Both methods share one trace pattern: log entry, take a Stopwatch timestamp,
 * log exit with the elapsed tick difference, and on an exception log it and rethrow with throw; so
 * the original stack trace is kept.
 */
using System;
using System.Linq;
using System.Text;

namespace PerfectIt.Helpers
{
    using System.Reflection;
    using Aspose.Words.Replacing;
    using TorvoTor.Logging.NLog.Tracer.Adapters;
    using LanguageExt;

    /// <summary>
    /// Represents the dash helpers.
    /// </summary>
    public static class DashHelpers
    {
        /// <summary>
        /// gets the logger
        /// </summary>
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(
            MethodInfo.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// appends the dash type if needed
        /// </summary>
        /// <param name="text">the text to append</param>
        /// <returns>the text to append.</returns>
        public static string AppendDashType(this string text)
        {
            logger.TraceEnter(new { text });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();

            try
            {
                Option<string> dash = text.GetDashType();
                // Example: "well-known" contains '-', so the result is "well-known (hyphen)",
                // while "abc" has no dash and comes back as it was.
                var result = dash.Match(
                    e =>
                        {
                            var builder = new StringBuilder(text).Append(" (").Append(e).Append(')');

                            text = builder.ToString();

                            return text;
                        },
                    () =>
                        {
                            return text;
                        });

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// gets the dash type
        /// </summary>
        /// <param name="text">the text</param>
        /// <returns>the dash type</returns>
        public static Option<string> GetDashType(this string text)
        {
            logger.TraceEnter(new { text });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                Option<string> result;

                // The checks run in a fixed order and the first hit wins: the en dash and the
                // hyphen-minus both give "hyphen", so "a-b—c" gives "hyphen" even though it also
                // holds an em dash, and "dash" comes back only when the em dash is the sole kind
                // present.
                if (text.Contains('–'))
                {
                    result = "hyphen";
                }
                else if (text.Contains('-'))
                {
                    result = "hyphen";
                }
                else if (text.Contains('—'))
                {
                    result = "dash";
                }
                else
                {
                    // Text with none of the three characters gives None, which AppendDashType
                    // treats as nothing to append.
                    result = Option<string>.None;
                }

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }
    }
}
