/*
 * Acts as the program-wide service locator. Each service is held in a static Lazy<T>, built on
 * first access of its public property, and then returned as the same instance. Factories reach
 * other services through their properties, so one first read can build a chain:
 * PftImportExportService, for example, builds all three XML/database style serializers and the
 * logger. Several factories first seed files from the install folder's Configuration-Files
 * directory into the per-user local folder through CopyLatestDatabase, which never overwrites an
 * existing copy. Because the factories run only on first access, they may refer to fields declared
 * further down.
 */
namespace PerfectIt.Configuration
{
    using TorvoTor.Logging;
    using TorvoTor.Licensing.Core;
    using TorvoTor.Licensing.Core.Repositories;
    using TorvoTor.PerfectIt.Core;
    using TorvoTor.PerfectIt.Styles;
    using TorvoTor.Spelling;
    using LanguageExt;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using TorvoTor.PerfectIt.Styles.Database.PerfectIt5;
    using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt3;
    using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt4;
    using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5;
    using TorvoTor.PerfectIt.Styles.Serialization.Csv;
    using PerfectIt.Styles;
    using TorvoTor.PerfectIt.Styles.Transforms;
    using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
    using TorvoTor.PerfectIt.DataTypes.Styles;
    using TorvoTor.DataTypes;
    using TorvoTor.PerfectIt.Styles.Combiners;
    using PerfectIt.Preferences;
    using PerfectIt.Licensing;
    using PerfectIt.Helpers;
    using PerfectIt.Properties;
    using static LanguageExt.Prelude;
    using StyleTransform = TorvoTor.PerfectIt.Styles.StyleImportExportService.StyleTransform;
    using Combiner = TorvoTor.PerfectIt.Styles.StyleCombiner.Combiner;
    using Help = TorvoTor.HelpService.HelpService;

    public static class SingletonServices
    {
        /// <summary>
        /// Also used as the folder name under local application data and as the registry name for
        /// licence storage.
        /// </summary>
        public static readonly string ProductName = "PerfectIt";

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs each factory at most once, even under concurrent
        /// first access, so each service here is a single shared instance.
        /// </summary>
        private static readonly Lazy<ILoggerService> logger = new Lazy<ILoggerService>(() => new TorvoTor.Logging.NLog.MemoryLoggerService());

        private static readonly Lazy<ISpellingService> spellingService = new Lazy<ISpellingService>(() => new TorvoTor.Spelling.NetSpell.SpellingService(DictionaryFolder()));

        private static readonly Lazy<ILicenseRegistration> licenseRegistrationService = new Lazy<ILicenseRegistration>(() =>
        {
            // CodeBase is a URI, so it is passed through UriBuilder to get a path and through
            // UnescapeDataString to turn escapes such as %20 back into characters before the
            // directory is taken.
            var installFolder = Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path));

            // Licence storage is given two repositories: the registry under ProductName and a file
            // in the install folder.
            var registration = new Registration(
                        Logger,
                        new RegistryLicenseStorageRepository(Logger, SingletonServices.ProductName),
                        new FileLicenseStorageRepository(Logger, installFolder));
            // A registry repository under the "PerfectIt3" name is handed to UpgradeLicense before
            // the registration is returned, so this step runs on the first access to
            // LicenseRegistrationService.
            registration.UpgradeLicense(new RegistryLicenseStorageRepository(Logger, "PerfectIt3"));

            return registration;
        });

        private static readonly Lazy<LicenseDataModel> licenseModel = new Lazy<LicenseDataModel>(() => new LicenseDataModel());

        private static readonly Lazy<ILicenseActivationService> licenseActivationService = new Lazy<ILicenseActivationService>(() => new LicenseActivationService(Logger));

        /// <summary>
        /// Resolves to the current user's local application data folder plus ProductName, for
        /// example ...\AppData\Local\PerfectIt.
        /// </summary>
        public static string LocalFolder => Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                ProductName);

        private static readonly Lazy<IStyleService> styleService = new Lazy<IStyleService>(() => new StyleService(StyleRepository));

        /// <summary>
        /// On first use, copies the bundled style database into LocalFolder itself (not its
        /// Configuration-Files subfolder) and then opens that local copy. A later install does not
        /// replace a local file that already exists.
        /// </summary>
        private static readonly Lazy<IStyleRepository> styleRepositoryService = new Lazy<IStyleRepository>(() =>
        {
            var styleDatabaseFilename = "PerfectItStyles.database.sqlite";
            var installedStyleDatabaseFilePath = Path.Combine(InstallFolder, "Configuration-Files");

            CopyLatestDatabase(installedStyleDatabaseFilePath, LocalFolder, styleDatabaseFilename);

            return new StyleEventSqlLiteRepository(Path.Combine(LocalFolder, styleDatabaseFilename));
        });

        private static bool styleDbCopied { get; set; } = false;

        /// <summary>
        /// Rebuilt from the saved DefaultStyle setting on every read, so a changed setting is
        /// picked up by the next caller.
        /// </summary>
        public static TorvoTor.PerfectIt.DataTypes.Styles.StyleId DefaultStyle => TorvoTor.PerfectIt.DataTypes.Styles.StyleId.New(Settings.Default.DefaultStyle);
        public static TorvoTor.PerfectIt.DataTypes.Styles.StyleId DefaultMyStyle => TorvoTor.PerfectIt.DataTypes.Styles.StyleId.New(StyleListHelper.MyStyleName);

        /// <summary>
        /// Uses the same URI-to-path conversion as the licence factory, but starts from the
        /// assembly that defines SingletonServices rather than the executing one.
        /// </summary>
        public static string InstallFolder => Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetAssembly(typeof(SingletonServices)).CodeBase).Path));

        public static ILicenseRegistration LicenseRegistrationService => licenseRegistrationService.Value;

        public static LicenseDataModel LicenseModel => licenseModel.Value;

        public static ILicenseActivationService LicenseActivationService => licenseActivationService.Value;

        public static IFeaturesService FeaturesService => featuresService.Value;

        private static readonly Lazy<IFeaturesService> featuresService = new Lazy<IFeaturesService>(() => new ProFeaturesService());

        public static ILoggerService Logger => logger.Value;

        public static ISpellingService SpellingService => spellingService.Value;

        public static IStyleRepository StyleRepository => styleRepositoryService.Value;

        public static bool StyleDbCopied { get => styleDbCopied; set => styleDbCopied = value; }

        public static IStyleSerializer PerfectIt3StyleSerializer => perfectIt3StyleSerializer.Value;

        public static IStyleSerializer PerfectIt4StyleSerializer => perfectIt4StyleSerializer.Value;

        public static IStyleSerializer PerfectIt5StyleSerializer => perfectIt5StyleSerializer.Value;

        public static IStyleSerializer CsvStyleSerializer => csvStyleSerializer.Value;

        public static IStyleService StyleService => styleService.Value;

        /// <summary>
        /// A plain static field set during class initialisation. The import/export factories read
        /// it only later, so it is already populated when they run.
        /// </summary>
        private static readonly Lst<StyleTransform> StyleTransforms = List<StyleTransform>(
            ZeroUniqueIdTransform.Transform,
            DuplicateUniqueIdTransform.Transform,
            UpdateParentLegacyChecksumTransform.Transform,
            UpdateOldCheckConsistencyToNewTransform.Transform);

        /// <summary>
        /// The PerfectIt 5, 4 and 3 serializers are supplied for import in that order, and
        /// PerfectIt 5 is the exporter. Reading this service therefore builds all three
        /// serializers.
        /// </summary>
        private static readonly Lazy<IStyleImportExportService> styleImportExportService =
            new Lazy<IStyleImportExportService>(() => new StyleImportExportService(
            ImportFunc: List(PerfectIt5StyleSerializer, PerfectIt4StyleSerializer, PerfectIt3StyleSerializer),
            Exporter: PerfectIt5StyleSerializer,
            StyleTransforms));

        /// <summary>
        /// Uses the same transforms and the PerfectIt 5 exporter, but CSV is the only import
        /// serializer.
        /// </summary>
        private static readonly Lazy<IStyleImportExportService> styleImportExportServiceCsv =
            new Lazy<IStyleImportExportService>(() => new StyleImportExportService(
            ImportFunc: List(CsvStyleSerializer),
            Exporter: PerfectIt5StyleSerializer,
            StyleTransforms));

        /// <summary>
        /// Seeds ImportOptions.xml into LocalFolder/Configuration-Files but passes LocalFolder
        /// itself to the serializer. Style-level changes go through UpdateCheckNumbers, and
        /// definition-level changes go through the header and fine-tuning transforms.
        /// </summary>
        private static readonly Lazy<IStyleSerializer> perfectIt3StyleSerializer =
            new Lazy<IStyleSerializer>(() =>
            {
                var installedStyleSourceFilePath = Path.Combine(InstallFolder, "Configuration-Files");
                var mydocLocation = Path.Combine(LocalFolder, "Configuration-Files");

                CopyLatestDatabase(installedStyleSourceFilePath, mydocLocation, "ImportOptions.xml");

                return new PerfectIt3StyleSerializer(
                    LocalFolder,
                    List<Func<Style, Either<Failure, Style>>>(
                        StyleUpgradeHelper.UpdateCheckNumbers),
                    List<Func<StyleDefinition, Either<Failure, StyleDefinition>>>(
                        HeaderSettingsTransforms.Transform,
                        FineTuningMissingValueTransforms.Transform));
            });

        /// <summary>
        /// Seeds OldStyles.sqlite and supplies no definition transforms.
        /// </summary>
        private static readonly Lazy<IStyleSerializer> perfectIt4StyleSerializer =
            new Lazy<IStyleSerializer>(() =>
            {
                var installedStyleSourceFilePath = Path.Combine(InstallFolder, "Configuration-Files");
                var mydocLocation = Path.Combine(LocalFolder, "Configuration-Files");

                CopyLatestDatabase(installedStyleSourceFilePath, mydocLocation, "OldStyles.sqlite");

                return new PerfectIt4StyleSerializer(LocalFolder,
                                                     Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>>.Empty);
            });

        /// <summary>
        /// Seeds NewStyles.sqlite. As with PerfectIt 4, the transform list is empty.
        /// </summary>
        private static readonly Lazy<IStyleSerializer> perfectIt5StyleSerializer =
            new Lazy<IStyleSerializer>(() =>
            {
                var installedStyleSourceFilePath = Path.Combine(InstallFolder, "Configuration-Files");
                var mydocLocation = Path.Combine(LocalFolder, "Configuration-Files");

                CopyLatestDatabase(installedStyleSourceFilePath, mydocLocation, "NewStyles.sqlite");

                return new PerfectIt5StyleSerializer(LocalFolder,
                                                     Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>>.Empty);
            });

        private static readonly Lazy<IStyleSerializer> csvStyleSerializer =
            new Lazy<IStyleSerializer>(() => new CsvStyleSerializer());


        public static IStyleImportExportService PftImportExportService => styleImportExportService.Value;

        public static IStyleImportExportService CsvImportExportService => styleImportExportServiceCsv.Value;

        private static readonly Lazy<IPreferencesRepository> userPreferencesRepository = new Lazy<IPreferencesRepository>(() => new PreferencesRepository(LocalFolder));

        public static IPreferencesRepository UserPreferencesRepository => userPreferencesRepository.Value;

        /// <summary>
        /// Builds preferences with DefaultStyle passed to the constructor and reads them from the
        /// repository once, on first request. Later accesses reuse the same object.
        /// </summary>
        private static readonly Lazy<UserPreferences> userPreferences = new Lazy<UserPreferences>(() => { var up = new UserPreferences(UserPreferencesRepository, DefaultStyle); up.Read(); return up; });

        /// <summary>
        /// Seven combiners in a fixed order, built once and then shared.
        /// </summary>
        private static readonly Lazy<Lst<Combiner>> styleCombiners = new Lazy<Lst<Combiner>>(() => List<Combiner>(StyleChoicesCombiner.Combine
                                                                                       , StyleOptionsCombiner.Combine
                                                                                       , StyleCustomOptionsCombiner.Combine
                                                                                       , StyleFineTuningsCombiner.Combine
                                                                                       , StyleGlobalSettingsCombiner.Combine
                                                                                       , StyleCustomChecksCombiner.Combine
                                                                                       , StyleBrandingCombiner.Combine));

        public static UserPreferences UserPreferencesService => userPreferences.Value;

        public static Lst<Combiner> StyleCombiners => styleCombiners.Value;

        /// <summary>
        /// Help links are opened through Process.Start. The base URI is parsed from the DocsUrl
        /// setting when the service is first built, so a malformed setting throws at that first
        /// access.
        /// </summary>
        private static readonly Lazy<Help> helpService = new Lazy<Help>(() => new TorvoTor.HelpService.HelpService(new Uri(Settings.Default.DocsUrl), (string url) => System.Diagnostics.Process.Start(url)));

        public static Help Help => helpService.Value;

        /// <summary>
        /// Resolves &lt;assembly folder&gt;\Configuration-Files\Dictionary-Files. For example,
        /// C:\App\PerfectIt.dll gives C:\App\Configuration-Files\Dictionary-Files.
        /// </summary>
        private static string DictionaryFolder()
        {
            var installFolder = Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path));
            installFolder = Path.Combine(installFolder, "Configuration-Files");
            return Path.Combine(installFolder, "Dictionary-Files");
        }

        /// <summary>
        /// Copies one file from installFolder into mydocLocation only when no copy exists there
        /// yet, and returns true only when a copy was made. Any exception, such as a missing source
        /// file or denied access, is caught and reported as false, so callers continue with
        /// whatever file is present.
        /// </summary>
        private static bool CopyLatestDatabase(string installFolder, string mydocLocation, string licenseStorageFilename)
        {
            try
            {

                // The target folder is created before any other check, so it exists afterwards
                // even when nothing is copied.
                if (!Directory.Exists(mydocLocation))
                {
                    Directory.CreateDirectory(mydocLocation);
                }

                string myAppDataFileName = Path.Combine(mydocLocation, licenseStorageFilename);

                // An existing local file is never overwritten, so a copy already in the local
                // folder is left as it is.
                if (File.Exists(myAppDataFileName)) return false;

                // A null or empty source folder ends the call without copying.
                if (string.IsNullOrEmpty(installFolder)) return false;

                string installDb = Path.Combine(installFolder, licenseStorageFilename);

                Logger.LogInfo($"Attempting to copy over newest {licenseStorageFilename} file...");

                // If the source file does not exist, this throws and the catch returns false.
                File.Copy(installDb, myAppDataFileName);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
