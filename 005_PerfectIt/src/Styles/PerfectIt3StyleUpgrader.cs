using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.PerfectIt.Styles.Transforms;
using LanguageExt;
using PerfectIt.Styles.Legacy;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TorvoTor.PerfectIt.Styles.Helpers;

namespace PerfectIt.Styles
{
    /// <summary>
    /// Upgrader from PerfectIt 3 styles to PerfectIt 5 styles.
    /// </summary>
    public static class PerfectIt3StyleUpgrader
    {
        #region Tracing

        private static LoggerAdapter tracer = LogManagerAdapter.GetLogger(typeof(PerfectIt3StyleUpgrader));

        #endregion Tracing

        /// <summary>
        /// Upgrade a from V3 to V5.
        /// </summary>
        /// <param name="styleService">
        /// The style service where any style related checks will be performed.
        /// </param>
        /// <param name="dbPath">
        /// Path to the v3 style database.
        /// </param>
        /// <param name="backupPath">
        /// Optional. When provided, the original style will be backup to this folder during the import process.
        /// </param>
        /// <returns>
        /// The result of upgrading the style.
        /// </returns>
        public static Either<Failure, Lst<StyleDefinition>> Upgrade(
            IStyleService styleService,
            string dbPath,
            string backupPath = "")
        {
            // Same pipeline as PerfectIt2StyleUpgrader, but check numbers are not updated here.
            tracer.TraceEnter(
                nameof(PerfectIt3StyleUpgrader),
                null,
                new[] { nameof(styleService), nameof(dbPath), nameof(backupPath) },
                new object[] { styleService, dbPath, backupPath });

            var stopWatch = Stopwatch.GetTimestamp();
            Either<Failure, Lst<StyleDefinition>> result;

            try
            {
                // Convert style and check for errors
                Either<Failure, IEnumerable<StyleDefinition>> sa = StyleUpgrader.Upgrade(
                    () => LegacyDatabaseReader.Read(dbPath),
                    Prelude.List<Func<Style, Either<Failure, Style>>>(
                        style => StyleUpgradeHelper.BackupStyle(style, backupPath)),
                    Prelude.List<Func<StyleDefinition, Either<Failure, StyleDefinition>>>(
                        HeaderSettingsTransforms.Transform,
                        FineTuningMissingValueTransforms.Transform,
                        sd => StyleIdDecimalTransform.Transform(
                            () => styleService.GetBuiltInStyles(false),
                            sd)));

                // Freeze turns the sequence into a list, so validation and the commands it builds
                // work from one fixed set of definitions.
                Either<Failure, Lst<StyleCommand>> commands = sa.Bind(styles =>
                    OldStyleImportHelpers.ValidateAndCreateCommands(styleService, StyleChecksumHelpers.BuiltInStyles,
                        styles.Freeze()));

                // The style store is changed only when reading, conversion and validation all
                // succeeded; otherwise the first Failure is returned and nothing is applied.
                result = commands.Bind(styleCommands => styleService.ApplyCommands(styleCommands));
            }
            catch (Exception ex)
            {
                tracer.TraceLeave(
                    nameof(PerfectIt3StyleUpgrader),
                    null,
                    stopWatch,
                    Stopwatch.GetTimestamp(),
                    new[] { nameof(ex) },
                    new object[] { ex });
                // Exceptions are rethrown after tracing; they are not turned into Failure values.
                throw;
            }

            // The returned Either is logged whether it holds the imported definitions or a
            // Failure.
            tracer.TraceLeave(
                nameof(PerfectIt3StyleUpgrader),
                null,
                stopWatch,
                Stopwatch.GetTimestamp(),
                new string[] { null },
                new object[] { result });

            return result;
        }
    }
}
