/*
 * Exposes the style list key kept by StyleListManager under the name MyStyleName.
 */
using PerfectIt.CheckProvider.Checks.StyleCheck;

using PerfectIt.Properties;

namespace PerfectIt.Helpers
{
    public static class StyleListHelper
    {
        public static string MyStyleName => StyleListManager.StyleListKey;
    }
}
