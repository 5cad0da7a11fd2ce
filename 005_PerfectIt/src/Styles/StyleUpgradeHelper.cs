using LanguageExt;
using LanguageExt.ClassInstances;
using TorvoTor.Controls.Forms;
using TorvoTor.DataTypes;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Resources.Strings.UI.Forms;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes.SimpleTypes;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Legacy;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.PerfectIt.Styles.Legacy.PerfectIt2Transforms;
using PerfectIt.Configuration;
using PerfectIt.Helpers;
using PerfectIt.Preferences;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace PerfectIt.Styles
{
    using static LanguageExt.Prelude;

    public static partial class StyleUpgradeHelper
    {

        #region Private Constants

        /// <summary>
        /// The name of the directory to use for backing up the current styles to before upgrading them.
        /// </summary>
        private static readonly string BackupDirectory = Path.Combine(SingletonServices.LocalFolder, ".backup");

        /// <summary>
        /// The other legacy styles that we'll turn into custom styles
        /// </summary>
        private static readonly string CustomStyles = Path.Combine(SingletonServices.InstallFolder, "Styles\\PerfectIt5");

        /// <summary>
        /// The directory that stores patches to apply to the built-in style definitions.
        /// </summary>
        private static readonly string PatchesDirectory = Path.Combine(SingletonServices.InstallFolder, "Styles\\PerfectIt5");

        /// <summary>
        /// Stores the list of imported checksums for the new custom styles.
        /// </summary>
        private static readonly string StyleChecksumsFile = Path.Combine(SingletonServices.LocalFolder, "checksums.txt");

        #endregion

        #region Private Static Read-Only Fields

        private static readonly LoggerAdapter _logger =
            LogManagerAdapter.GetLogger(typeof(StyleUpgradeHelper));

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the status of the style service
        /// </summary>
        public static StyleServiceStatus Status { get; set; } = StyleServiceStatus.Unknown;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets a message for the given status.
        /// </summary>
        /// <param name="status">The status to get a message for.</param>
        /// <param name="defaultMessage">A default if there is no message for the given status code.</param>
        public static string GetMessage(this StyleServiceStatus status, string defaultMessage = "")
        {
            // Every public method traces entry and leave and logs exceptions before rethrowing, so
            // failures show up in the trace log without changing behaviour.
            _logger.TraceEnter((status, defaultMessage));
            try
            {
                // Only Upgrading and Updating have their own message. Unknown and Ready fall back
                // to defaultMessage, which is empty by default.
                var result = status switch
                {
                    StyleServiceStatus.Upgrading => StatusControlResources.StyleUpgrade_Status_Upgrading,
                    StyleServiceStatus.Updating => StatusControlResources.StyleUpgrade_Status_Updating,
                    _ => defaultMessage
                };

                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new {x});
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        /// <summary>
        /// upgrades the current style set to the PerfectIt5 style library
        /// </summary>
        public static Either<Failure, IStyleService> AutoUpgradeStyles(
            this IStyleService styleService,
            IFeaturesService featuresService,
            ILicenseModel licenseModel,
            UserPreferences preferencesService,
            IStyleImportExportService importExportService)
        {
            _logger.TraceEnter(
                (styleService, featuresService, licenseModel, preferencesService, importExportService)
            );
            try
            {
                Either<Failure, IStyleService> result;
                // Upgrade current styles to patched builtinstyles - including custom styles upgraded from previous sets
                result = styleService.UpgradeLegacyStyles(featuresService, licenseModel, preferencesService);
                // patch built-in styles
                result = result.Bind(_ => _.PatchStyles());
                // import any other custom styles
                var final = result.Bind(_ => _.ImportCustomStyles(importExportService, CustomStyles, StyleChecksumsFile));
                return final;
            }
            catch (Exception x)
            {
                _logger.TraceError(new { x });
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }



        /// <summary>
        /// Patches the built-in styles in the library.
        /// </summary>
        /// <param name="styleService">The style service.</param>
        public static Either<Failure, IStyleService> PatchStyles(this IStyleService styleService)
        {
            _logger.TraceEnter(styleService);
            try
            {
                // Runs under a status wrapper so the progress dialog shows the update while the
                // patches are applied.
                var result = ExecuteStyleUpdateProcess(() => styleService.ApplyPatchesInDirectory(PatchesDirectory));

                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new {x});
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        /// <summary>
        /// Upgrades any legacy styles to the new format.
        /// </summary>
        /// <param name="styleService">The style service.</param>
        /// <param name="featuresService">The features service.</param>
        /// <param name="licenseModel">The license model.</param>
        /// <param name="preferencesService">The preferences service.</param>
        public static Either<Failure, IStyleService> UpgradeLegacyStyles(
            this IStyleService styleService,
            IFeaturesService featuresService,
            ILicenseModel licenseModel,
            UserPreferences preferencesService)
        {
            _logger.TraceEnter((styleService, featuresService, licenseModel, preferencesService));
            try
            {
                // The backup folder is created before any upgrade runs, so it acts as the "already
                // done" marker. If an upgrade then fails, the next start-up sees the folder and
                // skips the legacy upgrade entirely.
                var result =
                    ExecuteStyleUpgradeProcess(() =>
                    {
                        // Return if there is already a backup folder.
                        if (Directory.Exists(BackupDirectory))
                            return Right<Failure, IStyleService>(styleService);

                        // create the directory so PerfectIt knows we are done
                        Directory.CreateDirectory(BackupDirectory);

                        // Binds a legacy upgrader to the shared arguments. The upgrader reads the
                        // legacy file and writes backups into BackupDirectory, and only if that
                        // succeeds are the preferences from the same source folder carried over.
                        var upgradeFrom = new Func<Func<IStyleService, string, string, Either<Failure, Lst<StyleDefinition>>>, string, string, Either<Failure, IStyleService>>(
                            (upgrader, sourceDirectory, fileName) =>
                                upgrader(
                                    styleService,
                                    Path.Combine(sourceDirectory, fileName),
                                    BackupDirectory).Bind(x =>
                                    ApplyStyleConfigurationChanges(
                                        styleService,
                                        sourceDirectory: sourceDirectory,
                                        featuresService: featuresService,
                                        licenseModel: licenseModel,
                                        preferencesService: preferencesService)));

                        // Try V4
                        var v4Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        // V4, V3 and V2 are tried newest first, and only the first legacy file
                        // found is upgraded. All three look in the LocalApplicationData folder and
                        // differ only by file name and upgrader.
                        const string v4FileName = $"Custom{TorvoTorConstants.FileExtensions.IniExtension}";
                        if (System.IO.File.Exists(Path.Combine(v4Path, v4FileName)))
                        {
                            return upgradeFrom(PerfectIt4StyleUpgrader.Upgrade, v4Path, v4FileName);
                        }

                        // Try V3
                        var v3Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        var v3FileName = SingletonServices.FeaturesService.ApplicationName + TorvoTorConstants.FileExtensions.PftExtension;
                        if (System.IO.File.Exists(Path.Combine(v3Path, v3FileName)))
                        {
                            return upgradeFrom(PerfectIt3StyleUpgrader.Upgrade, v3Path, v3FileName);
                        }

                        // Try V2
                        var v2Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        var v2FileName = SingletonServices.FeaturesService.ApplicationName + TorvoTorConstants.FileExtensions.PflExtension;
                        if (System.IO.File.Exists(Path.Combine(v2Path, v2FileName)))
                        {
                            return upgradeFrom(PerfectIt2StyleUpgrader.Upgrade, v2Path, v2FileName);
                        }

                        // Legacy not locate so return just the style service with any updates
                        return Right<Failure, IStyleService>(styleService);
                    });

                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new {x});
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Runs the given func, setting the given status first and resetting to ready afterwards.
        /// </summary>
        private static Either<Failure, T> ExecuteWithStatus<T>(StyleServiceStatus status, Func<Either<Failure, T>> func)
        {
            try
            {
                // Status is set before func runs and is reset to Ready in finally, even if func
                // throws. Any exception becomes a Left Failure, so callers never see it thrown
                // from here.
                Status = status;
                return func();
            }
            catch (Exception x)
            {
                return new Failure(x);
            }
            finally
            {
                Status = StyleServiceStatus.Ready;
            }
        }


        /// <summary>
        /// Carries the user's preferences over from the legacy settings folder, upgrading the chosen styles to their latest versions.
        /// </summary>
        private static Either<Failure, IStyleService> ApplyStyleConfigurationChanges(
            IStyleService styleService,
            string sourceDirectory,
            IFeaturesService featuresService,
            ILicenseModel licenseModel,
            UserPreferences preferencesService)
        {

            var styles = styleService.GetAvailableStyles(licenseModel.CurrentLicense.GetStyleLocks(), true, true);
            var result =
                UpgradeToPerfectIt5ApplyLatestStyleChanges(featuresService, preferencesService, styles, sourceDirectory)
                    .Map(_ =>
                    {
                        // Sets Ready here as well as in ExecuteWithStatus's finally, so status is
                        // Ready as soon as preferences are applied.
                        Status = StyleServiceStatus.Ready;
                        return styleService;
                    });

            return result;
        }

        private static Either<Failure, UserPreferences> UpgradeToPerfectIt5ApplyLatestStyleChanges(
            IFeaturesService featuresService,
            UserPreferences preferencesService,
            Lst<StyleId> styles,
            string settingsDirectory)
        {

            try
            {
                Func<StyleId, StyleId> upgradeStyleId = id => GetUpgradedStyleId(styles, id);

                // Reads the legacy preferences from the legacy source folder rather than the
                // current one, falling back to the app's default style for missing values.
                var prefs = new UserPreferences(new PreferencesRepository(settingsDirectory),
                    SingletonServices.DefaultStyle);
                prefs.Read();

                // Style ids are mapped to their newest edition, preferring the major release,
                // because the legacy ids may not exist in the new library.
                preferencesService.DefaultStyle = upgradeStyleId(prefs.DefaultStyle);
                preferencesService.CurrentStyle = upgradeStyleId(prefs.CurrentStyle);


                // Only these display and behaviour flags are copied over; other legacy preferences
                // are not carried across.
                preferencesService.BalloonHelp = prefs.BalloonHelp;
                preferencesService.FastMode = prefs.FastMode;
                preferencesService.JumpError = prefs.JumpError;
                preferencesService.JumpLocation = prefs.JumpLocation;
                preferencesService.RevMode = prefs.RevMode;
                preferencesService.RevisionsModeWarning = prefs.RevisionsModeWarning;

                return preferencesService;

            }
            catch (Exception x)
            {
                return new Failure(x);
            }
        }

        /// <summary>
        /// Gets the latest version of a style, preferring its major release if there is one.
        /// </summary>
        public static StyleId GetUpgradedStyleId(Lst<StyleId> styles, StyleId id)
        {
            _logger.TraceEnter((styles, id));
            try { 
                // A major release is a style with the same name plus MajorReleaseSymbol and the
                // same edition. It wins over any other edition.
                var majorRelease = styles.Find(e => e.Name == id.Name + TorvoTorConstants.Styles.MajorReleaseSymbol && e.Edition == id.Edition);
                var nonMajorRelease = styles.Filter(x => x.Name == id.Name);

                // try and select the major release, if not use nonmajor and if none of those - use the id we started with
                var result = majorRelease.IfNone(nonMajorRelease.Fold(id, (@out, x) => x.Edition > @out.Edition ? x : @out));

                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new { x });
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        public static Either<Failure, Style> BackupStyle(Style style, string backupPath)
        {
            _logger.TraceEnter((style, backupPath));

            try
            {
                // Creates the backup folder on demand, since callers may pass a path that does not
                // exist yet.
                if (!Directory.Exists(backupPath))
                    Directory.CreateDirectory(backupPath);

                var result = TorvoTor.PerfectIt.Styles.Legacy.BackupStyleTransform.BackupStyle(style, backupPath);
                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new { x });
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        public static Either<Failure, StyleDefinition> BackupStyle(StyleDefinition style, string backupPath)
        {
            _logger.TraceEnter((style, backupPath));

            try
            {
                if (!Directory.Exists(backupPath))
                    Directory.CreateDirectory(backupPath);

                var result = TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt4.Transforms.BackupStyleTransform.BackupStyle(style, backupPath);
                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new { x });
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        public static Either<Failure, Style> UpdateCheckNumbers(Style style)
        {
            _logger.TraceEnter(style);
            try {
                var result = UpdateCheckNumbersTransform.Update(style, ConvertFromPerfectItTwoCheckTypeToPerfectIt5CheckId, () =>
                {

                    var spuriousPunctuation = new PunctuationSigns();

                    // Check 19 with the bespoke options of PunctuationSigns(19, 0) is supplied to
                    // the transform as an extra check.
                    return (19, spuriousPunctuation.BespokeOptions(19, 0));
                });
                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new { x });
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }




        /// <summary>
        /// Convert the checktype from a string into an int
        /// </summary>
        private static int ConvertFromPerfectItTwoCheckTypeToPerfectIt5CheckId(string code)
        {
            var id = TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes.GetByDisplayName(code);

            // A display name that is unknown, or whose Id does not parse as an integer, maps to
            // -1.
            return id.Bind(x => parseInt(x.Id.Value)).IfNone(-1);
        }

        /// <summary>
        /// Keeps the progress dialog up to date while styles are being upgraded or updated, hiding it once they are done.
        /// </summary>
        /// <param name="dispatcher">The dispatcher of the dialog's thread.</param>
        /// <param name="progressDialog">The progress dialog.</param>
        public static void CheckStyleUpgradeProgress(Dispatcher dispatcher, WaitForm progressDialog)
        {
            _logger.TraceEnter((dispatcher, progressDialog));
            try
            {
                // Invoke runs the check synchronously on the dialog's thread, because the form may
                // only be touched there.
                dispatcher.Invoke(new Action(SafeCheckStyleUpgradeProgress));

                void SafeCheckStyleUpgradeProgress()
                {
                    // A null dialog ends the polling loop without scheduling another check.
                    if (progressDialog == null)
                        return;

                    // hide it if there's no upgrade or update going on
                    if (Status != StyleServiceStatus.Upgrading && Status != StyleServiceStatus.Updating)
                    {
                        progressDialog.Hide();
                        return;
                    }

                    // Force WaitForm to refresh image and progress
                    switch (Status)
                    {
                        case StyleServiceStatus.Upgrading:
                            progressDialog.AddInstruction(
                                PerfectIt.Configuration.SingletonServices.FeaturesService.ApplicationName +
                                StatusControlResources.StyleUpgrade_Status_Upgrading_Part_Two,
                                string.Empty
                            );
                            break;
                        case StyleServiceStatus.Updating:
                            progressDialog.AddInstruction(
                                PerfectIt.Configuration.SingletonServices.FeaturesService.ApplicationName +
                                StatusControlResources.StyleUpgrade_Status_Updating_Part_Two,
                                string.Empty
                            );
                            break;
                    }

                    // Adds one progress step per three-second tick, so progress shows elapsed
                    // time, not real completion.
                    progressDialog.AddToProgress(1);
                    progressDialog.Refresh();

                    // Re-schedules itself every three seconds from a pool thread and goes back
                    // through the dispatcher each time. The loop stops only when Status leaves
                    // Upgrading/Updating and the dialog is hidden, or when the dialog is null.
                    Task.Delay(TimeSpan.FromSeconds(3)).ContinueWith(x => CheckStyleUpgradeProgress(dispatcher, progressDialog));
                }

            }
            catch (Exception x)
            {
                _logger.TraceError(new { x });
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        /// <summary>
        /// Import all PerfectItStyle styles from a given directory
        /// </summary>
        public static Either<Failure, IStyleService> ImportCustomStyles(
            this IStyleService styleService,
            IStyleImportExportService importExportService,
            string stylesToImportFolder,
            string importedChecksumsFile)
        {
            _logger.TraceEnter((styleService, importExportService, stylesToImportFolder, importedChecksumsFile));
            try
            {
                // A missing import folder is not an error; the service is returned unchanged and
                // no status change happens.
                var result =  Directory.Exists(stylesToImportFolder)
                ? ExecuteStyleUpgradeProcess(() => {
                    // Styles whose checksums are already recorded are expected to be skipped by
                    // the import. This is what makes the bundled custom styles import only once.
                    var importedChecksums = GetImportedChecksums(importedChecksumsFile);

                    var res = importExportService.ImportAndAddStylesFromDirectory(
                            styleService,
                            importedChecksums,
                            stylesToImportFolder
                    );

                    return res.Map(x =>
                    {
                        // Rewrites the whole checksum file with the set returned by the import,
                        // and only when the import succeeds. On failure the old file is left, so
                        // the next run retries.
                        StoreImportedChecksums(importedChecksumsFile, x.Item2);

                        return x.Item1;
                    });
                })
                : Right<Failure, IStyleService>(styleService);

                return result;
            }
            catch (Exception x)
            {
                _logger.TraceError(new {x});
                throw;
            }
            finally
            {
                _logger.TraceLeave();
            }
        }

        private static Seq<PftChecksum> GetImportedChecksums(string checksumsFile)
        {
            // A null, empty or missing checksum file means nothing has been imported yet, so every
            // style in the folder is a candidate.
            if (string.IsNullOrEmpty(checksumsFile) || !System.IO.File.Exists(checksumsFile))
                return LanguageExt.Seq<PftChecksum>.Empty;


            // Each line of the file is one checksum, matching the format that
            // StoreImportedChecksums writes.
            var checksums = System.IO.File.ReadAllLines(checksumsFile)
                .Map(PftChecksum.New)
                .ToSeq();
            return checksums;
        }

        private static void StoreImportedChecksums(string checksumsFile, Seq<PftChecksum> checksums)
        {
            // An empty path disables checksum tracking instead of throwing.
            if (string.IsNullOrEmpty(checksumsFile))
                return;

            System.IO.File.WriteAllLines(checksumsFile, checksums.Map(x => x.Value));
        }

        #endregion

        #region Enums

        /// <summary>
        /// Represents the current state of the style service with respect to importing and upgrading styles.
        /// </summary>
        public enum StyleServiceStatus
        {
            /// <summary>
            /// Use when the service is new and the status of the imports has not been determined.
            /// </summary>
            Unknown,

            /// <summary>
            /// Use when the service is busy importing and/or upgrading styles from a version of PerfectIt built on the PerfectIt5 style system or earlier versions.
            /// </summary>
            Upgrading,

            /// <summary>
            /// Use to indicate that the styles are being or have been patched with
            /// latest changes and need to be re-imported into the style library.
            /// </summary>
            Updating,

            /// <summary>
            /// Use when the style service is ready for normal use.
            /// </summary>
            Ready
        }

        #endregion

    }
}
