/*
 * Builds the found-issues message, pluralizing "issue" for every count except 1, so 0 gives "0
 * issues found!".
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Helpers
{
    public static class PluralizationHelper
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(PluralizationHelper));

        public static string GenerateFoundText(int number)
        {
            return $"{number} issue{(number == 1 ? string.Empty : "s")} found!";
        }
    }
}
