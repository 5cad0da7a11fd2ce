/*
 * Turns a check's position in the selected list, plus its progress through its own errors, into a
 * whole-number percentage.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Checks;
using System.Collections.Generic;
using System.Linq;

namespace PerfectIt.Helpers
{
    public static class ProgressHelper
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(ProgressHelper));

        /// <summary>
        /// Example: 4 checks, 2 of them ordered before the current one, error 1 of 3: 50 + 1/4 × 25
        /// = 56.25, truncated to 56.
        /// </summary>
        public static int CalculateProgress(List<CheckType> selectedChecks, CheckType currentCheck, int errorInFunction, int totalErrorsFoundInCheck)
        {
            var totalChecks = selectedChecks.Count;
            var progressPerFunction = totalChecks > 0 ? (100.00 / totalChecks) : 0;
            var functionsComplete = selectedChecks.Count(t => t.Order < currentCheck.Order);
            // The +1 keeps the in-check share below a full slice. An errorInFunction of 0 adds
            // nothing.
            progressPerFunction = errorInFunction > 0 ? errorInFunction / (totalErrorsFoundInCheck + 1d) * progressPerFunction : 0;
            var totalProgress = totalChecks > 0 ? ((functionsComplete / (double)totalChecks) * 100) + progressPerFunction : 0;

            var progress = (int)totalProgress;
            return progress;
        }
    }
}
