/*
 * Fetches a style by its id and converts its branding image, when there is one, to a Bitmap.
 * Absence is carried through a LanguageExt Option rather than null, and the method uses the shared
 * entry, exit and rethrow tracing pattern.
 */
using System.Drawing;

namespace PerfectIt.Helpers
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using TorvoTor.Logging.NLog.Tracer.Adapters;
    using TorvoTor.PerfectIt.Core.Helpers;
    using TorvoTor.PerfectIt.DataTypes.Styles;
    using TorvoTor.PerfectIt.StyleSheetEditor.Helpers;
    using TorvoTor.PerfectIt.Styles;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;

    /// <summary>
    /// represents the image helper
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// gets the logger
        /// </summary>
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(
            MethodInfo.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// gets the bitmap
        /// </summary>
        /// <param name="styleService">the style service</param>
        /// <param name="currentStyle">the style</param>
        /// <returns>the bitmap</returns>
        public static Option<Bitmap> GetStyleImage(this IStyleService styleService, StyleId currentStyle)
        {
            logger.TraceEnter(new { styleService, currentStyle });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                var style = styleService.GetStyle(currentStyle);
                // Bind is used because GetBrandingImage itself returns an Option. A missing style
                // and a style without a branding image therefore both end as a single None rather
                // than a nested Option.
                var image = style.Bind(e => StyleBrandingHelper.GetBrandingImage(e));
                // Map runs only on Some and passes the image's Value to ToBitmap; a None passes
                // through unchanged.
                var result = image.Map(e => GraphicHelpers.ToBitmap(e.Value));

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
