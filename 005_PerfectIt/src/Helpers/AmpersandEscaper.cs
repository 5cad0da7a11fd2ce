/*
 * Doubles each lone ampersand in a string and leaves existing double ampersands as they are,
 * tracing entry, the result and any exception. The scan goes left to right and consumes pairs
 * greedily.
 */
using System;
using System.Linq;
using System.Text;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Helpers
{
    public static class AmpersandEscaper
    {
        private static LoggerAdapter _log = LogManagerAdapter.GetLogger(typeof(AmpersandEscaper));

        public static string Escape(string text)
        {
            _log.TraceEnter(text);
            var timestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                var result = text;

                // Null, empty or ampersand-free text skips the rebuild, and the same string is
                // returned.
                if (!string.IsNullOrEmpty(text) && text.Contains('&'))
                {
                    var builder = new StringBuilder();

                    for (var i = 0; i < text.Length; i++)
                    {
                        if (text[i] == '&')
                        {
                            var next = i + 1;
                            // The bounds check sends a trailing '&' to the else branch, where it
                            // is doubled, e.g. "A&B&&C&" becomes "A&&B&&C&&".
                            if (next < text.Length && text[next] == '&') // already double, just add both
                            {
                                builder.Append(text[i]);
                                builder.Append(text[i + 1]);
                                // Skipping the second character stops a pair from being looked at
                                // again: with "&&&" the first two are copied as a pair and the
                                // last is doubled, giving "&&&&".
                                i++; // move past the second &
                            }
                            else
                            {
                                builder.Append(text[i]);
                                builder.Append('&'); // add an extra one
                            }
                        }
                        else
                        {
                            builder.Append(text[i]);
                        }
                    }

                    result = builder.ToString();
                }

                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), result);
            
                return result;
            }
            catch (System.Exception exception)
            {
                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), exception);
                throw;
            }
        }
    }
}
