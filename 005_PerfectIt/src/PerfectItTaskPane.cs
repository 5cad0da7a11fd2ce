/*
 * Hosts the PerfectIt task pane inside Word. The constructor sets up DPI-scaled sizes and three
 * docked panels, then shows the loading view. LoadPerfectIt runs the loading service and either
 * sets the pane title from the license result or disables the pane's controls on failure. Most
 * services are fetched from Configuration.SingletonServices on first property read and cached in
 * private fields, so later reads reuse the same instance. PopulateChecksMenu fills a drop-down
 * menu and a tree view from the style's checks, OnResize switches the current check view's
 * low-height mode, and Dispose releases the child panes.
 */
namespace PerfectIt
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Linq;
    using System.Diagnostics;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Threading;
    using LanguageExt;
    using AddinExpress.MSO;
    using AddinExpress.WD;
    using AddinExpress.ToolbarControls;
    using Word = TorvoTor.PerfectIt.Interop.Word;
    using TorvoTor;
    using TorvoTor.Controls;
    using TorvoTor.Controls.Forms;
    using TorvoTor.Controls.Utilities;
    using TorvoTor.DataTypes;
    using TorvoTor.Licensing.Core;
    using TorvoTor.Licensing.DataTypes;
    using TorvoTor.Logging;
    using TorvoTor.Spelling;
    using TorvoTor.PerfectIt.Core;
    using TorvoTor.PerfectIt.Core.Checks.Configuration;
    using TorvoTor.PerfectIt.DataTypes;
    using TorvoTor.PerfectIt.DataTypes.Checks;
    using TorvoTor.PerfectIt.Styles;
    using TorvoTor.PerfectIt.UI.Winforms.Views;
    using TorvoTor.PerfectIt.UI.Winforms.ViewModels;
    using PerfectIt.Configuration;
    using PerfectIt.Helpers;
    using PerfectIt.Licensing;
    using PerfectIt.Models;
    using PerfectIt.MultiDoc;
    using PerfectIt.Preferences;
    using PerfectIt.Properties;
    using PerfectIt.TaskPaneUI;

    [TracerAttributes.TraceOn(TracerAttributes.TraceTarget.Private)]
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Backing fields for the lazily resolved services exposed by the properties below; each
        /// stays null until its property is first read.
        /// </summary>
        private ISpellingService spellingService;
        private ILoggerService logger;
        private ILicenseRegistration licenseRegistration;
        private LicenseDataModel licenseModel;
        private ILicenseActivationService licenseActivationService;
        private IStyleService styleService;
        private IStyleImportExportService pftStyleImportExportService;
        private IStyleImportExportService csvStyleImportExportService;
        private IFeaturesService featuresService;
        private IProgressUpdateService progressUpdateService;
        /// <summary>
        /// Starts as the Empty instance, so it is never null before real issue data arrives.
        /// </summary>
        private IssueInfoViewModel issueInfo = IssueInfoViewModel.Empty;
        private UserPreferences userPreferences;
        /// <summary>
        /// Taken from the add-in module's current instance when the pane object is created.
        /// </summary>
        private AddinModule addinModule = AddinModule.CurrentInstance;
        /// <summary>
        /// Set at the end of the constructor from the dispatcher of the thread that built the pane.
        /// </summary>
        private readonly Dispatcher uiDispatcher;
        private int initialPosition = 0;
        /// <summary>
        /// Pixel sizes scaled by Utils.GetDPISize. fullPaneHeight is the threshold that OnResize
        /// compares the vertical layout height against.
        /// </summary>
        private int fullPaneHeight = Utils.GetDPISize(426);
        private int minRegionSize = Utils.GetDPISize(250);
        private int maxRegionSize = Utils.GetDPISize(500);
        private int compactWidth = Utils.GetDPISize(260);
        /// <summary>
        /// Has five slots, but the constructor fills only indexes 0 to 2, so the rest stay 0.
        /// </summary>
        private int[] panelHeights = new int[5];
        private MultiDocWriterCollection multiDocWriters;
        private MultiDocSettingsModel multiDocSettings;
        private MultiDocController multiDocController;
        private MultiCheckContainerPane multiCheckPane;
        private VerticalContainer verticalContainer;
        private HorizontalContainer horizontalContainer;
        private string documentName;
        private Panel leftColumnPanel;
        private Panel middlePanel;
        private Panel rightPanel;
        private Balloons balloons;
        private bool isBusy;
        private DataTypes.NagType nagType;
        private Image firstStatusImage;
        private Image secondStatusImage;
        private Image thirdStatusImage;
        private int originalHeight;
        private int originalWidth;
        public AddinModule perfectItRibbon;
        private WaitForm waitForm;
        private string statusText;
        private string debugText;
        private string detailText;
        private bool showAutosaveNotice;
        /// <summary>
        /// The AppModel is created on the first read of Model, not when the pane is built.
        /// </summary>
        private Lazy<AppModel> appModelLazy = new Lazy<AppModel>(() => new AppModel());
        private IndicatorsPane indicatorsPane;
        private ErrorNavigationPane errorNavigationPane;
        private StartInstructionsPane startInstructionsPane;
        private StartButtonsPane startButtonsPane;
        private PoweredByPane poweredByPane;
        private LoadingPane loadingPane;
        private CheckDetailsHolderPane checkDetailsHolder;
        private TaskListContainerPane taskListContainer;
        private TopMenu topMenu;
        private ADXWordTaskPanePosition taskPanePosition = ADXWordTaskPanePosition.Unknown;
        private GatherInfo gatherInfo;
        private MyListBoxProperties mainListBoxProperties;
        private MyListBoxProperties extraMainListBoxProperties;
        private MyListBoxProperties reverseListBoxProperties;
        private MyListBoxProperties checkListProperties;
        private MyListBoxProperties listBoxProperties;
        private int activeListIndex;
        private int progressCount;
        private string documentText;
        private string lastFileName;
        private int currentPage;
        private bool isRefreshing;
        public DateTime startTime;
        public DateTime endTime;
        private Word.Application wordApplication;
        private bool enabledState = true;
        public bool blnKeyBoardMode;
        public bool blnChangesOnly;
        private int currentCheckCount;
        private DataTypes.CurrentViews currentView = DataTypes.CurrentViews.Unknown;
        private bool isTaskRunning;
        private int selectedCheckCount;
        private bool isCheckingStarted;
        public bool blnMustClose;
        private bool fileCleared;
        private bool balloonShown;
        private Balloons.BalloonPurpose balloonPurpose;
        /// <summary>
        /// OnResize reads and clears this flag. When it is true, the next resize invalidates the
        /// pane and its children once.
        /// </summary>
        private bool layoutApplied = false;
        private IContainer components = null;
        private ADXWordControlAdapter wordControlAdapter;
        private System.Windows.Forms.Timer balloonTimer;

        #region Public constructors
        /// <summary>
        /// Initializes a new instance of the class.</summary>
        public PerfectItTaskPane()
        {
            //
            // VERY IMPORTANT: WE MUST CALL Init METHOD BEFORE ANY OPERATION with GUI. Otherwise you'll get an exception!
            //
            this.InitializeComponent();

            // Records the base Enabled value as it stands straight after designer initialization.
            enabledState = base.Enabled;
            // DPI-scaled heights for the first three layout slots.
            panelHeights[0] = Utils.GetDPISize(524);
            panelHeights[1] = Utils.GetDPISize(508);
            panelHeights[2] = Utils.GetDPISize(482);
            // Three panels, each the DPI-scaled width of 300 and docked left, so they line up side
            // by side from the left edge.
            leftColumnPanel = new Panel();
            leftColumnPanel.Width = Utils.GetDPISize(300);
            leftColumnPanel.Dock = DockStyle.Left;
            middlePanel = new Panel();
            middlePanel.Width = Utils.GetDPISize(300);
            middlePanel.Dock = DockStyle.Left;
            rightPanel = new Panel();
            rightPanel.Width = Utils.GetDPISize(300);
            rightPanel.Dock = DockStyle.Left;

            // The window icon is a square whose side is the DPI-scaled value of 16.
            var iAppSize = Utils.GetDPISize(16);
            Icon = new Icon(ImageResources.GetApplicationLargeIcon(), new Size(iAppSize, iAppSize));

            documentName = FeaturesService.ApplicationName;
            // Size after InitializeComponent, kept as the designer's baseline dimensions.
            originalHeight = this.Height;
            originalWidth = this.Width;
            blnMustClose = false;
            // The status images take GetScaledIcon indexes in reverse order: the third image uses
            // 0 and the first uses 2.
            thirdStatusImage = this.GetScaledIcon(0);
            secondStatusImage = this.GetScaledIcon(1);
            firstStatusImage = this.GetScaledIcon(2);
            // The pane shows the loading view as soon as it is constructed.
            this.MakeScreen(DataTypes.CurrentViews.Loading);
            uiDispatcher = Dispatcher.CurrentDispatcher;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created on first read with a single JSON writer in the collection. Later reads return
        /// that same collection.
        /// </summary>
        public MultiDocWriterCollection MultiDocWriter
        {
            get
            {
                return multiDocWriters ?? (multiDocWriters = new MultiDocWriterCollection()
                    .Add(new MultiDocJsonWriter()));
            }
        }
        public MultiDocSettingsModel MultiDocSettings => multiDocSettings ?? (multiDocSettings = new MultiDocSettingsModel());
        /// <summary>
        /// Built from MultiDocSettings, so reading it also creates the settings model if needed.
        /// Controller and property then share one settings instance.
        /// </summary>
        public MultiDocController MultiDocController => multiDocController ?? (multiDocController = new MultiDocController(MultiDocSettings));

        /// <summary>
        /// Plain accessors over the backing fields, with no validation or change notification.
        /// </summary>
        private DataTypes.NagType GetNagType() => nagType;
        private void SetNagType(DataTypes.NagType value) => nagType = value;

        public string strLog { get; set; }

        private string GetStatusText() => statusText;
        private void SetStatusText(string value) => statusText = value;
        private string GetDebugText() => debugText;
        private void SetDebugText(string value) => debugText = value;
        private string GetDetailText() => detailText;
        private void SetDetailText(string value) => detailText = value;
        private bool GetAutosaveFlag() => showAutosaveNotice;
        private void SetAutosaveFlag(bool value) => showAutosaveNotice = value;

        /// <summary>
        /// These return delegates rather than values. Each call of the returned Func reads the
        /// preference at that moment, and the Action writes straight to the shared preferences
        /// service.
        /// </summary>
        private Func<bool> GetShowAutosaveNotification() =>
            () => Configuration.SingletonServices.UserPreferencesService.ShowAutosaveNotification;

        private Action<bool> GetEnabledUpdater() =>
            value => Configuration.SingletonServices.UserPreferencesService.ShowAutosaveNotification = value;
        #endregion

        public void LoadPerfectIt()
        {
            try
            {
                Refresh();
                // Runs before the loading service, so multi-document settings are loaded, or the
                // trace log reset, first.
                EnsureSettingsFile();
                var showTrialNag = false;
                // On success, Initialize yields a tuple whose first item holds the current
                // license, second the nag type and third the trial-nag flag.
                var r = PerfectIt.Services.LoadingService.Initialize(StyleService, LicenseRegistration,
                    LicenseModel, false);
                // Map stores the nag type and trial flag as side effects and yields the current
                // license, or a new empty LicenseData when it is null, so UpdateTitle never
                // receives null.
                var v = r.Map(t =>
                {
                    nagType = t.Item2;
                    showTrialNag = t.Item3;
                    return t.Item1.CurrentLicense ?? new LicenseData();
                });

                // On success, the title is set from the registration state. On failure, the
                // message is logged, the logger's text is shown with an exit action, and the
                // pane's controls are disabled.
                v.Match(
                    t => UpdateTitle(LicenseModel.IsRegistered, t),
                    e =>
                    {
                        Logger.LogError(e.Message);
                        ShowErrorFormAndContinue(Logger.ToText(), false, () => Environment.Exit(0));
                        // Only direct children of the pane are disabled here; their own child
                        // controls follow through WinForms Enabled inheritance.
                        foreach (Control control in Controls) control.Enabled = false;
                    });
            }
            catch (Exception e)
            {
                // Any exception thrown outside the result path, including from EnsureSettingsFile,
                // goes to the debug error form with a continuation that does nothing.
                ShowErrorFormWithException(e, "ShowDebugError", false, () => { });
            }
        }

        /// <summary>
        /// For a registered license named "Team", the title is the application name, then
        /// VersionHelper.Beta, then " (Team)". An unregistered one ends with " (Unlicensed)" and
        /// ignores the license details.
        /// </summary>
        private void UpdateTitle(bool FullVersion, LicenseData LicenseDetails)
        {
            if (FullVersion)
                Text = documentName + VersionHelper.Beta + " (" + LicenseDetails.Name + ")";else
                Text = documentName + VersionHelper.Beta + " (Unlicensed)";
        }

        /// <summary>
        /// In multi-document mode this only loads the multi-document settings. Otherwise it keeps
        /// Trace.log small: a file longer than 4000 bytes is emptied and a missing file is created
        /// empty. For example, a 4001-byte log drops to 0 bytes, while a 4000-byte one is left as
        /// is.
        /// </summary>
        private void EnsureSettingsFile()
        {
            var strFilePath = FileHelper.FullFilePath("Trace.log");

            if (Settings.Default.MultiDoc)
                MultiDocController.LoadSettings();
            else
            {
                var FileInf = new FileInfo(strFilePath);
                if (FileInf.Exists)
                {
                    var iLength = FileInf.Length;
                    // FileInfo.Length is measured in bytes.
                    if (iLength > 4000)
                        using (var objWriter = new StreamWriter(strFilePath))
                        {
                            objWriter.Write(string.Empty);
                        }
                }
                else
                {
                    // Creates the log file so that later writers find it present.
                    using (var objWriter = new StreamWriter(strFilePath))
                    {
                        objWriter.Write(string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Reading Model builds the AppModel once through the Lazy field and returns the same
        /// instance afterwards.
        /// </summary>
        public AppModel Model =>
            appModelLazy.Value;

        /// <summary>
        /// Each service property follows the same pattern: fetch from the singleton configuration
        /// on first read, cache in the field, and skip the lookup afterwards.
        /// </summary>
        public ISpellingService SpellingService =>
            spellingService ?? (spellingService = Configuration.SingletonServices.SpellingService);

        public ILoggerService Logger =>
            logger ?? (logger = Configuration.SingletonServices.Logger);

        public IFeaturesService FeaturesService =>
            featuresService ?? (featuresService = Configuration.SingletonServices.FeaturesService);

        /// <summary>
        ///     Use this for all access to and from Preferences, as we may be Desktop addin
        /// </summary>
        public UserPreferences PreferencesService =>
            userPreferences ?? (userPreferences = Configuration.SingletonServices.UserPreferencesService);

        /// <summary>
        /// The license properties share the singleton instances, so changes made through them are
        /// seen by any other code using SingletonServices.
        /// </summary>
        public ILicenseRegistration LicenseRegistration =>
            licenseRegistration ?? (licenseRegistration = Configuration.SingletonServices.LicenseRegistrationService);

        public LicenseDataModel LicenseModel =>
            licenseModel ?? (licenseModel = Configuration.SingletonServices.LicenseModel);

        public ILicenseActivationService LicenseActivationService =>
            licenseActivationService ?? (licenseActivationService = Configuration.SingletonServices.LicenseActivationService);

        public IStyleService StyleService =>
            styleService ?? (styleService = Configuration.SingletonServices.StyleService);

        public IStyleImportExportService PftStyleImportExportService =>
            pftStyleImportExportService ?? (pftStyleImportExportService = Configuration.SingletonServices.PftImportExportService);

        public IStyleImportExportService
            CsvStyleImportExportService =>
            csvStyleImportExportService ?? (csvStyleImportExportService = Configuration.SingletonServices.CsvImportExportService);

        /// <summary>
        /// Unlike the other services, this one is created here rather than fetched. The adapter
        /// wraps QueueViewRefresh, so integer progress updates are routed into a queued view
        /// refresh.
        /// </summary>
        public IProgressUpdateService ProgressUpdateService =>
            progressUpdateService ?? (progressUpdateService = new global::ProgressUpdateAdapter(new global::System.Action<int>(QueueViewRefresh)));

        /// <summary>
        /// Clears both targets and removes the handler before adding it, so repeated calls neither
        /// duplicate nodes or items nor stack multiple OnTreeNodeClicked subscriptions.
        /// </summary>
        private void PopulateChecksMenu(MainStripMenuItemEx cmdHelp, PopupTreeView popupTreeView)
        {
            popupTreeView.Nodes.Clear();
            cmdHelp.DropDownItems.Clear();
            popupTreeView.SelectedNodeChanged -= OnTreeNodeClicked;
            popupTreeView.SelectedNodeChanged += OnTreeNodeClicked;

            // The menu is built from the full list of checks the current style allows among the
            // available tests. The model's selected checks are that list minus the ones excluded
            // in user preferences.
            var x = PerfectIt.Helpers.ChecksToIncludeHelper.GetChecksToIncludeFromStyle(StyleService,
                Model.CurrentStyle, FeaturesService.AvailableTests);
            Model.SelectedChecks =
                PerfectIt.Helpers.ChecksToIncludeHelper.RemoveExcludedChecksFrom(x, PreferencesService.SelectedChecks);

            // Order by selection category. 
            x.GroupBySelectionCategory().Iter(z => z.Match(
                group => AddCheckGroupMenu(cmdHelp.DropDownItems, popupTreeView.Nodes, group),
                check => AddCheckMenuItem(cmdHelp.DropDownItems, popupTreeView.Nodes, check)));
            // Force Misc into last position.
            AddMenuItem(cmdHelp.DropDownItems, popupTreeView.Nodes, "Misc", "Misc", OnStartClick);

            // Added after Misc, so "Check All" is the final entry in both the menu and the tree.
            AddMenuItem(cmdHelp.DropDownItems, popupTreeView.Nodes, "Check All", "Check All", OnRestartClick);
        }

        /// <summary>
        /// The group key serves as the caption and, with spaces removed, as the item name: "Word
        /// Choice" becomes "WordChoiceMenu". The group item gets no click handler; only its child
        /// items do.
        /// </summary>
        private void AddCheckGroupMenu(ToolStripItemCollection menuItems, TreeNodeCollection rootNode,
            IGrouping<string, CheckType> z)
        {
            var toolStripMenuItem = new MainStripMenuItemEx
            {
                Name = z.Key.Replace(" ", string.Empty) + "Menu",
                Text = z.Key
            };

            menuItems.Add(toolStripMenuItem);

            var treeNode = new TreeNode(z.Key);
            rootNode.Add(treeNode);

            foreach (var value in z) AddCheckMenuItem(toolStripMenuItem.DropDownItems, treeNode.Nodes, value);
        }

        private void AddCheckMenuItem(ToolStripItemCollection menuItems, TreeNodeCollection rootNodes, CheckType item)
        {
            // The menu item's Name is the internal check name, while both the caption and the tree
            // node show the display name.
            AddMenuItem(menuItems, rootNodes, item.Name.Value, item.DisplayName.Value, OnCommandItemClick);
        }


        /// <summary>
        /// The tree node receives only the caption text, with no name or handler attached. Clicks
        /// in the tree are handled through the SelectedNodeChanged subscription instead.
        /// </summary>
        private void AddMenuItem(ToolStripItemCollection menuItems,
            TreeNodeCollection rootNodes,
            string name,
            string caption,
            EventHandler clickHandler)
        {
            var menuItem = new MainStripMenuItemEx
            {
                Name = name,
                Text = caption
            };
            menuItems.Add(menuItem);
            menuItem.Click += clickHandler;
            rootNodes.Add(caption);
        }

        #region Protected methods

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // layoutApplied is cleared on every resize, so the full invalidate happens only on the
            // first resize after the flag is set.
            if (layoutApplied) Invalidate(true);
            layoutApplied = false;
            if (verticalContainer != null)
            {
                // Example: fullPaneHeight is the DPI-scaled 426. A layout height of 500 clears
                // LowHeight, while 400, or exactly 426, sets it.
                if (verticalContainer.ContentLayout.Height > fullPaneHeight)
                {
                    if (CurrentCheckInfo != null) CurrentCheckInfo.LowHeight = false;
                }
                else if (CurrentCheckInfo != null) CurrentCheckInfo.LowHeight = true;
            }
        }


        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Each pane is disposed only when present and then set to null, so no reference to a
            // disposed control remains in the pane's fields.
            if (disposing)
            {
                // ReSharper disable once MergeConditionalExpression
                if (leftColumnPanel != null) leftColumnPanel.Dispose();
                leftColumnPanel = null;
                // ReSharper disable once MergeConditionalExpression
                if (middlePanel != null) middlePanel.Dispose();
                middlePanel = null;
                // ReSharper disable once MergeConditionalExpression
                if (rightPanel != null) rightPanel.Dispose();
                rightPanel = null;
                // ReSharper disable once MergeConditionalExpression
                if (indicatorsPane != null) indicatorsPane.Dispose();
                indicatorsPane = null;
                // ReSharper disable once MergeConditionalExpression
                if (multiCheckPane != null) multiCheckPane.Dispose();
                multiCheckPane = null;
                // The check details holder's child views are disposed one by one, and their
                // references on the holder are cleared.
                if (checkDetailsHolder.FixContainer != null) checkDetailsHolder.FixContainer.Dispose();
                checkDetailsHolder.FixContainer = null;
                if (loadingPane != null)
                    loadingPane.Dispose();
                loadingPane = null;
                // ReSharper disable once MergeConditionalExpression
                if (startInstructionsPane != null) startInstructionsPane.Dispose();
                startInstructionsPane = null;
                // ReSharper disable once MergeConditionalExpression
                if (startButtonsPane != null) startButtonsPane.Dispose();
                startButtonsPane = null;
                if (checkDetailsHolder.CurrentCheckInfo != null) checkDetailsHolder.CurrentCheckInfo.Dispose();
                checkDetailsHolder.CurrentCheckInfo = null;
                if (checkDetailsHolder.DetailedExplanation != null) checkDetailsHolder.DetailedExplanation.Dispose();
                checkDetailsHolder.DetailedExplanation = null;
                // ReSharper disable once MergeConditionalExpression
                if (taskListContainer != null) taskListContainer.Dispose();
                taskListContainer = null;
                // ReSharper disable once MergeConditionalExpression
                if (verticalContainer != null) verticalContainer.Dispose();
                verticalContainer = null;
                // ReSharper disable once MergeConditionalExpression
                if (horizontalContainer != null) horizontalContainer.Dispose();
                horizontalContainer = null;
                // ReSharper disable once MergeConditionalExpression
                if (components != null) components.Dispose();
            }

            // Base disposal runs whether or not disposing is true, after the pane's own resources
            // are released.
            base.Dispose(disposing);
        }

        #endregion
    }

}
