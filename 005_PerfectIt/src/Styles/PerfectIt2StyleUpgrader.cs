/*
 * Converts a legacy style database into current style definitions and applies them through the
 * style service. LegacyDatabaseReader supplies the styles to StyleUpgrader.Upgrade, together with
 * two lists of steps. One list holds functions on legacy Style values (a backup and a check-number
 * update); the other holds transforms on converted StyleDefinition values. The resulting
 * definitions are validated and turned into commands, which the service then applies. Each stage
 * is chained with Either.Bind, so a Failure from one stage skips the later ones and is returned as
 * the result. Exceptions are traced and rethrown.
 */
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using PerfectIt.Styles.Legacy;
using TorvoTor.PerfectIt.Styles.Transforms;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PerfectIt.Styles
{
    /// <summary>
    /// Upgrader from PerfectIt 2 styles to PerfectIt 5 styles.
    /// </summary>
    public static class PerfectIt2StyleUpgrader
    {
        #region Tracing

        private static LoggerAdapter tracer = LogManagerAdapter.GetLogger(typeof(PerfectIt2StyleUpgrader));

        #endregion Tracing

        /// <summary>
        /// Upgrade the styles in a legacy style database.
        /// </summary>
        /// <param name="dbPath">
        /// Path to the legacy style database.
        /// </param>
        /// <param name="backupPath">
        /// Path to store the backups in.
        /// </param>
        /// <returns>
        /// The result of upgrading the style.
        /// </returns>
        public static Either<Failure, Lst<StyleDefinition>> Upgrade(
            IStyleService styleService,
            string dbPath,
            string backupPath = "")
        {
            tracer.TraceEnter(
                nameof(PerfectIt2StyleUpgrader),
                null,
                new[] { nameof(styleService), nameof(dbPath), nameof(backupPath) },
                new object[] { styleService, dbPath, backupPath });

            var stopWatch = Stopwatch.GetTimestamp();
            // Declared outside the try so it can be traced and returned after it.
            Either<Failure, Lst<StyleDefinition>> result;

            // The reader and the built-in style list are passed as delegates. Reading the file and
            // calling GetBuiltInStyles(false) therefore happen only when the upgrade code invokes
            // them.
            try
            {
                // Convert style and check for errors
                Either<Failure, IEnumerable<StyleDefinition>> styles = StyleUpgrader.Upgrade(
                    () => LegacyDatabaseReader.Read(dbPath),
                    Prelude.List<Func<Style, Either<Failure, Style>>>(
                        style => StyleUpgradeHelper.BackupStyle(style, backupPath),
                        StyleUpgradeHelper.UpdateCheckNumbers),
                    Prelude.List<Func<StyleDefinition, Either<Failure, StyleDefinition>>>(
                        HeaderSettingsTransforms.Transform,
                        FineTuningMissingValueTransforms.Transform,
                        sd => StyleIdDecimalTransform.Transform(
                            () => styleService.GetBuiltInStyles(false),
                            sd)));

                // Runs only when the upgrade returned Right. The definitions are gathered into an
                // Lst and validated against StyleChecksumHelpers.BuiltInStyles before commands are
                // built.
                Either<Failure, Lst<StyleCommand>> commands = styles.Bind(
                    definitions => OldStyleImportHelpers.ValidateAndCreateCommands(
                        styleService,
                        StyleChecksumHelpers.BuiltInStyles,
                        new Lst<StyleDefinition>(definitions)));

                // The Either returned by ApplyCommands becomes the result directly. If the upgrade
                // returned Left, neither validation nor ApplyCommands runs, and that Failure
                // passes through unchanged.
                result = commands.Bind(styleCommands => styleService.ApplyCommands(styleCommands));
            }
            catch (Exception ex)
            {
                // The exception is traced as the exit value and then rethrown with a bare throw,
                // which keeps its stack trace.
                tracer.TraceLeave(
                    nameof(PerfectIt2StyleUpgrader),
                    null,
                    stopWatch,
                    Stopwatch.GetTimestamp(),
                    new[] { nameof(ex) },
                    new object[] { ex });
                throw;
            }

            // The result is logged as a single unnamed return value.
            tracer.TraceLeave(
                nameof(PerfectIt2StyleUpgrader),
                null,
                stopWatch,
                Stopwatch.GetTimestamp(),
                new string[] { null },
                new object[] { result });

            return result;
        }
    }
}
