/*
 * Turns a style identifier into text for display: an empty name becomes "(none)" and any other
 * name is returned as it is. Each call is wrapped in enter and leave tracing through the shared
 * logger.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace PerfectIt.Helpers
{
    public static class StyleNameHelper
    {
        private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(StyleNameHelper));

        public static string GetDisplayName(this StyleId styleId)
        {
            logger.TraceEnter(styleId);
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                switch (styleId.Name)
                {
                    // An empty name would otherwise show as blank text in the UI.
                    case "":
                        return "(none)";

                    default:
                        return styleId.Name;
                }
            }
            catch (System.Exception e)
            {
                logger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                // The finally block runs on every exit, including after the catch block has
                // already traced the exception.
                logger.TraceLeave(stopwatch, null);
            }
        }
    }
}
