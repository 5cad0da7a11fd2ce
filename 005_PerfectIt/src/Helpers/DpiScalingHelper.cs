/*
 * Decides from a control's height and a DPI value whether there is room to show an image, with the
 * height it needs rising as DPI rises; it uses the same entry, exit and rethrow tracing as the
 * other helpers.
 */
namespace PerfectIt.Helpers
{
    using TorvoTor.Logging.NLog.Tracer.Adapters;
    using System.Reflection;

    /// <summary>
    /// a dpi helper
    /// </summary>
    public static class DpiScalingHelper
    {
        /// <summary>
        /// gets the logger
        /// </summary>
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(
            MethodInfo.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// determine if image can display logo
        /// </summary>
        /// <param name="pane">the container</param>
        /// <param name="dpiValue">the dpi value</param>
        /// <returns>true/false</returns>
        public static bool ShouldDisplayPoweredByImage(System.Windows.Forms.Control pane, int dpiValue)
        {
            logger.TraceEnter(new { pane, dpiValue });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                bool result;
                // There are three bands: up to 96 DPI needs a height over 600, and 192 or more
                // never shows. In between, only DPI below 144 with a height over 728 passes, so
                // 120 DPI at height 800 gives true, while 144 DPI gives false at any height.
                if (dpiValue <= 96)
                {
                    result = pane.Height > 600;
                }
                else if (dpiValue >= 192)
                {
                    result = false;
                }
                else
                {
                    result = (dpiValue < 144) && (pane.Height > 728);
                }

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (System.Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }
    }
}
