/*
 * Works out which check types to run for a style. The style's fine-tuning entries are matched to
 * checks by display name. Checks that the style tunes to any value other than the include
 * preference are kept, and untuned checks are kept except AutoFix and Cleanup. When the style is
 * not found, all available checks are used. The entry point sorts the outcome by each check's
 * Order, and a second public method filters one list of checks down to those present in another.
 */
using LanguageExt;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ChecksToIncludeHelper
    {
        private static LoggerAdapter _log = LogManagerAdapter.GetLogger(typeof(ChecksToIncludeHelper));
        
        public static List<CheckType> GetChecksToIncludeFromStyle(IStyleService styleService, StyleId currentStyle, List<CheckType> availableChecks)
        {
            _log.TraceEnter(styleService, currentStyle, availableChecks);
            var timestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                var style = styleService.GetStyle(currentStyle);

                // Fine-tuning entries from every rule of the style are flattened into one list,
                // and the ordering comes after the match so that both branches are sorted.
                var checksToInclude = style.Match(
                        x => GetChecksToIncludeFrom(availableChecks, x.Rules.Bind(r => r.Item2.FineTuning).ToList()),
                        () => availableChecks)
                    .OrderBy(c => c.Order)
                    .ToList();

                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), checksToInclude);

                return checksToInclude;
            }
            catch (System.Exception exception)
            {
                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), exception);
                throw;
            }
        }
        
        /// <summary>
        /// Example: the available checks are [A, B, AutoFix], with A tuned to the include
        /// preference value and B tuned to another value. The matched tunings are A and B, and
        /// removing their checks leaves [AutoFix], which the AutoFix/Cleanup filter drops. Only B
        /// passes the preference filter, so the result is [B]. With no tunings, the result is every
        /// available check except AutoFix and Cleanup.
        /// </summary>
        private static IEnumerable<CheckType> GetChecksToIncludeFrom(List<CheckType> checksToExclude, List<StyleFineTuning> fineTuningList)
        {
            var checksExcludedInStyle = GetExcludedChecksFromStyle(fineTuningList, checksToExclude);

            var checksToInclude = GetChecksIncludedFromStyle(checksExcludedInStyle, checksToExclude)
                .Where(IsNotAutoFixOrCleanup())
                .ToList();

            var checksToExcludeWithFineTuning = checksExcludedInStyle
                .Where(IsNotSetToIncludePreference())
                .Select(f => CheckTypes.GetByDisplayName(f.Key.Value))
                .Somes();

            // Tuned checks come first here, but the caller's OrderBy reorders them; a check named
            // by two tunings appears twice.
            return checksToExcludeWithFineTuning.Concat(checksToInclude);
        }

        private static Func<CheckType, bool> IsNotAutoFixOrCleanup()
        {
            return c => c != CheckTypes.AutoFix && c != CheckTypes.Cleanup;
        }

        private static IEnumerable<CheckType> GetChecksIncludedFromStyle(IEnumerable<StyleFineTuning> fineTuningList, IEnumerable<CheckType> checksToExclude)
        {
            var contentToRemove = fineTuningList.Select(f =>  CheckTypes.GetByDisplayName(f.Key.Value)).Somes();

            // Except also drops duplicate entries from the available list.
            return checksToExclude.Except(contentToRemove).ToList();
        }

        private static IEnumerable<StyleFineTuning> GetExcludedChecksFromStyle(List<StyleFineTuning> fineTuningList, List<CheckType> checksToExclude)
        {
            // Only tunings whose key names a known check type that is also in the available list
            // survive; unknown keys are ignored.
            var styles = fineTuningList.Where(f => CheckTypes.GetByDisplayName(f.Key.Value).IsSome);
            var matchingChecks = styles.Where(s =>
            {
                var option = CheckTypes.GetByDisplayName(s.Key.Value);
                return option.Match(type => checksToExclude.Contains(type), () => false);
            });
            return matchingChecks;
        }

        private static Func<StyleFineTuning, bool> IsNotSetToIncludePreference()
        {
            // Compares the tuning's stored value with the string form of the key that the check's
            // include preferences give for a fixed resource string; a key with no matching check
            // counts as not set.
            return f => CheckTypes.GetByDisplayName(f.Key.Value).Match(
                check => f.Value.Value != CheckPreferenceTypeExtensions.FromValue(check.IncludeCheckPreferences, StringResources.GetString(564429642)).Value.Key.ToString(),
                () => true);
        }

        public static List<CheckType> RemoveExcludedChecksFrom(List<CheckType> checksToInclude, List<CheckType> listOfChecks)
        {
            _log.TraceEnter(checksToInclude, listOfChecks);
            var timestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // Keeps the items of listOfChecks that also occur in checksToInclude, in
                // listOfChecks order and with its duplicates.
                var checksToRemove = listOfChecks.Where(c => checksToInclude.Contains(c)).ToList();
                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), checksToRemove);
                return checksToRemove;
            }
            catch (System.Exception exception)
            {
                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), exception);
                throw;
            }
        }
    }
}
