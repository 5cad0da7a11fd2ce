/*
 * Runs the AutoFix dialog, which lists the non-ignored find-and-replace corrections of the chosen
 * style sheet and, on Run, applies them to the active Word document or to the current selection.
 * The constructor reads user preferences, fills the style list from the styles the licence allows,
 * and builds the grid. Changing the style, or saving in the style sheet editor, rebuilds the grid.
 * Run checks the document, decides how tracked revisions are handled, collects bookmark-delimited
 * sections and hands everything to a WildcardFR instance, whose progress callbacks drive a wait
 * form. Results become an RTF report, and failures go through a log-based error form that decides
 * whether the dialog stays usable.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using TorvoTor.Spelling;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Core;
using TorvoTor.Licensing.Core.Models;
using LanguageExt;
using PerfectIt.Preferences;
using PerfectIt.Helpers;
using Tracer = TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter;

namespace PerfectIt
{
    using PerfectIt.Models;
    using TorvoTor.Controls.Forms;
    using TorvoTor.PerfectIt.Core.DataTypes;
    using TorvoTor.Controls.Helpers;
    using TorvoTor.Controls.Utilities;
    using TorvoTor.PerfectIt.Core.DataTypes.Checks;
    using TorvoTor.PerfectIt.DataTypes.Checks;
    using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
    using TorvoTor.PerfectIt.DataTypes.Sections;
    using TorvoTor.PerfectIt.DataTypes.Styles;
    using TorvoTor.PerfectIt.DataTypes;
    using TorvoTor.PerfectIt.Core.Checks;
    using TorvoTor.PerfectIt.Core.Checks.Configuration;
    using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
    using TorvoTor.Controls.DPIHelpers;

    /// <summary>
    /// WordApp must be assigned by the caller before Run is clicked, because the run reads the
    /// active document and the selection through it without checking it for null.
    /// </summary>
    public class AutoFix : Form
    {
        #region Private Form Fields
        /// <summary>
        /// Shared trace logger. Each traced method reports a failure through m.Failed and then
        /// rethrows, so exceptions still reach the caller.
        /// </summary>
        private static LoggerAdapter log = Tracer.GetLogger(typeof(AutoFix));

        private ISpellingService spellingService;
        private ILoggerService loggerService;
        private IStyleService styleService;
        private IFeaturesService featuresService;
        private ILicenseModel licenseModel;

        private Help _helpService;

        /// <summary>
        /// Shared application model. Its CurrentStyle and docTesting persist across runs and are
        /// read by the grid builder, the run and the error report.
        /// </summary>
        private AppModel m_oApp;
        private string strAppVersion;
        public bool readOnly = false;

        /// <summary>
        /// Read reloads stored preferences and Write persists them. Several handlers call Read
        /// first so that they pick up changes made elsewhere.
        /// </summary>
        private UserPreferences m_oPrefs;

        /// <summary>
        /// Set by RevisionsInterface. When true, the revisions view and the rulers were switched
        /// off for the run, and FormClosing checks it before restoring them. It is also handed to
        /// WildcardFR as blnSelectionSearch.
        /// </summary>
        private bool showRevisions;

        /// <summary>
        /// Backing flag for HitError. It is copied into WildcardFR before a run and overwritten
        /// with the style sheet editor's flag when that editor closes.
        /// </summary>
        private bool blnHitError = false;

        /// <summary>
        /// Covers the whole document, or only the selection after the user answers Yes. Its bounds
        /// become both the section range and the search range.
        /// </summary>
        private TorvoTor.PerfectIt.Interop.Word.Range docRange;

        private WaitForm waitForm;
        /// <summary>
        /// Number of work units expected in the current progress stage.
        /// </summary>
        private int progressTopValue;
        /// <summary>
        /// Total size of the bar in steps. It is 50 after a reset and is set to 100 for a run.
        /// </summary>
        private decimal progressMax;
        /// <summary>
        /// Share of progressMax given to the current stage.
        /// </summary>
        private decimal progressPortion;
        /// <summary>
        /// Bar steps added per work unit; progressPortion divided by progressTopValue.
        /// </summary>
        private decimal progressStep;
        /// <summary>
        /// Fractional bar position. Only changes that cross a whole step are posted to the wait
        /// form.
        /// </summary>
        private decimal progressCurrent;

        private System.ComponentModel.IContainer components;
        private Button btnClose;
        private Button btnSettings;
        private Button btnRun;
        private GroupBox grpStyleChoices;
        private DataGridView styleChoicesGrid;
        private Button btnStyleSheetEditor;
        private Label lblStyles;
        private TorvoTor.Controls.ExComboBox cmbStyles;
        private Label lblDescription;
        private GroupBox grpDescription;
        private CheckBox chkIgnoreRevisions;
        #endregion

        #region Public Form Fields
        public TorvoTor.PerfectIt.Interop.Word.Application WordApp;
        /// <summary>
        /// After the style sheet editor closes, this carries the editor's flag. An exception there
        /// sets it to true before the form closes.
        /// </summary>
        public bool HitError
        {
            get { return blnHitError; }
            set { blnHitError = value; }
        }
        #endregion

        #region Constructor
        public AutoFix(ISpellingService spellingService, 
            ILoggerService logger, 
            IStyleService styleService, 
            IFeaturesService featuresService,
            UserPreferences userPreferences,
            AppModel model,
            Help helpService,
            ILicenseModel licenseModel)
        {
            // The trace scope records every argument. Any failure in the body is reported and
            // rethrown, so construction fails visibly instead of leaving a half-built form.
            using (var m = log.TraceMethod(nameof(AutoFix), nameof(spellingService).NameValue(spellingService), nameof(logger).NameValue(logger), nameof(styleService).NameValue(styleService),
                nameof(featuresService).NameValue(featuresService), nameof(userPreferences).NameValue(userPreferences), nameof(model).NameValue(model), nameof(helpService).NameValue(helpService),
                nameof(licenseModel).NameValue(licenseModel)))
            {
                strAppVersion = string.Empty;
                // Matches the value ResetProgressTracking restores.
                this.progressMax = 50;
                components = null;

                try
                {
                    this.loggerService = logger ?? throw new ArgumentNullException(nameof(logger));
                    this.spellingService = spellingService ?? throw new ArgumentNullException(nameof(spellingService));

                    this.m_oApp = model ?? throw new ArgumentNullException(nameof(model));
                    this._helpService = helpService ?? throw new ArgumentNullException(nameof(helpService));
                    this.featuresService = featuresService ?? throw new ArgumentNullException(nameof(featuresService));
                    this.styleService = styleService ?? throw new ArgumentNullException(nameof(styleService));
                    this.licenseModel = licenseModel ?? throw new ArgumentNullException(nameof(licenseModel));

                    // Must run before SetStyleChoices and buildStyleChoices, because they fill
                    // cmbStyles and styleChoicesGrid, which are created here.
                    InitializeComponent();

                    strAppVersion = featuresService.ApplicationName;

                    this.m_oPrefs = userPreferences ?? throw new ArgumentNullException(nameof(userPreferences));

                    // Loads the stored preferences before CurrentStyle is copied from them;
                    // otherwise the model would receive the unloaded value.
                    m_oPrefs.Read();

                    this.m_oApp.CurrentStyle = this.m_oPrefs.CurrentStyle;

                    // Only styles permitted by the licence's style locks are offered.
                    Lst<StyleId> theStyles = this.styleService.GetAvailableStyles(this.licenseModel.CurrentLicense.GetStyleLocks(), false, true);

                    // If the stored style is not among these, the combo falls back to the default
                    // style name.
                    SetStyleChoices(this.m_oApp.CurrentStyle, theStyles);

                    buildStyleChoices();

                    btnSettings.Visible = true;
                }
                catch (Exception ex)
                {
                    m.Failed(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a closure rather than a value, so the style sheet editor reads the live
        /// preference each time it asks.
        /// </summary>
        private Func<bool> GetAutoSaveState()
        {
            return () => { return this.m_oPrefs.ShowAutosaveNotification; };
        }

        /// <summary>
        /// Closure that writes straight into the shared preferences object; persisting them is left
        /// to whoever later calls Write.
        /// </summary>
        private Action<bool> SetAutoSaveState()
        {
            return (e) => { this.m_oPrefs.ShowAutosaveNotification = e; };
        }

        private void BuildStyleDocWindow()
        {
            _helpService.BuildingAStyle();
        }

        /// <summary>
        /// Rebuilds the combo from scratch and skips styles with an empty name. For example, if the
        /// list holds A, an unnamed entry and B, and the selected style is B, the combo gets A and
        /// B and shows B. If the selection matches none of them, the combo shows the default style
        /// name instead.
        /// </summary>
        private void SetStyleChoices(StyleId selectedStyle, Lst<StyleId> theStyles)
        {
            cmbStyles.Items.Clear();

            bool found = false;
            foreach (StyleId style in theStyles)
            {
                if (String.IsNullOrEmpty(style.Name))
                    continue;
                cmbStyles.Items.Add(StyleListItem.New(style, false));
                if (selectedStyle == style)
                    found = true;
            }

            // The chosen StyleListItem is converted to its display text, because only Text is set
            // here, not SelectedItem.
            cmbStyles.Text = (string)(found ? StyleListItem.New(selectedStyle, false) : StyleListItem.New(StyleId.New(StyleListHelper.MyStyleName), false));
        }
        #endregion

        #region Private Form Methods

        private void buildStyleChoices()
        {
            // If the style or its AutoFix rule is absent, the chain yields no rows and the grid is
            // empty. Each non-ignored choice becomes one row, with its terms joined by " or ". For
            // example, search terms e-mail and E-mail with replacement email give the row "e-mail
            // or E-mail" → "email". Rows are then sorted by search text.
            var choices = styleService.GetStyle(m_oApp.CurrentStyle)
                            .Bind(style => style.Rules.Find(CheckTypes.AutoFix.Id))
                            .Bind(rule => rule.Choices.FlattenValues())
                            .Where(choice => choice.Ignore.Equals(false))
                            .Map(style => new FindReplaceRow<CheckId, string, string>(CheckTypes.AutoFix.Id, string.Join(" or ", style.SearchTerms), string.Join(" or ", style.ReplaceTerms)))
                            .OrderBy(tu => tu.SearchFor);

            // The grid binds to a snapshot list, so later style changes show only after this
            // method runs again.
            var bindingSource1 = new BindingSource
            {
                DataSource = choices.ToList()
            };

            styleChoicesGrid.DataSource = bindingSource1;

            // Columns are generated only once the data source is bound, so this call must follow
            // the binding.
            SetColumnPropertiesForGrid();
        }

        /// <summary>
        /// Relies on the row type producing columns named SearchFor and ReplaceWith; the indexers
        /// below must match those property names. Every column ends up read-only.
        /// </summary>
        private void SetColumnPropertiesForGrid()
        {
            int intGridWidth;
            int intVisibleColumnCount;

            // Skips all styling when binding produced no columns.
            if (styleChoicesGrid.Columns.Count > 0)
            {
                styleChoicesGrid.Columns["SearchFor"].HeaderText = "Word or Phrase";
                styleChoicesGrid.Columns["ReplaceWith"].HeaderText = "Housestyle";

                foreach (DataGridViewColumn r in styleChoicesGrid.Columns)
                {
                    r.ReadOnly = true;
                }

                intGridWidth = styleChoicesGrid.Width;
                intVisibleColumnCount = 0;
                foreach (DataGridViewColumn dataColumn in styleChoicesGrid.Columns)
                    if (dataColumn.Visible)
                        intVisibleColumnCount++;

                // Hides helper columns by header text. SearchFor and ReplaceWith were relabelled
                // above, so none of these tests match them.
                foreach (DataGridViewColumn dataColumn in styleChoicesGrid.Columns)
                {
                    if (dataColumn.HeaderText == "Find")
                        dataColumn.ReadOnly = true;
                    else if (dataColumn.HeaderText == "Count")
                        dataColumn.Visible = false;
                    else if (dataColumn.HeaderText == "User")
                        dataColumn.Visible = false;
                    else if (dataColumn.HeaderText == "Sentence Case")
                        dataColumn.Visible = false;
                    else if (dataColumn.HeaderText == "check value")
                        dataColumn.Visible = false;

                    dataColumn.ReadOnly = true;
                }

                // Each visible column gets half the grid width, measured before any column was
                // hidden. For example, a 420-pixel grid gives 210 pixels per visible column.
                foreach (DataGridViewColumn dataColumn in styleChoicesGrid.Columns)
                    if (dataColumn.Visible)
                        dataColumn.Width = intGridWidth / 2;
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Lets the base class compute the hit-test result first, then adjusts it.
            if (m.Msg == 0x84)
            {   // Trap  WM_NCHITTEST
                int pos = m.Result.ToInt32();
                // Codes 10 to 17 cover the sizing edges and corners. Code 18 is the plain border,
                // so dragging an edge no longer resizes the form.
                if (pos >= 10 && pos <= 17) // it’s a border
                    m.Result = (IntPtr)18;  // Lie, pretend it’s the title bar
            }
        }

        /// <summary>
        /// Returns true only when a document exists, is either unprotected or protected for
        /// revisions only, and its full range contains text. Each failure shows its own message
        /// before returning false.
        /// </summary>
        private bool GetCurrentDocument()
        {
            bool blnValidContext = true;

            // Reuses a document already held in the model and asks Word for the active document
            // only when none is set.
            if (this.m_oApp.docTesting == null)
            {
                try
                {
                    this.m_oApp.docTesting = WordApp.ActiveDocument;
                }
                catch (Exception e)
                {

                }
            }

            if (this.m_oApp.docTesting != null)
            {
                // Only the two protection types tested here let the run proceed. Any other
                // protection blocks it.
                if (this.m_oApp.docTesting.ProtectionType != TorvoTor.PerfectIt.Interop.Word.WdProtectionType.wdAllowOnlyRevisions
                            && this.m_oApp.docTesting.ProtectionType != TorvoTor.PerfectIt.Interop.Word.WdProtectionType.wdNoProtection)
                {
                    blnValidContext = false;
                    DialogHelper.ShowBox(
                        this,
                        "Automatic correction does not currently operate on protected documents and will not run. Please unprotect and try again." +
                        Environment.NewLine +
                        Environment.NewLine +
                        "If you are tracking changes and have the AutoFix 'accept changes' option selected, then you can go to 'Review' > 'Track Changes' > 'Lock Tracking', and select 'Unlock'.",
                    String.Empty,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.None);
                }

                if (blnValidContext)
                {
                    docRange = m_oApp.docTesting.Range(Type.Missing, Type.Missing);
                    // An empty document fails the check. No dialog is shown for it when the
                    // MultiDoc setting is on.
                    if (docRange.Text.Length < 1)
                    {
                        blnValidContext = false;
                        if (!Properties.Settings.Default.MultiDoc)
                            DialogHelper.ShowBox(
                            this,
                            "The document is empty.",
                            String.Empty,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.None);
                    }
                }
            }
            else
            {
                blnValidContext = false;
                DialogHelper.ShowBox(
                    this,
                       "No document is open. Please open a document. Close then repopen Perfect-It.",
                       String.Empty,
                       MessageBoxButtons.OK,
                       MessageBoxIcon.None);
            }
            return blnValidContext;
        }

        /// <summary>
        /// Rereads preferences, switches the model to the chosen style, then rebuilds the grid for
        /// it.
        /// </summary>
        private void cmbStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_oPrefs.Read();
            m_oApp.CurrentStyle = (cmbStyles.SelectedItem as StyleListItem).StyleId;
            buildStyleChoices();
        }

        private void creditsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _helpService.AutoFix();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handler for Run. It refreshes the document, checks it, settles revision handling and
        /// scope, builds the sections, runs WildcardFR, and then shows either the report or the
        /// error form.
        /// </summary>
        private void checkForErrorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Always refreshes docTesting to the active document, so the check below looks at
                // the document active now rather than one left from an earlier run.
                m_oApp.docTesting = WordApp.ActiveDocument;
            }
            catch (Exception f)
            {

            }

            bool blnProceed = GetCurrentDocument();
            if (blnProceed)
            {
                m_oPrefs.Read();

                // The form stays disabled during the run. It is re-enabled at the end unless the
                // error form returns false.
                this.Enabled = false;

                // The user's Find flags are stored in preferences so that FormClosing can restore
                // them.
                m_oPrefs.StartedSearchMatchCase = WordApp.Selection.Find.MatchCase;
                m_oPrefs.StartedSearchMatchWild = WordApp.Selection.Find.MatchWildcards;

                // Resets the scope to the whole document on every run. RevisionsInterface, called
                // next, counts revisions within this range.
                docRange = m_oApp.docTesting.Range(Type.Missing, Type.Missing);

                RevisionsInterface();

                // Only a selection longer than 2 characters prompts. For example, Start 100 and
                // End 103 give 3 and ask; Start 100 and End 102 run on the whole document without
                // asking.
                if ((WordApp.Selection.End - WordApp.Selection.Start) > 2)
                {
                    DialogResult msgBoxResult = DialogHelper.ShowBox(
                    this,
                      "Do you want to fix the selected text?" +
                      Environment.NewLine + Environment.NewLine +

                    "Press Yes for the selected text, No for the entire document, or Cancel to review your text and try again.",
                    "Select Text to Fix",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.None);
                    // Yes narrows the range to the selection, No keeps the whole document, and
                    // Cancel skips the run.
                    if (DialogHelper.IsYesOrOK(msgBoxResult))
                        docRange.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                    else if (msgBoxResult == DialogResult.Cancel)
                        blnProceed = false;
                }

                if (blnProceed)
                {
                    string strReport = string.Empty;

                    Cursor.Current = Cursors.WaitCursor;

                    var checkType = CheckTypes.AutoFix;

                    var fixData = new FixData();

                    var aSelection = new TestData
                    {
                        TestType = checkType,
                        CheckRunType = CheckRunTypes.SingleFile
                    };
                    this.waitForm = new WaitForm("Running Automatic Correction in " + featuresService.ApplicationName + $". This may take a while.{Environment.NewLine}To stop the process click the Cancel button.", $"{featuresService.ApplicationName} processing");

                    // The reset must come before progressMax is set to 100; the reset puts it back
                    // to 50.
                    ResetProgressTracking();
                    progressMax = 100;
                    this.waitForm.Show(WinAPI.GetOwnerWindow());
                    this.waitForm.AddInstruction(aSelection.TestType.GetDescriptionForSelector(null, true), "Document Settings");
                    this.waitForm.ResetProgress();

                    // If showing the form with its owner window did not make it visible, it is
                    // shown again without one.
                    if (!this.waitForm.Visible)
                    {
                        this.Enabled = false;
                        this.waitForm.Show();
                    }

                    this.waitForm.Refresh();

                    // If the style has no results for this check, an empty StyleResults is used,
                    // so the run continues with nothing to apply.
                    var legacyStyle = styleService.GetStyleResultsForCheck(this.m_oApp.CurrentStyle, checkType).IfNone(new StyleResults());


                    SectionsData oSections = SectionsData.Empty;

                    TextPosition rangeStart = TextPosition.New(docRange.Start);
                    TextPosition rangeEnd = TextPosition.New(docRange.End);


                    // Sections start as just the range bounds. Every other map is passed as null.
                    SectionsData sectionInfo = SectionExtensions.With(oSections, rangeStart, rangeEnd,
                                                            quoteRanges: ((LanguageExt.Map<QuoteKey, TextBounds>?)null),
                                                            bookmarkRanges: ((LanguageExt.Map<BookmarkKey, TextBounds>?)null),
                                                            paragraphRanges: ((LanguageExt.Map<ParagraphKey, TextBounds>?)null),
                                                            headerRanges: ((LanguageExt.Map<HeaderKey, TextBounds>?)null),
                                                            abstractRanges: ((LanguageExt.Map<AbstractKey, TextBounds>?)null),
                                                            tableRanges: ((LanguageExt.Map<TableKey, TextBounds>?)null),
                                                            figTitleRanges: ((LanguageExt.Map<FigureTitleKey, TextBounds>?)null),
                                                            referenceRanges: ((LanguageExt.Map<ReferenceKey, TextBounds>?)null),
                                                            fieldRanges: ((LanguageExt.Map<FieldKey, TextBounds>?)null),
                                                            sectionRanges: ((LanguageExt.Map<SectionKey, TextBounds>?)null),
                                                            affectedParaRanges: ((LanguageExt.Map<ParagraphKey, bool>?)null)
                                                        );

                    int intStart = 0;
                    int intEnd = 0;
                    int intBookmarks = m_oApp.docTesting.Bookmarks.Count;

                    // Bookmark pairs mark sub-ranges. A PERFIT-prefixed name supplies a start and
                    // a PEND-prefixed name an end, compared case-insensitively because of ToUpper.
                    if (intBookmarks > 0)
                    {
                        if (sectionInfo == null) sectionInfo = SectionsData.Empty;

                        int m = 0;
                        foreach (TorvoTor.PerfectIt.Interop.Word.Bookmark oBookmark in m_oApp.docTesting.Bookmarks)
                        {
                            try
                            {
                                string strBookmark = oBookmark.Name.ToUpper();
                                var strBookmarkLength = strBookmark.Length;
                                if ((strBookmarkLength >= 6) && (strBookmark.Substring(0, 6) == "PERFIT"))
                                {
                                    intStart = oBookmark.Start;
                                }
                                else if ((strBookmarkLength >= 4) && (strBookmark.Substring(0, 4) == "PEND"))
                                {
                                    intEnd = oBookmark.End;
                                }
                                // A pair completes once both values are non-zero, so a start at
                                // position 0 counts as unset. For example, PERFIT1 at 120 followed
                                // by PEND1 ending at 480 stores key 0 with bounds (120, 480). Both
                                // values then reset, and the next pair becomes key 1.
                                if ((intStart > 0) && (intEnd > 0))
                                {
                                    sectionInfo = 
                                        sectionInfo.With(bookmarkRanges: sectionInfo.BookmarkRanges.AddOrUpdate(
                                            BookmarkKey.New(m),
                                            TextBounds.New(intStart, intEnd)));

                                    m++;
                                    intStart = 0;
                                    intEnd = 0;
                                }
                            }
                            catch (Exception ex)
                            {
                            
                            }

                        }
                        // When no complete pair was found, the bookmark map is set explicitly to
                        // empty.
                        if (m == 0)
                            sectionInfo = 
                                sectionInfo.With(bookmarkRanges: LanguageExt.Map<BookmarkKey, TextBounds>.Empty);
                    }


                    bool blnErrorGathering = false;

                    // These one-element arrays are only initial buffers. The results are read back
                    // from WildcardFR's properties after FindMatches, so it may replace them.
                    int[] arrExpected = new int[1];
                    string[,] arrStringResults = new string[1, 1];
                    int[,] arrCountResults = new int[1, 1];
                    TorvoTor.PerfectIt.Interop.Word.Range[,] arrMainMatches = new TorvoTor.PerfectIt.Interop.Word.Range[1, 1];

                    var fwildcardFR = new WildcardFR(featuresService, this.spellingService, this.loggerService, this.styleService);
                    try
                    {
                        // WildcardFR reports progress through this event, and IterationPreter
                        // turns it into wait form updates.
                        fwildcardFR.UpdateForm += new WildcardFR.UpdateFormHandler(IterationPreter);

                        fwildcardFR.HitError = HitError;
                        fwildcardFR.blnSelectionSearch = showRevisions;
                        fwildcardFR.WordApp = WordApp;
                        fwildcardFR.docTesting = m_oApp.docTesting;
                        fwildcardFR.oStyle = legacyStyle;
                        fwildcardFR.arrExpected = arrExpected;
                        fwildcardFR.oPrefs = m_oPrefs;
                        fwildcardFR.oSections = sectionInfo;
                        fwildcardFR.arrMainMatches = arrMainMatches;
                        fwildcardFR.arrStringResults = arrStringResults;
                        fwildcardFR.arrCountResults = arrCountResults;

                        fwildcardFR.gbLngWordVer = 12;

                        fwildcardFR.docRange = docRange;
                        fwildcardFR.FunctionChooser = checkType;

                        // Screen updating is switched off during the search; the finally block
                        // turns it back on even if the search throws.
                        WordApp.ScreenUpdating = false;
                        fwildcardFR.FindMatches(false, chkIgnoreRevisions.Checked, strAppVersion);
                        aSelection.arrResultsCount = fwildcardFR.arrCountResults;
                        aSelection.arrResultsString = fwildcardFR.arrStringResults;

                        // Builds the report text from the result counts and strings that were
                        // copied into aSelection.
                        strReport += CheckRunner.PresentResults(loggerService, aSelection.TestType, aSelection, fixData, string.Empty);

                        if (this.waitForm != null)
                            this.waitForm.Hide();
                    }
                    catch (Exception ex)
                    {
                        string senderInfo = ErrorInfo("frmRibbon.checkForErrorsToolStripMenuItem_Click");
                        loggerService.LogCritical(senderInfo, ex);
                        blnErrorGathering = true;
                    }
                    finally
                    {
                        if (WordApp != null)
                            WordApp.ScreenUpdating = true;
                    }

                    // Success path: show the report, then close this dialog.
                    if (fwildcardFR.HitError == false && blnErrorGathering == false)
                    {
                        // With nothing to report, a minimal RTF message is shown instead.
                        if (string.IsNullOrEmpty(strReport))
                            strReport = @"{\rtf1\ansi The document appears fine and there were no autofixes to apply.}";
                        // RTF paragraph marks are turned into newlines before display.
                        var reportDisplay = new ReportDisplay(strReport.Replace(@"\par", Environment.NewLine), "AutoFix");
                        reportDisplay.ShowDialog();

                        this.Close();
                    }

                    // An error flagged inside WildcardFR joins the same handling as a thrown
                    // exception.
                    if (fwildcardFR.HitError == true)
                    {
                        // no message for the user here. Error dialogs are shown above and skipping is an option. 
                        string senderInfoFrm = ErrorInfo("AutoFix");
                        loggerService.LogDebug(senderInfoFrm);
                        blnErrorGathering = true;
                    }

                    if (blnErrorGathering)
                    {
                        // If the user declines to continue, the dialog is hidden and the method
                        // returns before the form is re-enabled.
                        if (!ShowErrorFormAndContinue(loggerService.ToText(), true))
                        {
                            this.Hide();
                            if (this.waitForm != null)
                                this.waitForm.Hide();
                            return;
                        }
                    }
                }
            }
            // Reached after a failed check, a Cancel, or a decision to continue after an error.
            this.Enabled = true;
            if (this.waitForm != null)
                this.waitForm.Hide();
        }

        private void btnStyleSheetEditor_Click(object sender, EventArgs e)
        {
            try
            {
                // The default style is passed as the template the editor duplicates from.
                StyleId styleToDuplicate = StyleId.New(PerfectIt.Helpers.StyleListHelper.MyStyleName);
                // Per-monitor DPI awareness applies only while the editor is open and ends when
                // the block is disposed.
                using (var dpihelpblock = new DpiContextBlock(DpiHelper.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE))
                {
                    using (var styleEditor = new TorvoTor.PerfectIt.StyleSheetEditor.StyleSheetEditor(
                                                 this.styleService,
                                                 this.loggerService,
                                                 this.featuresService,
                                                 BuildStyleDocWindow,
                                                 this.m_oApp.CurrentStyle,
                                                 styleToDuplicate,
                                                 TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy.EditorMode.Edit,
                                                 GetAutoSaveState(),
                                                 SetAutoSaveState()
                                                 ))
                    {
                        // On OK, the grid is rebuilt first, then the style list is reloaded so
                        // that it reflects what the editor saved.
                        if (DialogHelper.IsYesOrOK(styleEditor.ShowDialog(WinAPI.GetOwnerWindow())))
                        {
                            buildStyleChoices();
                            SetStyleChoices(
                                this.m_oApp.CurrentStyle,
                                styleService.GetAvailableStyles(this.licenseModel.CurrentLicense.GetStyleLocks(), false, true));
                        }

                        HitError = styleEditor.HitError;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure opening or using the editor is logged, flagged through HitError, and
                // closes the dialog.
                this.loggerService.LogDebug(ex);
                HitError = true;
                Close();
            }

        }

        /// <summary>
        /// Chooses whether the revisions view is hidden for the run, following the stored revisions
        /// mode, and records the starting view so it can be restored.
        /// </summary>
        private void RevisionsInterface()
        {
            bool blnWarnRevLimit = false;

            // showRevisions still set from an earlier run of this form marks a repeat run.
            if (showRevisions)
            {
                blnWarnRevLimit = true;
            }

            // IgnoreExisting always hides revisions. AcceptAll hides them only if the range has
            // revisions or tracking is on. AskEachTime starts from false and asks.
            if (m_oPrefs.RevMode == RevisionsMode.IgnoreExisting)
                showRevisions = true;
            else if (m_oPrefs.RevMode == RevisionsMode.AcceptAll)
            {
                if (docRange.Revisions.Count > 0 || m_oApp.docTesting.TrackRevisions) showRevisions = true;
            }
            else if (m_oPrefs.RevMode == RevisionsMode.AskEachTime)
            {
                showRevisions = false;
                // AskEachTime prompts only for more than 5 revisions, or when tracking is on, and
                // only while revisions are displayed. For example, 6 revisions prompt and 5 do not
                // unless tracking is on.
                if ((this.docRange.Revisions.Count > 5 || m_oApp.docTesting.TrackRevisions))
                {
                    if (m_oApp.docTesting.ShowRevisions == true)
                    {
                        DialogResult msgBoxResult = DialogHelper.ShowBox(
                            this,
                              "This document has revisions. Do you want Perfect-It™ to accept them before running?",
                              "Tracked revisions present",
                              MessageBoxButtons.YesNo,
                              MessageBoxIcon.Question);
                        if (DialogHelper.IsYesOrOK(msgBoxResult))
                        {
                            // Yes is stored as AcceptAll, so later runs no longer ask.
                            m_oPrefs.RevMode = RevisionsMode.AcceptAll;
                            m_oPrefs.Write();
                            showRevisions = true;
                        }
                    }
                }
            }

            if (showRevisions)
            {
                // The starting view is recorded only on the first run that hides revisions, so a
                // repeat run does not record an already hidden view.
                if (!blnWarnRevLimit)
                {
                    this.m_oPrefs.StartedWithRevisions = m_oApp.docTesting.ShowRevisions;
                    this.m_oPrefs.StartedWithRulers = this.WordApp.ActiveWindow.DisplayRulers;
                }
                // The view changes only in IgnoreExisting mode or when revisions were displayed at
                // the start.
                if (m_oPrefs.RevMode == RevisionsMode.IgnoreExisting || this.m_oPrefs.StartedWithRevisions == true)
                {
                    if (m_oPrefs.RevisionsModeWarning)
                    {
                        using (var cb = new ConfirmBox("Your document contains tracked revisions, which are accepted for the purposes of running Perfect-It. This is only for the purposes of this test run. Your document will not be affected otherwise.", false, "Tracked revisions present", false, String.Empty, string.Empty))
                        {
                            cb.StartPosition = FormStartPosition.CenterParent;
                            if (DialogHelper.IsYesOrOK(cb.ShowDialog()))
                            {
                                // Ticking the checkbox turns the warning off for later runs.
                                this.m_oPrefs.RevisionsModeWarning = !cb.StopShowingCheckbox;
                                this.m_oPrefs.Write();
                            }
                        }
                    }

                    showRevisions = true;
                    m_oApp.docTesting.ShowRevisions = false;
                    WordApp.ActiveWindow.DisplayRulers = false;
                }
            }
            else if (blnWarnRevLimit)
            {
                // Reached when an earlier run hid revisions but this run does not; the starting
                // revisions view and rulers are switched back on.
                DialogHelper.ShowBox(
                    this,
                    "The document has too many tracked revisions for the Revisions mode. You need to run the function in Preferences.",
                    String.Empty,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.None);

                if (Convert.ToBoolean(m_oPrefs.StartedWithRevisions) == true)
                    m_oApp.docTesting.ShowRevisions = true;
                if (Convert.ToBoolean(m_oPrefs.StartedWithRulers) == true)
                    WordApp.ActiveWindow.DisplayRulers = true;
            }
        }

        /// <summary>
        /// Restores Word's state only when this run hid revisions: rulers, the saved Find flags and
        /// the revisions view, each according to what was recorded at the start.
        /// </summary>
        private void AutoFix_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (showRevisions)
            {
                try
                {
                    if (WordApp != null)
                    {
                        if (m_oPrefs.StartedWithRulers)
                            WordApp.ActiveWindow.DisplayRulers = true;
                        if (WordApp.Selection != null)
                        {
                            WordApp.Selection.Find.MatchCase = m_oPrefs.StartedSearchMatchCase;
                            WordApp.Selection.Find.MatchWildcards = m_oPrefs.StartedSearchMatchWild;
                            if (m_oPrefs.StartedWithRevisions)
                                m_oApp.docTesting.ShowRevisions = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Builds a plain-text diagnostic block: versions, OS, the calling procedure, the installed
        /// UI culture in capitals, the tested document, the style and the revisions flag.
        /// </summary>
        public string ErrorInfo(string senderString)
        {
            using (var m = log.TraceMethod(nameof(ErrorInfo), nameof(senderString).NameValue(senderString)))
            {
                try
                {
                    string msg = string.Empty;
                    try
                    {
                        msg += "Perfect-It™ version: " + VersionHelper.VersionAndBuildType + Environment.NewLine;

                        try
                        {
                            // ShowErrorFormAndContinue searches for this label to tell whether the
                            // diagnostics are already present in the log.
                            if (WordApp != null) msg += "Microsoft Word version: " + WordApp.Version + Environment.NewLine;
                        }
                        catch (Exception ex)
                        {
                            // A failure reading Word's version is logged and a log file is
                            // written, and the block continues without that line.
                            loggerService.LogCritical(nameof(ErrorInfo));
                            loggerService.LogCritical(ex);
                            FileLoggingSetup.CreateLogFile(loggerService);
                        }
                        try
                        {
                            msg += string.Format(
                                    "Microsoft operating system version: {0}{1}",
                                    Environment.OSVersion.Version,
                                    Environment.NewLine);
                        }
                        catch (Exception ex)
                        {
                            loggerService.LogCritical(nameof(ErrorInfo));
                            FileLoggingSetup.CreateLogFile(loggerService);
                        }
                        msg += string.Format(
                                "Process time: {0} seconds{1}",
                                59,
                                Environment.NewLine);
                        // The caller passes a label naming where error handling started.
                        msg += "Procedure used to start error checking: " + senderString + Environment.NewLine;

                        var culture = System.Globalization.CultureInfo.InstalledUICulture;
                        msg += "Current language (basic Landuage code in capitals): " + culture.Name.ToUpper() + Environment.NewLine;

                        // The document name is escaped with EscapeFilename before it is added to
                        // the report.
                        if (m_oApp.docTesting != null) msg += "Document tested: " + m_oApp.docTesting.Name.EscapeFilename() + Environment.NewLine;

                        if (m_oApp != null)
                        {
                            msg += string.Format(
                                "The selected housestyle: {0}{1}",
                                m_oApp.CurrentStyle,
                                Environment.NewLine);
                        }

                        msg += string.Format(
                                  "Used the current selection: {0}{1}",
                                  showRevisions,
                                  Environment.NewLine);

                    }
                    catch (Exception ex)
                    {
                    }
                    return msg;
                }
                catch (Exception ex)
                {
                    m.Failed(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gathers the log text, adds the diagnostics, reorders and strips it, then shows the
        /// exception form. Returns true only when the user chooses Yes or OK, or when MultiDoc is
        /// on and no form is shown.
        /// </summary>
        public bool ShowErrorFormAndContinue(string strLogText, bool blnShowContinue)
        {
            using (var m = log.TraceMethod(nameof(ShowErrorFormAndContinue), nameof(strLogText).NameValue(strLogText), nameof(blnShowContinue).NameValue(blnShowContinue)))
            {
                try
                {
                    bool blnContinue = false;
                    try
                    {
                        // The log is written to a file and read back. Non-empty file content
                        // replaces the text that was passed in.
                        string strLogFile = FileLoggingSetup.CreateLogFile(loggerService);
                        StreamReader objReader = new StreamReader(strLogFile);
                        string strLogTextFile = objReader.ReadToEnd();
                        objReader.Close();
                        if (!string.IsNullOrEmpty(strLogTextFile)) strLogText = string.Copy(strLogTextFile);

                        try
                        {
                            // The diagnostics are appended only when the version label is missing,
                            // so they are not added twice.
                            if (strLogText.IndexOf("Microsoft Word version:") == -1)
                            {
                                strLogText += ErrorInfo("frmRibbon.ShowErrorFormAndContinue");
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                        if (!string.IsNullOrEmpty(strLogText))
                        {
                            int intPos = strLogText.LastIndexOf("_ExceptionHandling.");
                            if (intPos > 0)
                                strLogText = strLogText.Substring(intPos + 17, strLogText.Length - intPos - 17);

                            // Moves everything from the version header to the front, joined to the
                            // earlier text by two RTF paragraph marks. For example, "LOG…"
                            // followed by the header "H…" becomes "H…\par\parLOG…". A header at
                            // position 0 is left where it is.
                            int intPos2 = strLogText.IndexOf("Perfect-It™ version:");
                            if (intPos2 > 0)
                            {
                                string strTemp = strLogText.Substring(intPos2, strLogText.Length - intPos2);
                                strTemp = strTemp + @"\par\par" + strLogText.Substring(0, intPos2);
                                strLogText = string.Copy(strTemp);
                                // The INITIAL>>> marker adds a leading note that the run was not
                                // started by the user.
                                if (strLogText.IndexOf("INITIAL>>>") > -1)
                                    strLogText = @"----->>>>> User Trouble Shooting path was used, ie the process was not started by the user. Either the user forgot or actual error trouble shooting is being requested." + strLogText;
                            }

                            // Strips internal block markers and separators before display.
                            strLogText = strLogText.Replace(@"<READ BELOW>\par ", string.Empty);
                            strLogText = strLogText.Replace(@"<< NEW BLOCK >>\par ", string.Empty);
                            strLogText = strLogText.Replace(@"\par\par<<SENDER INFORMATION>>\par\par", string.Empty);
                            strLogText = strLogText.Replace(@"---++---", string.Empty);
                            strLogText = strLogText.Replace(@"---------", string.Empty);
                            strLogText = strLogText.Replace(@"---- >>>AUTOMATED ERROR GENERATION TO SEND TO SUPPORT TEAM<<<----", string.Empty);
                        }

                        // With MultiDoc on, no dialog appears and the caller is told to continue.
                        if (!Properties.Settings.Default.MultiDoc)
                        {
                            using (var exceptionForm = new PerfectIt.ExceptionHandling.ExceptionForm(this.featuresService, strLogText, blnShowContinue))
                            {
                                exceptionForm.StartPosition = FormStartPosition.CenterParent;
                                if (DialogHelper.IsYesOrOK(exceptionForm.ShowDialog()))
                                    blnContinue = true;
                                else
                                    blnContinue = false;
                            }
                        }
                        else
                            blnContinue = true;
                        // Screen updating is turned back on here as well, because an error may
                        // have left it off.
                        if (WordApp != null)
                            WordApp.ScreenUpdating = true;

                    }
                    catch (Exception e)
                    {
                        this.Close();
                    }

                    return blnContinue;
                }
                catch (Exception ex)
                {
                    m.Failed(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Decodes WildcardFR's progress callback; each argument acts only when positive. For
        /// example, (0, 200, 40, 0) starts a stage of 200 units worth 40 percent of the bar, and
        /// (3, 0, 0, 0) then adds 3 units. A positive last argument posts that many steps directly.
        /// </summary>
        private void IterationPreter(int type, int index, int altTotal, int value2)
        {
            if (type > 0)
                AddValue(type);
            if (index > 0 && altTotal > 0)
                setRate(index, altTotal);
            if (value2 > 0)
                PostProgress(value2);

        }

        private void PostProgress(int count)
        {
            // BeginInvoke queues the update on the form's UI thread and returns without waiting.
            // waitForm must already exist when this runs.
            this.BeginInvoke(new Action(() => { waitForm.AddToProgress(count); }));
        }

        #endregion

        #region Progress

        /// <summary>
        /// Sets the step for a stage. For example, with progressMax 100, proportionOfBar 40 and
        /// topValue 200, the portion is 40 and the step is 0.2. topValue must not be zero, or the
        /// decimal division throws.
        /// </summary>
        public void setRate(int topValue, decimal proportionOfBar)
        {
            using (var m = log.TraceMethod(nameof(setRate), nameof(topValue).NameValue(topValue), nameof(proportionOfBar).NameValue(proportionOfBar)))
            {
                try
                {
                    progressTopValue = topValue;
                    progressPortion = proportionOfBar / 100 * progressMax;
                    progressStep = progressPortion / progressTopValue;
                }
                catch (Exception ex)
                {
                    m.Failed(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds count units and posts only the change in whole steps. For example, with step 0.2,
        /// adding 3 moves the position from 0 to 0.6, which rounds from 0 to 1, so one step is
        /// posted. Math.Round uses banker's rounding, so 0.5 rounds to 0.
        /// </summary>
        public void AddValue(int count)
        {
            using (var m = log.TraceMethod(nameof(AddValue), nameof(count).NameValue(count)))
            {
                try
                {
                    int before = (int)Math.Round(progressCurrent);
                    progressCurrent += count * progressStep;
                    int after = (int)Math.Round(progressCurrent);
                    if (after - before >= 1)
                        PostProgress(after - before);
                }
                catch (Exception ex)
                {
                    m.Failed(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Clears every accumulator and puts progressMax back to 50, so callers that want another
        /// scale must set it afterwards.
        /// </summary>
        public void ResetProgressTracking()
        {
            using (var m = log.TraceMethod(nameof(ResetProgressTracking)))
            {
                try
                {
                    progressMax = 50;
                    progressCurrent = 0;
                    progressStep = 0;
                    progressPortion = 0;
                }
                catch (Exception ex)
                {
                    m.Failed(ex);
                    throw;
                }
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container only when disposing managed resources, then defers to
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Help-labelled btnSettings opens AutoFix help, btnRun starts the
        /// run, cmbStyles rebuilds the grid on change, and FormClosing restores Word's view.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoFix));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.btnRun = new System.Windows.Forms.Button();
            this.grpStyleChoices = new System.Windows.Forms.GroupBox();
            this.lblStyles = new System.Windows.Forms.Label();
            this.cmbStyles = new TorvoTor.Controls.ExComboBox();
            this.styleChoicesGrid = new System.Windows.Forms.DataGridView();
            this.btnStyleSheetEditor = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.grpDescription = new System.Windows.Forms.GroupBox();
            this.chkIgnoreRevisions = new System.Windows.Forms.CheckBox();
            this.grpStyleChoices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.styleChoicesGrid)).BeginInit();
            this.grpDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(230, 516);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(102, 30);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(121, 516);
            this.btnSettings.Margin = new System.Windows.Forms.Padding(2);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(102, 30);
            this.btnSettings.TabIndex = 12;
            this.btnSettings.Text = "Help";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler(this.creditsToolStripMenuItem_Click);
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(338, 516);
            this.btnRun.Margin = new System.Windows.Forms.Padding(2);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(102, 30);
            this.btnRun.TabIndex = 13;
            this.btnRun.Text = "Run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.checkForErrorsToolStripMenuItem_Click);
            // 
            // grpStyleChoices
            // 
            this.grpStyleChoices.Controls.Add(this.lblStyles);
            this.grpStyleChoices.Controls.Add(this.cmbStyles);
            this.grpStyleChoices.Controls.Add(this.styleChoicesGrid);
            this.grpStyleChoices.Location = new System.Drawing.Point(11, 118);
            this.grpStyleChoices.Margin = new System.Windows.Forms.Padding(2);
            this.grpStyleChoices.Name = "grpStyleChoices";
            this.grpStyleChoices.Padding = new System.Windows.Forms.Padding(2);
            this.grpStyleChoices.Size = new System.Drawing.Size(430, 356);
            this.grpStyleChoices.TabIndex = 11;
            this.grpStyleChoices.TabStop = false;
            this.grpStyleChoices.Text = "Corrections in style sheet";
            // 
            // lblStyles
            // 
            this.lblStyles.AutoSize = true;
            this.lblStyles.Location = new System.Drawing.Point(5, 24);
            this.lblStyles.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStyles.Name = "lblStyles";
            this.lblStyles.Size = new System.Drawing.Size(122, 20);
            this.lblStyles.TabIndex = 17;
            this.lblStyles.Text = "Style sheet:";
            // 
            // cmbStyles
            // 
            this.cmbStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStyles.FormattingEnabled = true;
            this.cmbStyles.ItemHeight = 13;
            this.cmbStyles.Location = new System.Drawing.Point(154, 20);
            this.cmbStyles.Margin = new System.Windows.Forms.Padding(2);
            this.cmbStyles.Name = "cmbStyles";
            this.cmbStyles.Size = new System.Drawing.Size(270, 28);
            this.cmbStyles.TabIndex = 16;
            this.cmbStyles.SelectedIndexChanged += new System.EventHandler(this.cmbStyles_SelectedIndexChanged);
            // 
            // styleChoicesGrid
            // 
            this.styleChoicesGrid.AllowUserToAddRows = false;
            this.styleChoicesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.styleChoicesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.styleChoicesGrid.Location = new System.Drawing.Point(5, 56);
            this.styleChoicesGrid.Margin = new System.Windows.Forms.Padding(2);
            this.styleChoicesGrid.MultiSelect = false;
            this.styleChoicesGrid.Name = "dataGridView1";
            this.styleChoicesGrid.RowTemplate.Height = 24;
            this.styleChoicesGrid.Size = new System.Drawing.Size(420, 295);
            this.styleChoicesGrid.TabIndex = 7;
            // 
            // btnStyleSheetEditor
            // 
            this.btnStyleSheetEditor.Location = new System.Drawing.Point(12, 516);
            this.btnStyleSheetEditor.Margin = new System.Windows.Forms.Padding(2);
            this.btnStyleSheetEditor.Name = "btnStyleSheetEditor";
            this.btnStyleSheetEditor.Size = new System.Drawing.Size(102, 30);
            this.btnStyleSheetEditor.TabIndex = 15;
            this.btnStyleSheetEditor.Text = "Edit Style Sheet";
            this.btnStyleSheetEditor.UseVisualStyleBackColor = true;
            this.btnStyleSheetEditor.Click += new System.EventHandler(this.btnStyleSheetEditor_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(9, 24);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(416, 64);
            this.lblDescription.TabIndex = 18;
            this.lblDescription.Text = "AutoFix applies the corrections listed below to the document or to the selected text.";
            // 
            // grpDescription
            // 
            this.grpDescription.Controls.Add(this.lblDescription);
            this.grpDescription.Location = new System.Drawing.Point(11, 14);
            this.grpDescription.Margin = new System.Windows.Forms.Padding(2);
            this.grpDescription.Name = "grpDescription";
            this.grpDescription.Padding = new System.Windows.Forms.Padding(2);
            this.grpDescription.Size = new System.Drawing.Size(430, 96);
            this.grpDescription.TabIndex = 16;
            this.grpDescription.TabStop = false;
            this.grpDescription.Text = "AutoFix";
            // 
            // chkIgnoreRevisions
            // 
            this.chkIgnoreRevisions.AutoSize = true;
            this.chkIgnoreRevisions.Location = new System.Drawing.Point(16, 482);
            this.chkIgnoreRevisions.Margin = new System.Windows.Forms.Padding(2);
            this.chkIgnoreRevisions.Name = "chkIgnoreRevisions";
            this.chkIgnoreRevisions.Size = new System.Drawing.Size(149, 24);
            this.chkIgnoreRevisions.TabIndex = 17;
            this.chkIgnoreRevisions.Text = "Ignore revisions";
            this.chkIgnoreRevisions.UseVisualStyleBackColor = true;
            // 
            // AutoFix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(452, 559);
            this.Controls.Add(this.chkIgnoreRevisions);
            this.Controls.Add(this.grpDescription);
            this.Controls.Add(this.btnStyleSheetEditor);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.grpStyleChoices);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoFix";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AutoFix";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoFix_FormClosing);
            this.grpStyleChoices.ResumeLayout(false);
            this.grpStyleChoices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.styleChoicesGrid)).EndInit();
            this.grpDescription.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
