using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using TorvoTor.Controls;
using TorvoTor.Controls.Forms;
using TorvoTor.Controls.Utilities;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.Logging.NLog;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using LanguageExt;
using PerfectIt.Configuration;
using PerfectIt.ExceptionHandling;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using PerfectIt.Preferences;
using PerfectIt.Properties;
using PerfectIt.Services;
using PerfectIt.Styles;
using PerfectIt.Utilities;
using TracerAttributes;
using Tracer = TorvoTor.Logging.NLog.Tracer;

namespace PerfectIt
{
    [ComVisible(true)]
    [TraceOn(TraceTarget.Private)]
    [Guid("B65CAD9D-F572-4BD9-9FF1-CBE8AF9FB67D")]
    [ProgId("TorvoTorPerfectItWordHarness.AddinModule")]
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Set only when the Trace.Enable file exists; LogStartupStatus writes nothing otherwise.
        /// </summary>
        private bool _LogToFile;
        private FileLoggerService _Logger;

        public bool AdvancedTraceLogging { get; set; }

        private Microsoft.Office.Interop.Word._Document _Document;

        private CustomHook               _WordHook;
        private AsyncDispatcher          _WordAsyncDispatcher;
        private Dispatcher               _UiDispatcher;
        /// <summary>
        /// Class name of the main Word window, used to find window handles for the task panes.
        /// </summary>
        public static string             WordWindowClassName = "OpusApp";
        /// <summary>
        /// Task started in AddinInitialize that loads the licensed styles; callers can await it
        /// through LoadingStyles.
        /// </summary>
        private Task                     _LoadingStyles;

        /// <summary>
        /// Toggled with F6; while true, key presses are routed to the visible task pane.
        /// </summary>
        internal bool IsKeyboardNavigating;
        internal bool IsHighlightingEnabled;
        /// <summary>
        /// Counts calls to ManageRibbonState that found a disposed pane; after more than four, the
        /// disposed pane is used anyway.
        /// </summary>
        int Retry = 0;
        /// <summary>
        /// Set after a start attempt, so the ManageRibbonState fallback runs StartPerfectIt at most
        /// once; the ribbon handlers clear it to allow another start.
        /// </summary>
        bool PerfectItStarted = false;

        /// <summary>
        /// Created once, on the first close attempt that happens during a style upgrade, and reused
        /// afterwards.
        /// </summary>
        WaitForm waitForm;
        #region Add-in Express automatic code

        // Required by Add-in Express - do not modify
        // the methods within this region

        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        [System.Runtime.InteropServices.ComRegisterFunctionAttribute()]
        public static void AddinRegister(System.Type t)
        {
            ADXRegister(t);
        }

        [System.Runtime.InteropServices.ComUnregisterFunctionAttribute()]
        public static void AddinUnregister(System.Type t)
        {
            ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }
        #endregion

        /// <summary>
        /// Raised from the window hook when a destroyed window has the class name checked in
        /// OnWordCallback.
        /// </summary>
        public event Action<object, IntPtr> WorkbookClosed;

        public static AddinModule CurrentInstance
        {
            // Null when the current Add-in Express module is not of this type.
            get { return AddinExpress.MSO.ADXAddinModule.CurrentInstance as AddinModule; }
        }

        public Microsoft.Office.Interop.Word._Application WordApp
        {
            // Null when the host is not a Word application; Application_Exit relies on that to
            // detect that Word has gone.
            get { return HostApplication as Microsoft.Office.Interop.Word._Application; }
        }

        public Task LoadingStyles
        {
            get { return _LoadingStyles; }
            private set { _LoadingStyles = value; }
        }

        #region AddinStartup

        /// <summary>
        /// The order matters here: logging and tracing are set up first so startup steps can be
        /// logged, and the components must exist before their captions and images are set.
        /// </summary>
        public AddinModule()
        {
            string logSetting;

            // check for file logging setting
            logSetting = Path.Combine(SingletonServices.LocalFolder, "Trace.Enable");

            // File logging is switched on only by the presence of this file, which is also used as
            // the log target.
            if (File.Exists(logSetting))
            {
                _LogToFile = true;
                _Logger = new FileLoggerService(logSetting);

                LogStartupStatus("Logging mode is active");
            }

            AdvancedTraceLogging = SetTraceUseOfAdvancedLogging();

            System.Windows.Forms.Application.EnableVisualStyles();

            // Must run before any ribbon control is touched, since the controls are created here.
            InitializeAddInExpressComponents();

            // Display version in the ribbon captions
            globalGroup.Caption = VersionHelper.NameWithShortVersion;
            PerfectItOwnRibbon.Caption = VersionHelper.NameWithShortVersion;
            perfectItCheckGroup.Caption = VersionHelper.NameWithShortVersion;

            AddinName = VersionHelper.NameWithShortVersion;

            SetRibbonImages();
            // Subscribing after SetRibbonImages means a colour change can re-theme the panes, but
            // the ribbon images set here are not refreshed.
            OfficeColorSchemeChanged += OnOfficeColorSchemeChanged;
        }

        #region Tracing

        /// <summary>
        /// Sets the trace level from the persisted user setting and initializes
        /// the file trace
        /// </summary>
        /// <returns>The result of initializing the file trace</returns>
        private static bool SetTraceUseOfAdvancedLogging()
        {
            // Since the PerfectIt settings have not been loaded yet, read
            // the level value directly from the user settings
            int level = Settings.Default.TraceLevel;

            // Only Verbose, Info and Error are recognised; any other stored value, including 0
            // when nothing was set, falls back to Info.
            Tracer.TracerLevel newLevel;

            switch (level)
            {
                case (int)Tracer.TracerLevel.Verbose:
                {
                    newLevel = Tracer.TracerLevel.Verbose;
                    break;
                }
                case (int)Tracer.TracerLevel.Info:
                {
                    newLevel = Tracer.TracerLevel.Info;
                    break;
                }
                case (int)Tracer.TracerLevel.Error:
                {
                    newLevel = Tracer.TracerLevel.Error;
                    break;
                }
                default:
                {
                    newLevel = Tracer.TracerLevel.Info;
                    break;
                }
            }

            // This is set before the file trace is initialised, so the first trace entries already
            // use the stored level.
            Tracer.TracerConfiguration.Level = newLevel;

            string traceDirectoryPath = Path.Combine(SingletonServices.LocalFolder, "Logs");

            // The result becomes AdvancedTraceLogging.
            return TracerUtils.InitializeFileTrace(traceDirectoryPath);
        }

        #endregion

        /// <summary>
        /// Starts the task the style load and perform an action on completion
        /// </summary>
        /// <returns>A task which when completed indicates licensed styles are loaded</returns>
        public Task LoadStylesAndExitIfWordIsClosed()
        {
            // Loading runs on a pool thread, so anything here that touches the UI must go through
            // _UiDispatcher.
            return Task
                .Run(() =>
                {
                    // Map runs only when loading succeeds; on a failure the licence fields are
                    // left unchanged and the essentials are not loaded.
                    LoadingService.Initialize(SingletonServices.StyleService, SingletonServices.LicenseRegistrationService, SingletonServices.LicenseModel, false)
                        .Map(loaded =>
                        {
                            // The fields are copied one by one into the shared model, so objects
                            // holding that model see the loaded values.
                            SingletonServices.LicenseModel.CurrentLicense = loaded.Item1.CurrentLicense;
                            SingletonServices.LicenseModel.Trial = loaded.Item1.Trial;
                            SingletonServices.LicenseModel.IsRegistered = loaded.Item1.IsRegistered;
                            SingletonServices.LicenseModel.TrialValid = loaded.Item1.TrialValid;
                            SingletonServices.LicenseModel.TrialInstalled = loaded.Item1.TrialInstalled;
                            LoadEssentialsAfterLoadingStyles(SingletonServices.LicenseModel);
                            return Unit.Default;
                        });
                })
                .ContinueWith(t => Application_Exit());
        }

        /// <summary>
        /// If the Word App is no longer available, the application exits
        /// </summary>
        private void Application_Exit()
        {
            // Without a host application nothing keeps the process in use, so it is ended with
            // exit code 0.
            if (WordApp == null)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Upgrades the styles if needed and then loads the remaining components.
        /// If the upgrade fails, the user is informed.
        /// </summary>
        /// <param name="licenseModel">The Model holding all information about the license status</param>
        private void LoadEssentialsAfterLoadingStyles(LicenseDataModel licenseModel)
        {
            var userPreferencesService = SingletonServices.UserPreferencesService;
            var featuresService = SingletonServices.FeaturesService;
            var styleImportExportService = SingletonServices.PftImportExportService;
            var styleService = SingletonServices.StyleService;

            // Any failure comes back as a value rather than as an exception.
            var stylesResultOrFailure = StyleUpgradeHelper.AutoUpgradeStyles(
                styleService, featuresService, licenseModel, userPreferencesService, styleImportExportService);

            stylesResultOrFailure.Match(
                upgradedStyleService => LoadRemainingComponentsAfterFinishingLoadingStyles(upgradedStyleService, licenseModel, userPreferencesService),
                failure =>
                {
                    // A warning still lets loading go on with the styles as they were before the
                    // upgrade; any other failure stops loading and shows the error form.
                    if (failure.FailureType == TorvoTor.DataTypes.FailureType.Warning)
                    {
                        MessageBox.Show(failure.Message);
                        _UiDispatcher.Invoke(() => MessageBox.Show(failure.Message));
                        LoadRemainingComponentsAfterFinishingLoadingStyles(styleService, licenseModel, userPreferencesService);
                    }
                    else
                    {
                        // ActiveDocument is read without a null check on WordApp, so this branch
                        // expects Word to still be running.
                        ExceptionHelpers.ShowErrorForm(SingletonServices.FeaturesService, SingletonServices.Logger, null,
                            new TorvoTor.PerfectIt.Interop.Word.Application(WordApp as Microsoft.Office.Interop.Word.Application),
                            WordApp.ActiveDocument?.Name, userPreferencesService.CurrentStyle, CheckType.Empty, null,
                            StringResources.GetString(564399568) + failure.Message);
                    }
                });
        }

        /// <summary>
        /// Loads the remaining components of the loading routine. Gets the styles available under the
        /// license and updates the style dropdown
        /// </summary>
        /// <param name="styleService">The invoked Style Service</param>
        /// <param name="licenseModel">The input License Model</param>
        /// <param name="preferences">The user preferences</param>
        private void LoadRemainingComponentsAfterFinishingLoadingStyles(IStyleService styleService, LicenseDataModel licenseModel, UserPreferences preferences)
        {
            var currentLicense = licenseModel.CurrentLicense;
            // With no current licence, the default StyleLocks value is passed on.
            var styleLocks = currentLicense == null
                ? default(StyleLocks)
                : LicenseDataHelpers.GetStyleLocks(currentLicense);

            var availableStyles = styleService.GetAvailableStyles(styleLocks, false, true);

            // Preferences are written before the Word check, so they are saved even when Word has
            // closed.
            preferences.Write();

            // When Word has already gone, the ribbon is not updated.
            if (WordApp == null)
            {
                return;
            }

            // Ribbon and pane updates must run on the UI thread that was captured in
            // AddinInitialize.
            _UiDispatcher.Invoke(() =>
                {
                    // A visible pane fills the list itself; otherwise the dropdown is filled
                    // directly from the available styles.
                    if (perfectItTaskPane?.CurrentTaskPaneInstance?.Visible == true)
                    {
                        ManageRibbonState(null, RibbonFunctions.TypeOfRibbonFunction.PopulateDropdowns, null);
                    }
                    else
                    {
                        // Every style is added as a StyleListItem.New(_, false), and the current
                        // preference is selected.
                        UpdateStyleDropDown(availableStyles.Map(_ => StyleListItem.New(_, false)), StyleListItem.New(preferences.CurrentStyle, false));
                    }
                });
        }

        /// <summary>
        /// Handles the Event of an OfficeColorScheme Change. Passes this Event to each Task Pane.
        /// </summary>
        /// <param name="sender">The Object firing the event</param>
        /// <param name="e">The new color scheme</param>
        private void OnOfficeColorSchemeChanged(object sender, AddinExpress.MSO.OfficeColorScheme e)
        {
            // Theme and images are set up again before the panes repaint with the new scheme.
            ThemeStyle.Initialize(e, HostMajorVersion);
            DpiImages.Initialize(e);

            // Update all task panes
            for (var i = 0; i < perfectItTaskPane.TaskPaneInstances.Count; i++)
            {
                // Instances that are not PerfectItTaskPane are skipped.
                var taskPaneInstance = perfectItTaskPane.TaskPaneInstances[i] as PerfectItTaskPane;
                if (taskPaneInstance != null)
                    taskPaneInstance.ApplyColorScheme(e);
            }
        }

        /// <summary>
        /// Sets the images of the ribbon buttons
        /// </summary>
        private void SetRibbonImages()
        {
            LogStartupStatus(StringResources.GetString(564400354));

            // Glyphs come from the DPI-aware image sets, so they match the screen scaling present
            // at startup.
            buttonStart.Glyph = ToolbarImages.Instance.GetToolbarImage();
            buttonSummary.Glyph = DpiIconSet.Instance.GetSummaryIcon();
            buttonCompile.Glyph = DpiIconSet.Instance.GetCompileIcon();
            buttonTable.Glyph = DpiIconSet.Instance.GetTableIcon();
            buttonManageStyles.Glyph = ToolbarImages.Instance.GetDialogImage();
            buttonEditStyleSheet.Glyph = DpiIconSet.Instance.GetEditStyleSheetIcon();
            buttonSections.Glyph = DpiIconSet.Instance.GetSectionsIcon();
            buttonStartPerfectItStartupPage.Glyph = DpiIconSet.Instance.GetStartupPageIcon();
            buttonUsingPerfectIt.Glyph = DpiIconSet.Instance.GetUsingPerfectItIcon();
            buttonAboutPerfectIt.Glyph = ToolbarImages.Instance.GetPanelImage();
            buttonActivate.Glyph = DpiIconSet.Instance.GetActivateIcon();
        }

        /// <summary>
        /// Upates the Style List Dropdown based on the newly loaded styles
        /// </summary>
        /// <param name="styles">The styles to load into the dropdown list</param>
        /// <param name="currentStyle">The style to set as current</param>
        public void UpdateStyleDropDown(Lst<StyleListItem> styles, StyleListItem currentStyle)
        {
            // The list is cleared first, so calling this again replaces the items rather than
            // adding to them.
            ProcessStyleDropDownCommand(RibbonFunctions.StyleDropDownCommandTypes.ClearList, null);

            // Add those styles to the ribbon
            foreach (var style in styles)
            {
                // Styles with an empty or null name are left out of the dropdown.
                if (string.IsNullOrEmpty(style.StyleId.Name))
                    continue;

                ProcessStyleDropDownCommand(RibbonFunctions.StyleDropDownCommandTypes.AddItem, style);
            }

            // Set the current style
            if (currentStyle != null)
            {
                ProcessStyleDropDownCommand(RibbonFunctions.StyleDropDownCommandTypes.Selected, currentStyle);
            }
        }

        #endregion

        #region Events Handling

        /// <summary>
        /// Returns true when no pane exists; false when the pane is hidden, which makes the caller
        /// leave keyboard mode; otherwise the pane's own result.
        /// </summary>
        private async Task<bool> HandleKeyDownForTaskPaneAsync(object sender, AddinExpress.MSO.ADXKeyDownEventArgs e)
        {
            bool result = true;

            // Assumption: Always dealing with a single instance
            if (perfectItTaskPane.CurrentTaskPaneInstance != null)
            {
                if (perfectItTaskPane.CurrentTaskPaneInstance.Visible)
                {
                    var taskPane = (PerfectItTaskPane)perfectItTaskPane.CurrentTaskPaneInstance;

                    result = await taskPane.HandleKeyDownAsync(sender, e);
                    taskPane = null;
                }
                else
                    result = false;
            }

            return result;
        }

        /// <summary>
        /// Starts the Different Components of Perfect It
        /// </summary>
        public void StartPerfectIt()
        {
            // Showing the pane needs _Document, which this call sets from the active document.
            StartPerfectItButton(); // Starts the individual components
            if (_Document != null)
                ShowTaskPaneForActiveDocument();
            // The dropdowns are populated even when no document was found; ManageRibbonState
            // decides what that means.
            ManageRibbonState(null, RibbonFunctions.TypeOfRibbonFunction.PopulateDropdowns, null); // Populates the list of styles
        }

        #region MainButtons

        /// <summary>
        /// Checks the Word version and the open documents, stores the name of the
        /// active document and shows the task pane
        /// </summary>
        public void StartPerfectItButton()
        {
            LogStartupStatus("StartPerfectItClick() entered");

            bool busted = false;

            try
            {
                // The check is done inside a try, so an error while reading the host version
                // counts as a supported version.
                if (!(this.HostMajorVersion > 16))
                    busted = false;
                else
                {
                    System.Windows.Forms.MessageBox.Show("PerfectIt only supports Word 2016 and earlier.", "Microsoft Word Versions");
                    busted = true;
                    // Setting PerfectItStarted stops ManageRibbonState from calling this method
                    // again in a loop.
                    PerfectItStarted = true;
                }
            }
            catch { }
            if (busted)
            {
            }
            else if (!(WordApp.Windows.Count > 0))
            {
                MessageBox.Show("You'll need to open a document to recheck the text.");

                PerfectItStarted = true;
            }
            else
            {
                try
                {
                    // Now that we're here, work on the document
                    this._Document = WordApp.ActiveDocument;

                    // Create the local folder
                    if (!Directory.Exists(SingletonServices.LocalFolder))
                    {
                        Directory.CreateDirectory(SingletonServices.LocalFolder);
                    }

                    // The name of the active document is saved to a file;
                    // CommonProcessADXBeforeTaskPaneShow reads it back to decide which pane to
                    // show.
                    var saveLocation = Path.Combine(SingletonServices.LocalFolder, "DocumentName");

                    if (_Document != null)
                    {
                        try
                        {
                            // The name is written without any file extension being removed;
                            // readers strip the extension themselves.
                            using (StreamWriter sw = new StreamWriter(saveLocation))
                                sw.Write(_Document.Name);
                        }
                        catch (System.Runtime.InteropServices.COMException) { }
                        catch (IOException) { }
                    }

                    try
                    {
                        LogStartupStatus("Word Hook Initialization started");

                        GetListOfPresentationWindows();

                        perfectItStyleDropdown.Enabled = true;
                        buttonSections.Enabled = true;
                        buttonEditStyleSheet.Enabled = true;
                        // The pane must be enabled before ShowTaskPane, or no instance is created.
                        perfectItTaskPane.Enabled = true;
                        perfectItTaskPane.ShowTaskPane();

                        try
                        {
                            LogStartupStatus("Task pane started");

                            if (perfectItTaskPane.CurrentTaskPaneInstance != null)
                            {
                                // The new pane starts minimized; ShowTaskPaneForActiveDocument
                                // later shows and activates the pane for the document.
                                perfectItTaskPane.CurrentTaskPaneInstance.RegionState = AddinExpress.WD.ADXRegionState.Minimized;
                            }
                        }
                        catch (ObjectDisposedException) { }
                    }
                    catch (System.Exception)
                    {
                    }
                }
                catch (System.Exception ex)
                {
                    try
                    {
                        // The details of a startup failure go to Startup.txt, whatever the trace
                        // settings are.
                        var saveLocation = Path.Combine(SingletonServices.LocalFolder, "Startup.txt");

                        // Create the local folder
                        if (!Directory.Exists(SingletonServices.LocalFolder))
                            Directory.CreateDirectory(SingletonServices.LocalFolder);

                        var logger = new FileLoggerService(saveLocation);
                        logger.LogCritical("Error caused by arithmetic operation", ex.Message + ex.StackTrace);
                    }
                    catch (System.Exception)
                    {
                    }
                    MessageBox.Show("There was a problem recognizing your active document. Please ensure all documents are closed for PerfectIt to work the next time you use it.");
                }
            }
        }

        /// <summary>
        /// Shows the Summary of Errors
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        private void GeneralSummaryOfErrors(object sender)
        {
            // Clearing the flag lets ManageRibbonState start the add-in again if the pane is not
            // visible.
            PerfectItStarted = false; // Start Again to Load properties

            // Manage the Ribbon State
            ManageRibbonState(sender, RibbonFunctions.TypeOfRibbonFunction.SummaryOfErrors, null);
        }

        /// <summary>
        /// Lists all the comments of the document
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        private void ListAllComments(object sender)
        {
            PerfectItStarted = false; // Start Again to Load properties

            // Manage the Ribbon State
            ManageRibbonState(sender, RibbonFunctions.TypeOfRibbonFunction.CompileComments, null);
        }

        /// <summary>
        /// Creates the Table of Terms
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        private void TableOfTerms(object sender)
        {
            PerfectItStarted = false; // Start Again to Load properties

            // Manage the Ribbon State
            ManageRibbonState(sender, RibbonFunctions.TypeOfRibbonFunction.TableOfAbbrevs, null);
        }
        #endregion

        #region StyleHandlers

        /// <summary>
        /// Opens the Style Sheet Manager
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        private void ManageStyles(object sender)
        {
            PerfectItStarted = false; // Start Again to Load properties

            // Manage the Ribbon State
            ManageRibbonState(sender, RibbonFunctions.TypeOfRibbonFunction.OpenStyleSheetManager, null);
        }

        /// <summary>
        /// Opens the Style Sheet for editing
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        private void EditStyleSheet(object sender)
        {
            // Manage the Ribbon State
            ManageRibbonState(sender, RibbonFunctions.TypeOfRibbonFunction.EditStyleSheet, null);
        }

        /// <summary>
        /// Lets the user choose the section to check
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        private void ChooseSection(object sender)
        {
            // Manage the Ribbon State
            ManageRibbonState(sender, RibbonFunctions.TypeOfRibbonFunction.ChooseSection, null);
        }
        #endregion

        #region UtilityHandlers

        /// <summary>
        /// Shows the Getting Started page
        /// </summary>
        private void GettingStartedRibbonButton()
        {
            RibbonFunctions.GettingStarted();
        }

        /// <summary>
        /// Shows the help on using PerfectIt
        /// </summary>
        private void GeneralUsingRibbonButton()
        {
            RibbonFunctions.UsingPerfectIt();
        }

        /// <summary>
        /// Shows the About information
        /// </summary>
        private void GeneralAboutRibbonButton()
        {
            RibbonFunctions.AboutPerfectIt(SingletonServices.LicenseRegistrationService);
        }

        /// <summary>
        /// Activates the license and reloads the task pane when the license is loaded
        /// </summary>
        private void ActivatePerfectIt()
        {
            var logger = SingletonServices.Logger;
            var licenseRegistrationService = SingletonServices.LicenseRegistrationService;
            var licenseActivationService = SingletonServices.LicenseActivationService;
            var licenseModel = SingletonServices.LicenseModel;
            var styleService = SingletonServices.StyleService;
            var featuresService = SingletonServices.FeaturesService;
            // The selected style is read before activation, so it is the style chosen at the time
            // of the click.
            var selectedStyle = GetSelectedStyle(perfectItStyleDropdown);

            var licenseOrFailure = RibbonFunctions.ActivatePerfectIt(
                logger, featuresService, styleService, licenseRegistrationService, licenseActivationService, licenseModel, selectedStyle);

            licenseOrFailure.Match(
                license =>
                {
                    // After a successful activation the log file is created, and a visible pane
                    // reloads so it can use the new licence.
                    FileLoggingSetup.CreateLogFile(logger);
                    var taskPane = perfectItTaskPane?.CurrentTaskPaneInstance as PerfectItTaskPane;
                    if (taskPane?.Visible ?? false)
                        taskPane.LoadPerfectIt();
                },
                failure =>
                {
                    ExceptionHelpers.ShowErrorForm(SingletonServices.FeaturesService, logger, null,
                        new TorvoTor.PerfectIt.Interop.Word.Application(WordApp as Microsoft.Office.Interop.Word.Application),
                        WordApp?.ActiveDocument?.Name, SingletonServices.UserPreferencesService.CurrentStyle,
                        CheckType.Empty, null, failure.Message);
                });
        }

        #endregion

        #region StyleMethods

        /// <summary>
        /// Sends a Command to the Style Dropdown Ribbon Control
        /// </summary>
        /// <param name="choice">The Choice Made by the User</param>
        /// <param name="addItem">The Item to add. Can Be Unselected</param>
        public void ProcessStyleDropDownCommand(RibbonFunctions.StyleDropDownCommandTypes choice, StyleListItem addItem = null)
        {
            // Each control on the tab is cast to ADXRibbonGroup, so the tab must hold groups only.
            foreach (AddinExpress.MSO.ADXRibbonGroup group in PerfectItOwnRibbon.Controls)
            {
                if (group.Caption != "Style")
                    continue;

                foreach (object control in group.Controls)
                {
                    // Compares the full type name, so a subclass of the dropdown would not match.
                    if (control.GetType().ToString() != "AddinExpress.MSO.ADXRibbonDropDown")
                        continue;

                    var drop = (AddinExpress.MSO.ADXRibbonDropDown)control;
                    RibbonFunctions.ProcessStyleDropDownCommand(drop, choice, addItem);
                }
            }
        }

        #endregion

        protected override void OnHostApplicationInitialized()
        {
            LogStartupStatus("OnHostApplicationInitialized");
            base.OnHostApplicationInitialized();
        }

        protected override void Dispose(bool disposing)
        {
            // The component container owns every ribbon control and pane created in
            // InitializeAddInExpressComponents.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ADXHandlers

        /// <summary>
        /// Handles Error from the ADX Add-in Object
        /// </summary>
        /// <param name="e">The ADX Add-in Object Error</param>
        private void AddinModule_ADXError(AddinExpress.MSO.ADXErrorEventArgs e)
        {
            SingletonServices.Logger.LogCritical(e.ADXError);

            ExceptionHelpers.ShowErrorForm(SingletonServices.FeaturesService, SingletonServices.Logger, null,
                new TorvoTor.PerfectIt.Interop.Word.Application(WordApp as Microsoft.Office.Interop.Word.Application),
                WordApp?.ActiveDocument?.Name, SingletonServices.UserPreferencesService.CurrentStyle,
                CheckType.Empty, null, e.ADXError, null);
        }

        /// <summary>
        /// Handles Error from the task panes manager
        /// </summary>
        /// <param name="sender">The Object Firing the Event</param>
        /// <param name="e">The task panes manager Error</param>
        private void AddinModule_ADXError_wrd(object sender, AddinExpress.WD.ADXErrorEventArgs e)
        {
            SingletonServices.Logger.LogCritical(e.Exception);

            ExceptionHelpers.ShowErrorForm(SingletonServices.FeaturesService, SingletonServices.Logger, null,
                new TorvoTor.PerfectIt.Interop.Word.Application(WordApp as Microsoft.Office.Interop.Word.Application),
                WordApp?.ActiveDocument?.Name, SingletonServices.UserPreferencesService.CurrentStyle,
                CheckType.Empty, null, e.Exception, null);
        }

        /// <summary>
        /// Handles the Document-Closing Event of the ADX Add-In Object
        /// </summary>
        /// <param name="sender">The Object Firing the Event</param>
        /// <param name="hostApplicationActionEventArgs">The Settings for the Action Event</param>
        private void ThisWord_DocumentBeforeClose(object sender,
            AddinExpress.MSO.ADXHostBeforeActionEventArgs hostApplicationActionEventArgs)
        {
            AddinExpress.MSO.ADXHostBeforeActionEventArgs e = hostApplicationActionEventArgs;

            // Setting Cancel must happen on the UI thread; Invoke blocks until the result is set.
            _UiDispatcher.Invoke(() =>
            {
                e.Cancel = DocumentBeforeClose_HandleUpdating(e);
            });
        }

        /// <summary>
        /// Checks whether We are currently Upgrading and if so, cancels the action and checks the 
        /// progress of the upgrading 
        /// </summary>
        /// <param name="e">The Arguments of the Event</param>
        /// <returns>True if we are upgrading and False otherwise</returns>
        private bool DocumentBeforeClose_HandleUpdating(AddinExpress.MSO.ADXHostBeforeActionEventArgs e)
        {
            bool result;

            // Closing is refused only while styles are being upgraded or updated; in any other
            // state the document closes normally.
            if (StyleUpgradeHelper.Status == StyleUpgradeHelper.StyleServiceStatus.Upgrading ||
                StyleUpgradeHelper.Status == StyleUpgradeHelper.StyleServiceStatus.Updating)
            {
                var appName = SingletonServices.FeaturesService.ApplicationName;

                // We shouldn't expect to be here more than once!
                if (waitForm == null)
                {
                    waitForm = new WaitForm(string.Empty, appName + " is checking if an upgrade is required...");
                }

                // A hidden form is reset before it is shown again, so progress restarts on each
                // new close attempt.
                if (!waitForm.Visible)
                {
                    waitForm.ResetProgress();
                    waitForm.Show();
                }

                // Each refused close adds one step to the progress bar.
                waitForm.AddToProgress(1);
                waitForm.Refresh();

                StyleUpgradeHelper.CheckStyleUpgradeProgress(_UiDispatcher, waitForm);

                // True cancels the close; the user has to close again once the upgrade is done.
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }
        #endregion

        #region Routines

        /// <summary>
        /// Hides the task panes of other documents in the active window, then shows and
        /// activates the task pane of the active document
        /// </summary>
        private void ShowTaskPaneForActiveDocument()
        {
            if (_Document == null)
                return;

            var nameAvailable = true;
            // Reading Name on a closed or unavailable document throws, so the read acts as a test
            // that the document is still alive.
            try
            {
                var documentName = _Document.Name;
            }
            catch
            {
                nameAvailable = false;
            }

            if (nameAvailable)
            {
                try
                {
                    var currentActiveWindowHandle = WinAPI.GetActiveWindow(WordWindowClassName);

                    // Other documents' panes in this window are hidden first, so only the active
                    // document's pane stays visible.
                    FindPaneForOldDocumentByName(currentActiveWindowHandle, Path.GetFileNameWithoutExtension(_Document.Name));

                    // Find the Taskpane that contains the Active Document/Window Combination
                    var activeTaskPaneForDocument = FindPaneForActiveDocumentByName(
                        currentActiveWindowHandle,
                        Path.GetFileNameWithoutExtension(_Document.Name));

                    if (activeTaskPaneForDocument != null)
                    {
                        if (perfectItTaskPane.CurrentTaskPaneInstance != null && perfectItTaskPane.CurrentTaskPaneInstance.Visible)
                        {
                            var currentTaskPane = (PerfectItTaskPane)perfectItTaskPane.CurrentTaskPaneInstance;
                            currentTaskPane.ResetToHomeScreen();
                            // The pane is given this module, so it can call back into the ribbon.
                            currentTaskPane.perfectItRibbon = this;
                        }

                        activeTaskPaneForDocument.Show();
                        activeTaskPaneForDocument.Activate();
                    }
                }
                finally
                {
                    // The COM reference is released on every path, but the field still holds it;
                    // _Document must be assigned again before it is used.
                    if (_Document != null && Marshal.IsComObject(_Document))
                        Marshal.ReleaseComObject(_Document);
                }
            }
            else if (Marshal.IsComObject(_Document))
                Marshal.ReleaseComObject(_Document);
        }

        /// <summary>
        /// Finds the task pane for the active document by name
        /// </summary>
        /// <param name="mWindowHandle">The Handle of the Window of the Document</param>
        /// <param name="documentName">The Name of the Document to Find</param>
        /// <returns>The Task Pane Instance for the Given Window</returns>
        private AddinExpress.WD.ADXWordTaskPane FindPaneForActiveDocumentByName(IntPtr mWindowHandle, string documentName)
        {
            // A pane matches only when both the normalised name and the Word window handle are
            // equal.
            for (int i = 0; i < perfectItTaskPanesManager.Items.Count; i++)
            {
                var item = perfectItTaskPanesManager.Items[i];

                foreach (AddinExpress.WD.ADXWordTaskPane taskPaneInstance in item.TaskPaneInstances)
                {
                    var pane = taskPaneInstance as ITaskPaneHost;
                    if (pane != null)
                    {
                        var searchString = Path.GetFileNameWithoutExtension(pane.DocName()).ToLower();
                        var toSearch = documentName.ToLower();

                        // Revision words are removed before comparing, so "Report revised" and
                        // "Report" both become "report " and "report". Note that the order here
                        // and below differ for "mode" and "rev".
                        toSearch = toSearch.Replace("original", String.Empty);
                        toSearch = toSearch.Replace("revised", String.Empty);
                        toSearch = toSearch.Replace(" track", String.Empty);
                        toSearch = toSearch.Replace("mode", String.Empty);
                        toSearch = toSearch.Replace("no rev", String.Empty);
                        // "rev" is removed after "no rev" and "revised", so those longer forms go
                        // first.
                        toSearch = toSearch.Replace("rev", String.Empty);

                        searchString = searchString.Replace("original", String.Empty);
                        searchString = searchString.Replace("revised", String.Empty);
                        searchString = searchString.Replace(" track", String.Empty);
                        searchString = searchString.Replace("no rev", String.Empty);
                        searchString = searchString.Replace("rev", String.Empty);
                        searchString = searchString.Replace("mode", String.Empty);

                        if (searchString == toSearch && taskPaneInstance.CurrentWordWindowHandle == mWindowHandle)
                        {
                            return taskPaneInstance;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Hides the task panes in the given window that belong to other documents
        /// </summary>
        /// <param name="mWindowHandle">The Handle of the Window of the Document</param>
        /// <param name="documentName">The Name of the Document whose Task Pane stays</param>
        /// <returns>Always null</returns>
        private AddinExpress.WD.ADXWordTaskPane FindPaneForOldDocumentByName(IntPtr mWindowHandle, string documentName)
        {
            for (int i = 0; i < perfectItTaskPanesManager.Items.Count; i++)
            {
                var item = perfectItTaskPanesManager.Items[i];

                foreach (AddinExpress.WD.ADXWordTaskPane taskPaneInstance in item.TaskPaneInstances)
                {
                    var pane = taskPaneInstance as ITaskPaneHost;
                    if (pane != null)
                    {
                        // The comparison here is exact and keeps case, unlike
                        // FindPaneForActiveDocumentByName.
                        var documentInTaskPane = Path.GetFileNameWithoutExtension(pane.DocName());

                        if (documentName != documentInTaskPane && mWindowHandle == taskPaneInstance.CurrentWordWindowHandle)
                        {
                            taskPaneInstance.Hide();
                        }
                    }
                }
            }

            // Panes are only hidden; null is always returned.
            return null;
        }

        /// <summary>
        /// Processes the common action for showing or hiding the task pane just before show
        /// </summary>
        /// <param name="word">The COM Object for Microsoft Word</param>
        /// <param name="taskPane">The task pane to show or hide</param>
        public static void CommonProcessADXBeforeTaskPaneShow(Microsoft.Office.Interop.Word._Application word, AddinExpress.WD.ADXWordTaskPane taskPane)
        {
            var mDocPath = string.Empty;

            var mLocation = Path.Combine(SingletonServices.LocalFolder, "DocumentName");
            // This throws when StartPerfectItButton has not yet written the file; the calling code
            // has to handle it.
            var mStreamReader = new StreamReader(mLocation);
            mDocPath = mStreamReader.ReadToEnd();
            mStreamReader.Close();

            switch (ActiveScenario)
            {
                // Under ActivateRelatedTaskPane nothing is shown or hidden here; activation
                // happens after showing.
                case Scenario.ActivateRelatedTaskPane:
                    break;

                case Scenario.ShowRelatedTaskPane:
                    {
                        if (word.Documents.Count > 0)
                        {
                            try
                            {
                                var document = word.ActiveDocument;
                                if (document != null)
                                {
                                    try
                                    {
                                        // Get the name of the document
                                        var mName = (taskPane as ITaskPaneHost).DocName();
                                        mName = Path.GetFileNameWithoutExtension(mName);

                                        // Both names lose their extension, so "Doc.docx" matches a
                                        // pane named "Doc".
                                        mDocPath = Path.GetFileNameWithoutExtension(mDocPath);

                                        // A pane is visible only for the document whose name was
                                        // last saved by StartPerfectItButton.
                                        if (mDocPath == mName)
                                            taskPane.Visible = true;
                                        else
                                            taskPane.Visible = false;
                                    }
                                    finally
                                    {
                                        if (document != null && Marshal.IsComObject(document))
                                        {
                                            Marshal.ReleaseComObject(document);
                                        }
                                    }
                                }
                            }
                            catch (COMException)
                            {
                                // We got an exception in getting the document
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            // With no documents open, every pane is hidden.
                            taskPane.Visible = false;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Processes the common action for showing or hiding the task pane just after show
        /// </summary>
        /// <param name="word">The COM Object for Microsoft Word</param>
        /// <param name="taskPane">The task pane to activate</param>
        public static void CommonProcessADXAfterTaskPaneShow(Microsoft.Office.Interop.Word._Application word, AddinExpress.WD.ADXWordTaskPane taskPane)
        {
            switch (ActiveScenario)
            {
                case Scenario.ActivateRelatedTaskPane:
                    {
                        if (word.Documents.Count > 0)
                        {
                            var document = word.ActiveDocument;
                            if (document != null)
                            {
                                try
                                {
                                    // Get the name of the document
                                    var mName = (taskPane as ITaskPaneHost).DocName();

                                    // The pane name is compared as it is, while the document name
                                    // loses its extension.
                                    if (mName == Path.GetFileNameWithoutExtension(document.Name))
                                    {
                                        taskPane.Activate();
                                    }
                                }
                                finally
                                {
                                    if (document != null && Marshal.IsComObject(document))
                                    {
                                        Marshal.ReleaseComObject(document);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Scenario.ShowRelatedTaskPane:
                    // Nothing to do in here
                    break;
            }
        }
        #endregion

        #region SampleCodeUtilityFunctions
        public static void FillDocumentHandles(System.Windows.Forms.TextBox textBox, Microsoft.Office.Interop.Word._Application word)
        {
            foreach (TorvoTor.PerfectIt.Interop.Word.Window w in word.Windows)
            {
                IntPtr wHandle = WinAPI.FindMainWindowInProcess(
                    WinAPI.GetDesktopWindow(), w.Caption, WordWindowClassName, false);
                textBox.Text = textBox.Text + System.Environment.NewLine + string.Format("Document name {0}  Handle = {1}", w.Caption, (int)wHandle);
            }
        }

        /// <summary>
        /// Fixed at ShowRelatedTaskPane, so CommonProcessADXAfterTaskPaneShow never activates a
        /// pane.
        /// </summary>
        public static Scenario ActiveScenario => Scenario.ShowRelatedTaskPane;

        private void GetListOfPresentationWindows()
        {
        }

        #endregion
        #endregion

        /// <summary>
        /// Writes only when the Trace.Enable file was present at construction.
        /// </summary>
        private void LogStartupStatus(string p)
        {
            if (_LogToFile)
                _Logger.LogStatus("Startup", p);
        }

        private void AddinModule_OnRibbonBeforeCreate_wrd(object sender, string tabId)
        {
            LogStartupStatus("OpenStyleSheet");
        }

        private void AddinModule_OnTaskPaneAfterCreate_wrd(
            object sender, AddinExpress.MSO.ADXTaskPane.ADXCustomTaskPaneInstance taskPaneInstance, object control)
        {
        }

        private void perfectItTaskPanesManager_ADXBeforeTaskPaneInstanceCreate(object sender, AddinExpress.WD.ADXBeforeTaskPaneInstanceCreateEventArgs e)
        {
        }

        private void ThisWord_DocumentOpen(object sender, object hostObject)
        {
        }

        private void ThisWord_NewDocument(object sender, object hostObject)
        {
        }

        private void wordEvents_ProtectedViewWindowOpen(object sender, object protectedViewWindow)
        {
        }

        private void AddinModule_AddinInitialize_wrd(object sender, EventArgs e)
        {
            // Captures the UI thread's dispatcher; this must run before
            // LoadStylesAndExitIfWordIsClosed, whose callbacks Invoke on it.
            _UiDispatcher = Dispatcher.CurrentDispatcher;

            // Loading starts here and runs in the background.
            LoadingStyles = LoadStylesAndExitIfWordIsClosed();

            ThemeStyle.Initialize(OfficeColorScheme, HostMajorVersion);
            DpiImages.Initialize(OfficeColorScheme);
            LogStartupStatus("Color scheme initialized");

            // Reset at run time after registration has already used the designer value.
            RegisterForAllUsers = false;
        }

        private void AddinModule_AddinStartupComplete_wrd(object sender, EventArgs e)
        {
            // Attach the Window Hook
            if (_WordHook == null)
            {
                // Hook type 4 watches messages sent to windows on this thread without changing
                // them.
                _WordHook = new CustomHook(4); // WH_CALLWNDPROC allows us to watch (not interfere) for messages being sent to the window
                // Specify the handler
                _WordHook.OnCallback += new CustomHookHandler(OnWordCallback);
            }

            // Now create a dispatcher to handle Word's re-entrant behavior         
            _WordAsyncDispatcher = new AsyncDispatcher();
            LogStartupStatus("Word Hook Initialized");
        }

        /// <summary>
        /// Posts a Callback to the Handler of the Word Application
        /// </summary>
        /// <param name="asyncHandler">The Handler of the Async Call</param>
        /// <param name="arg">The Argument of the Callback</param>
        /// <param name="priority">The Priority of the Call</param>
        internal void PostAsyncCallback(AsyncHandler asyncHandler, object arg, int priority)
        {
            // Callbacks posted before startup completes or after shutdown are dropped without
            // notice.
            if (_WordAsyncDispatcher != null)
                _WordAsyncDispatcher.PostCallback(asyncHandler, arg, priority);
        }

        /// <summary>
        /// The hook runs for every message sent, so it is excluded from tracing to avoid a flood of
        /// trace entries.
        /// </summary>
        [NoTrace]
        private int OnWordCallback(IntPtr code, IntPtr lParam, ref bool handled)
        {
            // Get the message information
            WinAPI.CWPSTRUCT messageInfo = (WinAPI.CWPSTRUCT)Marshal.PtrToStructure(lParam, typeof(WinAPI.CWPSTRUCT));
            // 0x0002 is WM_DESTROY.
            if (messageInfo.message == 0x0002) // If we received a WM_DESTROY message...
            {
                if (WinAPI.GetClassName(messageInfo.hWnd) == "EXCEL")
                    WorkbookClosed?.Invoke(this, messageInfo.hWnd);
            }

            // Returning 0 lets the message go on unchanged.
            return 0;
        }

        private void AddinModule_OnTaskPaneBeforeCreate_wrd(
            object sender, AddinExpress.MSO.ADXTaskPaneCreateEventArgs taskPaneCreateEventArgs)
        {
            LogStartupStatus("OnTaskPaneBeforeCreate");
        }

        private void AddinModule_AddinBeginShutdown_wrd(object sender, EventArgs arg)
        {
            ReleaseWordHook(sender, arg);
        }

        /// <summary>
        /// Disposes of the async dispatcher and the Word hook if they still exist
        /// </summary>
        private void ReleaseWordHook(object sender, EventArgs arg)
        {
            // Each field is set to null after disposal, so a second call does nothing.
            if (_WordAsyncDispatcher != null)
                _WordAsyncDispatcher.Dispose();
            _WordAsyncDispatcher = null;
            if (_WordHook != null)
                _WordHook.Dispose();
            _WordHook = null;
        }

        /// <summary>
        /// Handles a KeyDown Event from the User. F6 toggles keyboard navigation in the
        /// task pane; while it is on, keys are sent to the task pane
        /// </summary>
        /// <param name="sender">The Object sending this event</param>
        /// <param name="e">The KeyBoard Handling events, including which key is pressed</param>
        private async void AddinModule_OnKeyDown(object sender, AddinExpress.MSO.ADXKeyDownEventArgs e)
        {
            // F6 alone toggles keyboard navigation, and only when a pane is visible; with Ctrl or
            // Shift the key goes to Word.
            if (e.VirtualKey == (int)Keys.F6)
            {
                if (!e.Ctrl && !e.Shift)
                {
                    if (perfectItTaskPane.CurrentTaskPaneInstance != null && perfectItTaskPane.CurrentTaskPaneInstance.Visible)
                    {
                        if (!IsKeyboardNavigating)
                            IsKeyboardNavigating = true;
                        else
                            IsKeyboardNavigating = false;

                        this.UpdateStateOfRenewTextButtonInTaskPane();
                        e.Handled = true;
                    }
                }
            }
            else if (IsKeyboardNavigating)
            {
                // Escape leaves keyboard mode without marking the key handled, so Word still
                // receives it.
                if (e.VirtualKey == (int)Keys.Escape)
                {
                    IsKeyboardNavigating = false;
                    this.UpdateStateOfRenewTextButtonInTaskPane();
                }
                else
                {
                    // When the pane does not take the key, keyboard mode ends; the key is still
                    // marked handled.
                    if (!await this.HandleKeyDownForTaskPaneAsync(sender, e))
                    {
                        IsKeyboardNavigating = false;
                        this.UpdateStateOfRenewTextButtonInTaskPane();
                    }

                    // Handled is set after an await; since the method is async void, Add-in
                    // Express may already have read e.Handled by then.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Updates the State of the Renew Text Button in the Task Pane
        /// </summary>
        private void UpdateStateOfRenewTextButtonInTaskPane()
        {
            if (perfectItTaskPane.CurrentTaskPaneInstance != null)
            {
                // The current instance is cast directly, so it must be a PerfectItTaskPane.
                var taskPane = (PerfectItTaskPane)perfectItTaskPane.CurrentTaskPaneInstance;

                taskPane.SetKeyboardMode(IsKeyboardNavigating);
            }
        }

        private void AddinModule_OnTaskPaneBeforeShow_wrd(object sender, AddinExpress.MSO.ADXTaskPaneShowEventArgs e)
        {
        }

        /// <summary>
        /// Gets the Selected Style Id for the Current Document Window
        /// </summary>
        /// <param name="dropdown">The dropdown control</param>
        /// <returns>The selected styleId</returns>
        private StyleId GetSelectedStyle(AddinExpress.MSO.ADXRibbonDropDown dropdown)
        {
            foreach (AddinExpress.MSO.ADXRibbonItem t in dropdown.Items)
            {
                // Returns StyleId.Empty both when no item matches and when the matching item
                // carries no StyleListItem.
                if (t.Id == dropdown.SelectedItemId)
                {
                    var item = t.Tag2 as StyleListItem;
                    return item?.StyleId ?? StyleId.Empty;
                }
            }

            return StyleId.Empty;
        }

        /// <summary>
        /// Manages the Ribbon State on the Given Selection
        /// </summary>
        /// <param name="control">The Ribbon Control Selected</param>
        /// <param name="type">The Type of Function to Perform</param>
        /// <param name="styleItem">The style selected in the dropdown</param>
        private void ManageRibbonState(object control, RibbonFunctions.TypeOfRibbonFunction type, StyleListItem styleItem)
        {
            try
            {
                bool bPerfectItNotStarted = true;
                bool bTaskPaneHidden = false;

                if (perfectItTaskPane.CurrentTaskPaneInstance != null)
                {
                    // A disposed pane is skipped until Retry is more than four; from the fifth
                    // such call on, it is used as if alive.
                    if (!((Control)perfectItTaskPane.CurrentTaskPaneInstance).IsDisposed || Retry > 4)
                    {
                        if (perfectItTaskPane.CurrentTaskPaneInstance.Visible)
                        {
                            var thisTaskPane = (PerfectItTaskPane)perfectItTaskPane.CurrentTaskPaneInstance;
                            bPerfectItNotStarted = false;
                            // Types not listed here do nothing on the pane, but the read-only
                            // state below is still refreshed.
                            switch (type)
                            {
                                case RibbonFunctions.TypeOfRibbonFunction.ChooseChecks:
                                    thisTaskPane.ChooseOptions(control);
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.OpenStyleSheetManager:
                                    // These handlers run under a wait cursor because they open
                                    // dialogs that may take time.
                                    AddinModuleFormExtension.CursorWait(this, () => thisTaskPane?.ManageStylesClick(control, null));
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.EditStyleSheet:
                                    AddinModuleFormExtension.CursorWait(this, () => thisTaskPane?.buttonChangeSettings_Click(control, null));
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.ChooseSection:
                                    AddinModuleFormExtension.CursorWait(this, () => thisTaskPane?.buttonSections_Click(control, null));
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.PopulateDropdowns:
                                    thisTaskPane.FillListOfStyles(true);
                                    thisTaskPane.LegalStyleBalloonTip();
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.SelectDropdown:
                                    thisTaskPane.ADXDropdownStyleChanged(styleItem);
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.SummaryOfErrors:
                                    thisTaskPane.reviewTextToolStripMenuItem_Click(control, null);
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.TableOfAbbrevs:
                                    thisTaskPane.GenerateAbbreviationTable_Click(control, null);
                                    break;
                                case RibbonFunctions.TypeOfRibbonFunction.CompileComments:
                                    thisTaskPane.CompileTextInComments_Click(control, null);
                                    break;
                            }

                            // Editing the style sheet and choosing a section are turned off for
                            // read-only styles.
                            var isCurrentStyleReadOnly = SingletonServices.StyleService.IsCurrentStyleReadOnly(thisTaskPane.Model.CurrentStyle);

                            this.buttonEditStyleSheet.Enabled = !isCurrentStyleReadOnly;
                            this.buttonSections.Enabled = !isCurrentStyleReadOnly;
                        }
                        else
                        {
                            bTaskPaneHidden = true;
                        }
                    }
                    else
                    {
                        Retry++;
                    }
                }
                // Reached when there is no pane, the pane is hidden, or the pane was disposed and
                // skipped.
                if (bPerfectItNotStarted)
                {
                    switch (type)
                    {
                        case RibbonFunctions.TypeOfRibbonFunction.ChooseChecks:
                            RibbonFunctions.ChooseOptions();
                            break;
                        case RibbonFunctions.TypeOfRibbonFunction.OpenStyleSheetManager:
                            // PerfectItStarted is set before the recursive call, so a pane that
                            // stays hidden after the start ends the recursion at the second call.
                            if (!PerfectItStarted)
                            {
                                this.StartPerfectIt();
                                PerfectItStarted = true;
                                this.ManageRibbonState(control, RibbonFunctions.TypeOfRibbonFunction.OpenStyleSheetManager, null);
                            }
                            break;
                        case RibbonFunctions.TypeOfRibbonFunction.TableOfAbbrevs:
                            if (!PerfectItStarted)
                            {
                                this.StartPerfectIt();
                                PerfectItStarted = true;
                                this.ManageRibbonState(control, RibbonFunctions.TypeOfRibbonFunction.TableOfAbbrevs, null);
                            }
                            break;
                        case RibbonFunctions.TypeOfRibbonFunction.CompileComments:
                            if (!PerfectItStarted)
                            {
                                this.StartPerfectIt();
                                PerfectItStarted = true;
                                this.ManageRibbonState(control, RibbonFunctions.TypeOfRibbonFunction.CompileComments, null);
                            }
                            break;
                        case RibbonFunctions.TypeOfRibbonFunction.SummaryOfErrors:
                            if (!PerfectItStarted)
                            {
                                this.StartPerfectIt();
                                PerfectItStarted = true;
                                this.ManageRibbonState(control, RibbonFunctions.TypeOfRibbonFunction.SummaryOfErrors, null);
                            }
                            break;
                        default:
                            // The message is shown only when a pane existed but was hidden.
                            if (bTaskPaneHidden)
                                MessageBox.Show("You haven't opened a document for PerfectIt to work with. Please open a document and relaunch PerfectIt. ");
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any error in these ribbon actions ends up in the error form, which is given the
                // control that was used.
                ExceptionHelpers.ShowErrorForm(SingletonServices.FeaturesService,
                    SingletonServices.Logger, null,
                    new TorvoTor.PerfectIt.Interop.Word.Application(WordApp as Microsoft.Office.Interop.Word.Application),
                    WordApp?.ActiveDocument?.Name,
                    SingletonServices.UserPreferencesService.CurrentStyle,
                    CheckType.Empty, null, e, control);
            }
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Start Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonStart_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            StartPerfectIt();
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Summary Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonSummary_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            GeneralSummaryOfErrors(sender);
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Compile Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonCompile_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            ListAllComments(sender);
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Table Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonTable_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            TableOfTerms(sender);
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Manage Styles Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonManageStyles_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            ManageStyles(sender);
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Edit Style Sheet Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonEditStyleSheet_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            EditStyleSheet(sender);
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Sections Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonSections_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            ChooseSection(sender);
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Start Page Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonStartPerfectItStartupPage_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            GettingStartedRibbonButton();
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Using Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonUsingPerfectIt_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            GeneralUsingRibbonButton();
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the About Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonAboutPerfectIt_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            GeneralAboutRibbonButton();
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the Activate Button
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void buttonActivate_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            ActivatePerfectIt();
        }

        /// <summary>
        /// Handles the Event for when the Selected Style Changes on the Ribbon
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="itemId">The Id of the Style to be Selected</param>
        /// <param name="itemIndex">The Index of the Style to be Selected</param>
        private void perfectItStyleDropdown_OnAction(object sender, AddinExpress.MSO.IRibbonControl control, string itemId, int itemIndex)
        {
            // itemIndex is trusted to be inside the list; an item with no StyleListItem passes
            // null to the pane.
            var selectedItem = perfectItStyleDropdown.Items[itemIndex].AsRibbonItem;
            ManageRibbonState(sender, RibbonFunctions.TypeOfRibbonFunction.SelectDropdown, selectedItem.Tag2 as StyleListItem);
        }

        /// <summary>
        /// The subroutine that gets invoked when selecting the GlobalTaskpaneRibbonButton
        /// </summary>
        /// <param name="sender">The Sender of the Event</param>
        /// <param name="control">The Ribbon Control that Fires the Event</param>
        /// <param name="cancelDefault">Whether to cancel Default options</param>
        private void globalTaskpaneButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool cancelDefault)
        {
            StartPerfectIt();
        }
    }
}
#pragma warning restore 1591
