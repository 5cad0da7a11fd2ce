/*
 * Upgrades styles from an old database file: the styles are read from dbPath, each one is passed
 * through a backup step and two transforms, and the results are validated into commands against
 * the style service and the built-in styles. The commands are then processed into the final
 * result. Each stage is chained with Either.Bind, so a Failure skips all later stages and is
 * returned as is.
 */
using System;
using System.Diagnostics;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Database.PerfectIt4.Helpers;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Transforms;
using LanguageExt;

namespace PerfectIt.Styles
{
    /// <summary>
    /// Package for upgrading an old database to the new style format.
    /// </summary>
    public static class PerfectIt4StyleUpgrader
    {
        private static LoggerAdapter Log = LogManagerAdapter.GetLogger(typeof(PerfectIt4StyleUpgrader));

        /// <summary>
        /// Upgrade styles.
        /// </summary>
        /// <returns>List of upgraded styles.</returns>
        public static Either<Failure, Lst<StyleDefinition>> Upgrade(IStyleService styleService, string dbPath, string backupPath = "")
        {
            Log.TraceEnter(nameof(Upgrade), null,
                new[] { nameof(styleService), nameof(dbPath), nameof(backupPath) },
                new object[] { styleService, dbPath, backupPath });
            // The start is taken before the try so both exit traces can report elapsed time.
            long startTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // The database read is passed as a deferred function, and the per-style steps are
                // listed in order: backup to backupPath, then the parent checksum update, then the
                // consistency-check conversion.
                var res = StyleUpgrader.Upgrade(
                    ()=>
                        DatabaseReader.Read(dbPath)
                        , Prelude.List<Func<StyleDefinition, Either<Failure, StyleDefinition>>>(
                            sty=>StyleUpgradeHelper.BackupStyle(sty, backupPath),
                            UpdateParentLegacyChecksumTransform.Transform,
                            UpdateOldCheckConsistencyToNewTransform.Transform
                ))
                        .Bind(stys => OldStyleImportHelpers.ValidateAndCreateCommands(
                            styleService,
                            StyleChecksumHelpers.BuiltInStyles,
                            new Lst<StyleDefinition>(stys))
                        );
                // Processing runs only when validation produced commands.
                var ret = res.Bind(StyleProcessPipeline.ProcessCommandsAndCreateResult);
                Log.TraceLeave(nameof(Upgrade), null, startTimestamp, Stopwatch.GetTimestamp(),
                    new string[] { null },
                    new object[] { ret });
                return ret;
            }
            catch (Exception exception)
            {
                Log.TraceLeave(nameof(Upgrade), null, startTimestamp, Stopwatch.GetTimestamp(),
                    new[] { nameof(exception) },
                    new object[] { exception });
                // A bare throw rethrows the logged exception with its stack trace intact.
                throw;
            }
        }
    }
}
