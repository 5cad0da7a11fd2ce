/*
 * A Windows Forms dialog that lets the user pick a style, shows that style's cleanup options as
 * checkboxes plus a highlight-colour dropdown, and runs the cleanup over the active Word document
 * or over the current selection. The constructor reads preferences, fills the style combo, and
 * turns the style's Cleanup rules into a key/value map that PopulateCheckboxes copies onto the
 * controls. On the Cleanup button, TrackingCheck and HandleSelectionSearch prepare the document
 * and revisions view. An Either pipeline then saves any edited options into a customized style,
 * re-reads that style and hands it to WildcardFR to do the work. WildcardFR reports progress back
 * through UpdateFormProgress, which needs setRate before AddValue. rangeMain, frmWait and
 * blnSelectionSearchEnable are shared between these steps and outlive a single click.
 */
using TorvoTor.Controls;
using TorvoTor.Controls.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.Controls.Utilities;
using TorvoTor.DataTypes;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes;
using TorvoTor.PerfectIt.Styles.DataTypes.Legacy.Extensions;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.Spelling;
using LanguageExt;
using PerfectIt.ExceptionHandling;
using PerfectIt.Helpers;
using PerfectIt.Models;
using PerfectIt.Preferences;
using PerfectIt.Presenters;
using PerfectIt.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Application = TorvoTor.PerfectIt.Interop.Word.Application;

namespace PerfectIt
{
    /// <summary>
    /// Summary description for Cleanup.
    /// </summary>
    public class Cleanup : System.Windows.Forms.Form
    {
        #region Private Member Decalarations

        /// <summary>
        /// Win32 non-client hit-test message and its result codes; WndProc turns every code from
        /// HTLEFT (10) up to HTBOTTOMRIGHT (17), which are the sizing edges and corners, into
        /// HTBORDER (18).
        /// </summary>
        private const int WM_NCHITTEST = 0x84;
        private const int HTLEFT = 10;
        private const int HTBOTTOMRIGHT = 17;
        private const int HTBORDER = 18;

        /// <summary>
        /// Services supplied by the constructor; every one except spellingService and logger also
        /// feeds the style lookup, the licensing filter or the help calls made from the event
        /// handlers.
        /// </summary>
        readonly ILoggerService logger;
        readonly ISpellingService spellingService;
        private readonly AppModel model;
        /// <summary>
        /// Called with the new style id only when a cleanup run switched the model to a different
        /// style, which happens when edited checkboxes caused a customized copy to be prepared.
        /// </summary>
        private readonly Action<StyleId> currentStyleChanged;
        /// <summary>
        /// Gives the Help button and the style editor their help pages.
        /// </summary>
        private readonly Help helpService;
        private readonly IStyleService styleService;
        private readonly IFeaturesService featureService;
        private readonly ILicenseModel licenseModel;
        private readonly UserPreferences userPreferences;

        /// <summary>
        /// Must be assigned by the caller before the Cleanup button is pressed: the click handler
        /// reads the selection and active document through it without a null check.
        /// </summary>
        public Application WordApp { get; set; }
        /// <summary>
        /// Copied into WildcardFR before a run and overwritten from the style editor's own HitError
        /// after it closes, or set to true when opening the editor throws.
        /// </summary>
        public bool HitError { get; set; }

        /// <summary>
        /// Progress bookkeeping for setRate/AddValue: intTotal is the item count, valueRate the
        /// share of the bar (50) that a rated task may use, intAllotted that task's slice,
        /// emPrefIntType the fraction added per item and currentPosition the running fractional
        /// total.
        /// </summary>
        int intTotal;
        decimal valueRate;
        decimal intAllotted;
        decimal emPrefIntType;
        decimal currentPosition;

        /// <summary>
        /// The range the cleanup works on: set to the whole document by TrackingCheck and again in
        /// the click handler, then narrowed to the selection when the user asks;
        /// HandleSelectionSearch reads its revisions, so it must be set first.
        /// </summary>
        Range rangeMain;
        /// <summary>
        /// Progress window created afresh on each Cleanup click; UpdateFormProgress posts its
        /// updates to it through BeginInvoke.
        /// </summary>
        WaitForm frmWait;
        /// <summary>
        /// Kept across clicks: HandleSelectionSearch compares the new decision with this previous
        /// value, WildcardFR receives it as blnSelectionSearch and ErrorInfo reports it under the
        /// ShowRevisions label.
        /// </summary>
        bool blnSelectionSearchEnable;
        /// <summary>
        /// Designer container; Dispose releases it only when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpStyle;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.Button btnNewStyle;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.GroupBox grpStyleChecks;
        private System.Windows.Forms.Label lblStyles;
        /// <summary>
        /// Lists the available styles as StyleListItem entries; changing the selection reloads the
        /// checkboxes from the chosen style.
        /// </summary>
        private ExComboBox cmbStyle;
        private System.Windows.Forms.CheckBox chkStyleRemoveBorders;
        private System.Windows.Forms.CheckBox chkStyleUpdateTOC;
        private System.Windows.Forms.CheckBox chkStyleRemovePersonalInfo;
        private System.Windows.Forms.CheckBox chkStyleRemoveDoubleSpaces;
        private System.Windows.Forms.CheckBox chkStyleRemoveMultipleBlankLines;
        private System.Windows.Forms.GroupBox grpStyleHighlightChecks;
        private System.Windows.Forms.CheckBox chkStyleNoBlankLineBeforeHyperlinks;
        private System.Windows.Forms.CheckBox chkStyleBlankLineBeforeParas;
        private System.Windows.Forms.CheckBox chkStyleNumberedListSpacing;
        private System.Windows.Forms.CheckBox chkStyleUpdateFields;
        private System.Windows.Forms.CheckBox chkStyleBlankLineBeforeBullets;
        private System.Windows.Forms.CheckBox chkStyleRemoveEmptyParagraphs;
        private System.Windows.Forms.CheckBox chkStyleAutoCaption;
        private System.Windows.Forms.CheckBox chkStyleBlankLineBetweenParas;
        private System.Windows.Forms.CheckBox chkStyleBlankLineBeforeSection;
        private System.Windows.Forms.CheckBox chkStyleBlankLIneBeforeFigure;
        private System.Windows.Forms.CheckBox chkStyleTextboxLayout;
        private System.Windows.Forms.CheckBox chkStyleRemoveStrayColons;
        private System.Windows.Forms.CheckBox chkStyleMergeCells;
        private System.Windows.Forms.CheckBox chkStyleRemoveHiddenCharacters;
        private System.Windows.Forms.CheckBox chkStyleEnsureCellSpaceSpace;
        private System.Windows.Forms.CheckBox chkStyleRemoveSpacesNumbers;
        private System.Windows.Forms.CheckBox chkStyleRemoveHiddenText;
        private System.Windows.Forms.CheckBox chkStyleRefreshNumbering;
        private System.Windows.Forms.CheckBox chkStyleShadingOther;
        private System.Windows.Forms.CheckBox chkStyleBlankLineBeforeTable;
        private System.Windows.Forms.CheckBox chkStyleWord2007MultiLevelListKill;
        private System.Windows.Forms.CheckBox chkStylePictureLayout;
        private System.Windows.Forms.CheckBox chkStyleTableOptions;
        private System.Windows.Forms.CheckBox chkStyleHyperRemove;
        private System.Windows.Forms.CheckBox chkStyleWhiteBlack;
        private System.Windows.Forms.CheckBox chkStyleTableCellMargin;
        private System.Windows.Forms.GroupBox grpHighlighting;
        private System.Windows.Forms.GroupBox grpDocumentChecks;
        private System.Windows.Forms.GroupBox grpParagraphChecks;
        /// <summary>
        /// Holds one PreferenceItem per highlight preference; its selected item's text and key are
        /// read back by ReadOptions() and SaveOptionChoice.
        /// </summary>
        private PerfectIt.CustomControls.ColorDropDownList cmdHighlightRandom;
        private System.Windows.Forms.Label highlightRandomLabel;
        /// <summary>
        /// btnRevert and btnUpdate both call RevertStyle, with false and true respectively, so they
        /// differ only in whether options present in the style get ticked.
        /// </summary>
        private System.Windows.Forms.Button btnRevert;
        private System.Windows.Forms.Button btnUpdate;
        #endregion

        /// <summary>
        /// Builds the dialog from injected services and fills it from the stored current style;
        /// each dependency except userPreferences is null-checked before InitializeComponent, and
        /// everything from the preference read onwards needs the controls to exist.
        /// </summary>
        public Cleanup(ISpellingService spellingService,
                       ILoggerService logger,
                       IStyleService styleService,
                       IFeaturesService featuresService,
                       UserPreferences userPreferences,
                       AppModel model,
                       Help helpService,
                       ILicenseModel licenseModel,
                       Action<StyleId> currentStyleChanged
            )
        {
            // Half the progress bar is the budget setRate divides among items;
            // ResetProgressTracking puts the same 50 back.
            valueRate = 50;

            // Required designer variable.
            components = null;

            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.spellingService = spellingService ?? throw new ArgumentNullException(nameof(spellingService));
            this.model = model ?? throw new ArgumentNullException(nameof(model));
            this.helpService = helpService ?? throw new ArgumentNullException(nameof(helpService));
            this.currentStyleChanged = currentStyleChanged ?? throw new ArgumentNullException(nameof(currentStyleChanged));
            this.styleService = styleService ?? throw new ArgumentNullException(nameof(styleService));
            this.featureService = featuresService ?? throw new ArgumentNullException(nameof(featuresService));
            this.licenseModel = licenseModel ?? throw new ArgumentNullException(nameof(licenseModel));

            // Creates every control; the combo, dropdown and checkbox code below would fail on
            // null controls if this ran later.
            InitializeComponent();

            this.userPreferences = userPreferences ?? throw new ArgumentNullException(nameof(userPreferences));

            // Reloads preferences from storage so CurrentStyle reflects the last saved choice
            // rather than whatever the object held.
            this.userPreferences.Read();

            model.CurrentStyle = userPreferences.CurrentStyle;

            // Replaces the designer caption with the style name in parentheses; the cleanup
            // pipeline rewrites it the same way when a different style is used.
            this.Text = " (" + model.CurrentStyle.Name + ")";

            // Only styles allowed by the current license's style locks are offered, both here and
            // each time the combo is refreshed.
            var availableStyles = styleService.GetAvailableStyles(LicenseDataHelpers.GetStyleLocks(licenseModel.CurrentLicense), false, true);

            Lst<CheckPreferenceType> highlightChecks = CheckPreferenceTypes.HighlightStylePreferences;

            // Each highlight preference becomes a PreferenceItem whose ToString text is what the
            // dropdown shows and what ReadOptions() later stores.
            highlightChecks.Map(preference => ToPreferenceItem(preference)).ToList().ForEach(item => cmdHighlightRandom.Items.Add(item));

            PopulateComboBox(model.CurrentStyle, availableStyles);

            // The first Match branch runs on success and copies the Cleanup rules onto the
            // controls; if the style has no Cleanup rules the map is empty, so every checkbox is
            // cleared and the highlight falls back to the All value; a failure is shown as a
            // message box.
            styleService.GetStyleAsEither(model.CurrentStyle)
                .Match(e => PopulateCheckboxes(ReadOptions(e.Rules.Find(CheckTypes.Cleanup.Id))),
                            e => DialogHelper.ShowBox(this, e.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None)
                );

            cmdHelp.Visible = true;
        }

        /// <summary>
        /// Display text of the highlight preference whose value is "All"; used whenever no
        /// highlight option is stored.
        /// </summary>
        public string AllHighlightsValue =>
            CheckPreferenceTypes.HighlightStylePreferences.FromValue("All").Value.Value;

        /// <summary>
        /// Display text of the "Off" highlight preference; used when resetting a style with
        /// areDefaults false.
        /// </summary>
        public string HighlightColourOffKeyValue =>
            CheckPreferenceTypes.HighlightStylePreferences.FromValue("Off").Value.Value;

        /// <summary>
        /// Closures over userPreferences handed to the style editor so it reads and writes the
        /// autosave-notification flag on this same preference object.
        /// </summary>
        private Func<bool> GetAutosaveNotificationSetting() => () => userPreferences.ShowAutosaveNotification;

        private Action<bool> SetAutosaveNotificationSetting() => value => userPreferences.ShowAutosaveNotification = value;

        /// <summary>
        /// TextValue is what the dropdown displays and compares by; IntValue keeps the preference
        /// key so SaveOptionChoice can look the preference up again.
        /// </summary>
        private static PreferenceItem ToPreferenceItem(CheckPreferenceType preference)
        {
            return new PreferenceItem
            {
                TextValue = preference.Value.Value,
                IntValue = preference.Value.Key.Value
            };
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// Stops the dialog from being resized from its edges: the base call first fills m.Result
        /// with the normal hit-test code, then any sizing code 10 to 17 is replaced, e.g. a click
        /// on the bottom-right corner returns 17 and becomes 18, which the system treats as plain
        /// border.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // keep the dialog from being resized by its borders
            if (m.Msg == WM_NCHITTEST)
            {
                int hitTest = m.Result.ToInt32();
                if (hitTest >= HTLEFT && hitTest <= HTBOTTOMRIGHT)
                    m.Result = (IntPtr)HTBORDER;
            }
        }

        /// <summary>
        /// Builds a multi-line diagnostic block in a fixed order: product version, Word version, OS
        /// version, a fixed number, the caller's message, the installed UI culture, the document
        /// name, the current style and the revisions flag; each risky lookup has its own catch, and
        /// the outer catch returns whatever text was built before the failure.
        /// </summary>
        public string ErrorInfo(string senderString)
        {
            var errorString = string.Empty;
            try
            {
                errorString = errorString + "PerfectIt version : " + VersionHelper.VersionAndBuildType + Environment.NewLine;

                try
                {
                    // A failing Word call here is logged and the log file set up, but the rest of
                    // the block is still built.
                    if (WordApp != null)
                        errorString = errorString + "MS Word version: " + WordApp.Version + Environment.NewLine;
                }
                catch (Exception ex)
                {
                    logger.LogCritical("ShowErrorFormAndContinue - get Word version");
                    logger.LogCritical(ex);

                    FileLoggingSetup.CreateLogFile(logger);
                }

                try
                {
                    errorString = errorString + string.Format("OS version: {0}{1}", Environment.OSVersion.Version, Environment.NewLine);
                }
                catch (Exception)
                {
                    logger.LogCritical("ShowErrorFormAndContinue - get OS version");

                    FileLoggingSetup.CreateLogFile(logger);
                }

                errorString = errorString + "strProcreport:" + Convert.ToString(60) + Environment.NewLine;
                errorString = errorString + "Error Message: " + senderString + Environment.NewLine;

                // The value printed under the List Separator label is the installed UI culture
                // name in upper case, e.g. en-US becomes EN-US.
                var currentInstalledCulture = CultureInfo.InstalledUICulture;

                errorString = errorString + "List Separator: " + currentInstalledCulture.Name.ToUpper() + Environment.NewLine;

                if (model.docTesting != null)
                    errorString = errorString + "Name: " + FileHelper.EscapeFilename(model.docTesting.Name) + Environment.NewLine;

                if (model != null)
                {
                    errorString = errorString + string.Format("CurrentStyle: {0}{1}", model.CurrentStyle, Environment.NewLine);
                }

                // Reports blnSelectionSearchEnable, the flag HandleSelectionSearch last set.
                errorString = errorString + string.Format("ShowRevisions: {0}{1}", blnSelectionSearchEnable, Environment.NewLine);
            }
            catch (Exception)
            {
                // fine, just log what we can
            }

            return errorString;
        }

        /// <summary>
        /// Shows the error report and returns true when the user chooses to continue (Yes or OK) or
        /// when the MultiDoc setting skips the dialog; returns false when the user declines or when
        /// anything in here throws, which also closes this form.
        /// </summary>
        public bool ShowErrorFormAndContinue(string strLogText, bool blnShowContinue)
        {
            var blnReturn = false;
            try
            {
                // When the log file holds text, that text replaces the strLogText passed in.
                var fileLog = FileLoggingSetup.CreateLogFile(logger);

                var sWReadError = new StreamReader(fileLog);
                var logError = sWReadError.ReadToEnd();
                sWReadError.Close();
                if (!string.IsNullOrEmpty(logError))
                    strLogText = string.Copy(logError);

                try
                {
                    // ErrorInfo is appended only when the text has no Word-version line yet, so a
                    // log that already carries the diagnostic block does not get a second copy.
                    if (strLogText.IndexOf("MS Word version: ") == -1)
                    {
                        strLogText = strLogText + ErrorInfo("Main User");
                    }
                }
                catch (Exception)
                {
                    // Who Cares - doesn't really matter!!
                }

                if (!string.IsNullOrEmpty(strLogText))
                {
                    // Remove extraneous txt
                    int intCutOff = strLogText.LastIndexOf("PerfectIt10_SYSTEM_ERROR_REPORT");
                    if (intCutOff > 0)
                        strLogText = strLogText.Substring(intCutOff + 17, strLogText.Length - intCutOff - 17);

                    // Moves the diagnostic block to the front: for "abcPerfectIt version : 1" the
                    // result is "PerfectIt version : 1" followed by the eleven-Z separator and
                    // then "abc"; nothing moves when the block already starts at index 0.
                    int intActivateStart = strLogText.IndexOf("PerfectIt version : ");
                    if (intActivateStart > 0)
                    {
                        var strFirst = strLogText.Substring(intActivateStart, strLogText.Length - intActivateStart);
                        strFirst = strFirst + "ZZZZZZZZZZZ" + strLogText.Substring(0, intActivateStart);
                        strLogText = string.Copy(strFirst);
                    }

                    // Removes the listed tag pairs wherever they appear, leaving their contents in
                    // place.
                    strLogText = strLogText.Replace("<Main>", string.Empty);
                    strLogText = strLogText.Replace("</Main>", string.Empty);
                    strLogText = strLogText.Replace("<Quotes>", string.Empty);
                    strLogText = strLogText.Replace("</Quotes>", string.Empty);
                    strLogText = strLogText.Replace("<AnyAnalysis>", string.Empty);
                    strLogText = strLogText.Replace("</AnyAnalysis>", string.Empty);
                }

                // With MultiDoc set no dialog is shown and the method reports that processing may
                // continue.
                if (!Settings.Default.MultiDoc)
                {
                    using (var erMsg = new ExceptionForm(featureService, strLogText, blnShowContinue))
                    {
                        erMsg.StartPosition = FormStartPosition.CenterParent;
                        if (DialogHelper.IsYesOrOK(erMsg.ShowDialog()))
                            blnReturn = true;
                        else
                            blnReturn = false;
                    }
                }
                else
                    blnReturn = true;

                // The cleanup run turns screen updating off, so it is switched back on here
                // whether or not the user continues.
                if (WordApp != null)
                    WordApp.ScreenUpdating = true;
            }
            catch (Exception)
            {
                Close();
            }

            return blnReturn;
        }

        #region Progress bar Methods
        /// <summary>
        /// Handler for WildcardFR.UpdateForm: a positive rate advances by that many items, a
        /// positive count and proportion together start a new rate, and a positive text proportion
        /// moves the bar directly. AddValue runs before setRate in the same call, so items passed
        /// alongside a new rate still use the previous step.
        /// </summary>
        private void UpdateFormProgress(int rate, int countTop, int proportionOfBar, int proportionOfText)
        {
            if (rate > 0)
                AddValue(rate);

            if ((countTop > 0) && (proportionOfBar > 0))
                setRate(countTop, proportionOfBar);

            if (proportionOfText > 0)
                InvokeUpdateProgress(proportionOfText);
        }

        /// <summary>
        /// BeginInvoke posts the update to this form's UI thread and returns at once, so it can be
        /// called from code running off that thread; the form's handle must exist.
        /// </summary>
        void InvokeUpdateProgress(int add)
        {
            this.BeginInvoke(new Action(() => frmWait.AddToProgress(add)));
        }

        //Call this method first to set the destination count and the proportion of the bar
        // that the progress will cover.
        public void setRate(int topValue, decimal proportionOfBar)
        {
            intTotal = topValue;
            intAllotted = proportionOfBar / 100 * valueRate;
            emPrefIntType = intAllotted / intTotal;
        }

        // If you have a rate set up then you need to add to the load counter with each new 
        //item processed - this will advance the progress bar by an appropriate amount
        public void AddValue(int count)
        {
            var previousPosition = (int)Math.Round(currentPosition);
            currentPosition = (currentPosition + (count * emPrefIntType));
            var newPosition = (int)Math.Round(currentPosition);
            if ((newPosition - previousPosition) >= 1)
                InvokeUpdateProgress(newPosition - previousPosition);
        }

        //Call this method between processes when you are changing task and want to reset the 
        //responsive progress mechanism.
        public void ResetProgressTracking()
        {
            valueRate = 50;
            currentPosition = 0;
            emPrefIntType = 0;
            intAllotted = 0;
        }
        #endregion

        #region User Event Methods

        /// <summary>
        /// Rereads preferences, switches the model to the chosen style and reloads the controls
        /// from that style's Cleanup rules, discarding any checkbox changes not yet saved by a
        /// cleanup run.
        /// </summary>
        private void cmbStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            userPreferences.Read();

            model.CurrentStyle = (cmbStyle.SelectedItem as StyleListItem).StyleId;

            styleService.GetStyleAsEither(model.CurrentStyle).Match(e => PopulateCheckboxes(ReadOptions(e.Rules.Find(CheckTypes.Cleanup.Id))),
                        e => DialogHelper.ShowBox(this, e.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None));
        }

        private void cmdHelp_Click(object sender, System.EventArgs e)
        {
            helpService.Cleanup();
        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs the cleanup: validates the document, sets the revisions view, lets the user limit
        /// the run to a selection, saves edited options into a customized style if needed, runs
        /// WildcardFR over rangeMain and shows the report or an error. The form is disabled during
        /// the run and enabled again at the end whatever the outcome.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Failure to read the active document is swallowed and the previous docTesting
                // kept; TrackingCheck then rejects a null document.
                model.docTesting = WordApp.ActiveDocument;
            }
            catch (Exception)
            {
            }
            //get active document
            var blnSafeToMakeChanges = TrackingCheck();

            if (blnSafeToMakeChanges)
            {
                var productName = featureService.ApplicationName;
                userPreferences.Read();

                // The dialog is disabled for the whole run and re-enabled after the outer if
                // block, even when a check below stops the run.
                this.Enabled = false;
                // The Find options in force at the start are saved into preferences before the
                // cleanup changes the selection's Find settings.
                userPreferences.StartedSearchMatchCase = WordApp.Selection.Find.MatchCase;
                userPreferences.StartedSearchMatchWild = WordApp.Selection.Find.MatchWildcards;

                rangeMain = model.docTesting.Range(Type.Missing, Type.Missing);

                // Must follow the assignment of rangeMain above, because it reads the range's
                // revisions count.
                HandleSelectionSearch();

                // Only selections longer than 2 characters prompt, e.g. Start 10 and End 11 runs
                // on the whole document without asking. Yes narrows rangeMain to the selection, No
                // keeps the whole document and Cancel clears the go-ahead flag.
                if (WordApp.Selection.End - WordApp.Selection.Start > 2)
                {
                    var docMovedFile = DialogHelper.ShowBox(this, "Only clean up the selected text?", "Selection", MessageBoxButtons.YesNoCancel, MessageBoxIcon.None);

                    if (DialogHelper.IsYesOrOK(docMovedFile))
                        rangeMain.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                    else if (docMovedFile == DialogResult.No)
                    {
                    }
                    else if (docMovedFile == DialogResult.Cancel)
                        blnSafeToMakeChanges = false;
                }

                if (blnSafeToMakeChanges)
                {
                    var strOutputText = string.Empty;

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    FixData myTestFix = new FixData();

                    // Carries WildcardFR's result arrays into CheckRunner.PresentResults, which
                    // turns them into the report text.
                    TestData myTest = new TestData { TestType = CheckTypes.Cleanup, CheckRunType = CheckRunTypes.SingleFile };

                    frmWait = new WaitForm(Constants.WARN_RUNNING + " " + productName + " " + Constants.WARN_INSTRUCTIONS, productName + Constants.WARN_PROGRESS);
                    // A newly created WaitForm is hidden, so it is always reset and shown here,
                    // owned by the window WinAPI.GetOwnerWindow returns.
                    if (!frmWait.Visible)
                    {
                        this.Enabled = false;
                        frmWait.ResetProgress();
                        frmWait.Show(WinAPI.GetOwnerWindow());
                    }
                    frmWait.AddInstruction(TestDataExtensions.GetDescriptionForSelector(myTest.TestType, null, true), "Cleanup");
                    frmWait.AddToProgress(50);
                    frmWait.Refresh();

                    // Replaced inside RunCleanupPipeline with a presenter for the style actually
                    // used, which is the customized copy when options were edited.
                    var cleanupPresenter = new CleanupPresenter(styleService, model.CurrentStyle);

                    // Writes every option, in a fixed order, to the presenter when the style was
                    // customized, and collects one bool per option. Bind stops at the first
                    // Failure, so options later in the chain are then not written and the failure
                    // goes straight to the final Match.
                    Either<Failure, (StyleDefinition, Lst<bool>)> RunCleanupPipeline((StyleDefinition, bool) styleState)
                    {
                        this.Text = " (" + styleState.Item1.Id.Name + ")";
                        cleanupPresenter = new CleanupPresenter(styleService, styleState.Item1.Id);

                        // styleState.Item2 is true only when SaveStyleChanges prepared a
                        // customized style; otherwise nothing is stored and the value is only
                        // collected.
                        Either<Failure, Lst<bool>> SaveOptionBoolean(string key, bool value, Lst<bool> pending)
                        {
                            var optionType = CheckOptionTypes.CleanupStyleOptions.FromValue(key);
                            if (styleState.Item2)
                                return cleanupPresenter.Update(optionType, value).Map(_ => pending.Add(value));
                            return pending.Add(value);
                        }

                        // Turns the selected dropdown entry back into the option's preference via
                        // its IntValue key; the choice counts as enabled when that key is
                        // non-zero, e.g. an entry whose key is 0 adds false. The selected item
                        // must be a PreferenceItem.
                        Either<Failure, Lst<bool>> SaveOptionChoice(string key, object selectedItem, Lst<bool> pending)
                        {
                            var optionType = CheckOptionTypes.CleanupStyleOptions.FromValue(key);
                            var preferenceKey = CheckPreferenceTypeKey.New(((PreferenceItem)selectedItem).IntValue);
                            var choiceIndex = optionType.Preferences.FromKey(preferenceKey).Value.Key.Value;
                            if (styleState.Item2)
                                return cleanupPresenter.Update(optionType, choiceIndex).Map(_ => pending.Add(choiceIndex != 0));
                            return pending.Add(choiceIndex != 0);
                        }

                        // Option keys do not always match checkbox names, e.g.
                        // AutoNumberIndentStyle is read from chkStyleBlankLineBetweenParas. The
                        // same key-to-control pairing appears in this chain, PopulateCheckboxes,
                        // both ReadOptions methods and ApplyOptionsToControls, and must be changed
                        // in all five together.
                        return SaveOptionBoolean("RemoveMultipleBlankLines", chkStyleRemoveMultipleBlankLines.Checked, Lst<bool>.Empty)
                            .Bind(checks => SaveOptionBoolean("RemoveDoubleSpace", chkStyleRemoveDoubleSpaces.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("BlankLineBeforeTable", chkStyleBlankLineBeforeTable.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("BlankLineBeforeSection", chkStyleBlankLineBeforeSection.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("UpdateTOC", chkStyleUpdateTOC.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("AutoNumberIndentStyle", chkStyleBlankLineBetweenParas.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("BlankLineBeforeFigure", chkStyleBlankLIneBeforeFigure.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RemoveBorders", chkStyleRemoveBorders.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RemoveEmptyParagraphs", chkStyleRemoveEmptyParagraphs.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("OverlappingHyperlinks", chkStyleHyperRemove.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RemovePersonalInformation", chkStyleRemovePersonalInfo.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("BlankLineBeforeParagraph", chkStyleBlankLineBeforeParas.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("BlankLineBeforeBullet", chkStyleBlankLineBeforeBullets.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("AutoCaptionFormatting", chkStyleAutoCaption.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("UpdateFields", chkStyleUpdateFields.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("NoBlankLineBeforeHyperlink", chkStyleNoBlankLineBeforeHyperlinks.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("NumberedListSpacing", chkStyleNumberedListSpacing.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("MergeDuplicateCellsInTable", chkStyleMergeCells.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("PictureLayoutInTables", chkStylePictureLayout.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("TableOptions", chkStyleTableOptions.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("TagRemoveBackgroundColour", chkStyleWhiteBlack.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RemoveHiddenCharacters", chkStyleRemoveHiddenCharacters.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RemoveHiddenText", chkStyleRemoveHiddenText.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("TagRemoveOddHighlighting", chkStyleShadingOther.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RemoveStrayColons", chkStyleRemoveStrayColons.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RemoveSpacesInNumbers", chkStyleRemoveSpacesNumbers.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("EnsureCellSpaceSpace", chkStyleEnsureCellSpaceSpace.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("RefreshNumbering", chkStyleRefreshNumbering.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("Textbox", chkStyleTextboxLayout.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("Word2007MultiLevelListKill", chkStyleWord2007MultiLevelListKill.Checked, checks))
                            .Bind(checks => SaveOptionBoolean("TableCellMargins", chkStyleTableCellMargin.Checked, checks))
                            .Bind(checks => SaveOptionChoice("HighlightRandom", cmdHighlightRandom.SelectedItem, checks))
                            .Map(checks => (styleState.Item1, checks));
                    }

                    // Receives the re-read style and whether any option is enabled. It switches
                    // the model to that style if it differs and configures WildcardFR with the
                    // range, preferences, result arrays and Word objects. After the run it shows
                    // the report and closes the dialog, or shows the nothing-fixed message, or
                    // routes an error to the log or the error form.
                    void ApplyCleanupResult((StyleDefinition, bool) styleState)
                    {
                        // A different id means a customized copy was prepared, so the model and
                        // the owner are both told about the new current style.
                        if (model.CurrentStyle != styleState.Item1.Id)
                        {
                            model.CurrentStyle = styleState.Item1.Id;
                            currentStyleChanged(model.CurrentStyle);
                        }
                        frmWait.AddToProgress(75);
                        frmWait.Refresh();

                        // Limits the sections data to the start and end of rangeMain, which is
                        // either the whole document or the chosen selection.
                        SectionsData sectionsData = SectionsData.Empty.With(TextPosition.New(rangeMain.Start), TextPosition.New(rangeMain.End));

                        var blnHitError = false;
                        //Var Declared for Fix or See interface
                        var arrExpected = new int[1];
                        // Result tables have one row more than the style's cleanup options and 4
                        // columns; e.g. a rule with 32 options gives 33 by 4 arrays, which
                        // WildcardFR fills and PresentResults reads.
                        var arrStringResults = new string[styleState.Item1.Rules[CheckTypes.Cleanup.Id].Options.Count + 1, 4];
                        var arrCountResults = new int[styleState.Item1.Rules[CheckTypes.Cleanup.Id].Options.Count + 1, 4];

                        var arrMainMatches = new Range[1, 1];

                        var localWildClassFR = new WildcardFR(featureService, spellingService, logger, styleService);
                        try
                        {
                            // Subscribed before the run so WildcardFR's progress reports reach the
                            // wait form through UpdateFormProgress.
                            localWildClassFR.UpdateForm += new WildcardFR.UpdateFormHandler(UpdateFormProgress);
                            localWildClassFR.HitError = HitError;
                            localWildClassFR.blnSelectionSearch = blnSelectionSearchEnable;

                            localWildClassFR.WordApp = WordApp;
                            localWildClassFR.docTesting = model.docTesting;

                            localWildClassFR.FunctionChooser = CheckTypes.Cleanup;

                            // oStyle is only assigned when the style converts to style results;
                            // otherwise WildcardFR keeps whatever oStyle it had.
                            StyleResultsConverter.ToStyleResults(styleState.Item1, CheckTypes.Cleanup)
                                .IfSome(style => { localWildClassFR.oStyle = style; });

                            localWildClassFR.arrExpected = arrExpected;

                            localWildClassFR.oPrefs = userPreferences;
                            localWildClassFR.oSections = sectionsData;
                            localWildClassFR.arrMainMatches = arrMainMatches;
                            localWildClassFR.arrStringResults = arrStringResults;
                            localWildClassFR.arrCountResults = arrCountResults;
                            localWildClassFR.gbLngWordVer = 12; //for WD2010
                            localWildClassFR.docRange = rangeMain;

                            // Screen updating stays off only for the run; the finally block below
                            // turns it back on even after an exception.
                            WordApp.ScreenUpdating = false;

                            localWildClassFR.RunCleanupList(productName);

                            // The arrays are read back from WildcardFR after the run and attached
                            // to the test data so PresentResults can build the report text.
                            myTest.arrResultsCount = localWildClassFR.arrCountResults;
                            myTest.arrResultsString = localWildClassFR.arrStringResults;

                            strOutputText = strOutputText + CheckRunner.PresentResults(logger, myTest.TestType, myTest, myTestFix, string.Empty);

                            frmWait.AddToProgress(100);
                            frmWait.Refresh();

                            if (frmWait != null)
                                frmWait.Hide();
                        }
                        catch (Exception ex)
                        {
                            // An exception is logged with the diagnostic block and marks the run
                            // as failed, which later leads to the error form unless WildcardFR
                            // flagged its own error.
                            var errorPreMessage = ErrorInfo("CleanUp.cs");

                            logger.LogCritical(errorPreMessage, ex);

                            blnHitError = true;
                        }
                        finally
                        {
                            if (WordApp != null)
                                WordApp.ScreenUpdating = true;
                        }

                        // Item2 here is whether any option was enabled, not whether the style was
                        // customized. With at least one option the report is shown, using the
                        // nothing-fixed text when PresentResults returned nothing, and then the
                        // dialog closes; with none the message is shown and the dialog stays open.
                        if (!localWildClassFR.HitError && !blnHitError)
                        {
                            if (styleState.Item2)
                            {
                                if (string.IsNullOrEmpty(strOutputText))
                                    strOutputText = Constants.MSG_NOTHING_FIXED;

                                // The report text passed to ReportDisplay has every run of
                                // thirteen Z characters replaced by thirteen X characters.
                                var strColorResults = strOutputText.Replace("ZZZZZZZZZZZZZ", "XXXXXXXXXXXXX");
                                var frmReportDisplay = new ReportDisplay(strColorResults, "Cleanup");

                                frmReportDisplay.ShowDialog();

                                this.Close();
                            }
                            else
                            {
                                DialogHelper.ShowBox(this, Constants.MSG_NOTHING_FIXED, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                            }
                        }

                        frmWait.AddToProgress(100);
                        frmWait.Refresh();

                        // When WildcardFR reported its own error, the diagnostic block is written
                        // to the debug log and the local failure flag is cleared, so the error
                        // form below is not shown.
                        if (localWildClassFR.HitError)
                        {
                            var errorInfo = ErrorInfo("CleanUp fix " + Constants.MSG_PROPER_BUG1);
                            logger.LogDebug(errorInfo);
                            blnHitError = false;
                        }

                        // Reached only when this method caught an exception and WildcardFR did not
                        // flag one; if the user does not continue, this dialog and the wait form
                        // are hidden.
                        if (blnHitError)
                        {
                            // So cancel button does not work
                            if (!ShowErrorFormAndContinue(logger.ToText(), true))
                            {
                                this.Hide();
                                //seems this can be called after UI already closed causing exception
                                if (frmWait != null)
                                    frmWait.Hide();
                            }
                        }
                    }

                    // Chains the run: load the current style, save edited options into a
                    // customized style when needed, write the options and collect their states,
                    // reduce those states to whether any is enabled, re-read the style by id so
                    // the stored changes are included, then run; a Failure at any step skips the
                    // rest and is shown as a message.
                    styleService.GetStyleAsEither(model.CurrentStyle)
                        .Bind(style => SaveStyleChanges(style))
                        .Bind(styleState => RunCleanupPipeline(styleState))
                        .Map(result => (result.Item1, result.Item2.Any(changed => changed)))
                        .Bind(result => styleService.GetStyleAsEither(result.Item1.Id).Map(style => (style, result.Item2)))
                        .Match(
                            styleState => ApplyCleanupResult(styleState),
                            failure => DialogHelper.ShowBox(this, failure.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None));

                    // Refreshes the style list because the run may have prepared a new customized
                    // style that should now appear and be selected.
                    PopulateComboBox(model.CurrentStyle, styleService.GetAvailableStyles(LicenseDataHelpers.GetStyleLocks(licenseModel.CurrentLicense), false, true));

                    frmWait.Hide();
                }
            }
            this.Enabled = true;

            if (frmWait != null)
            {
                frmWait.Hide();
            }
        }

        /// <summary>
        /// Compares the current controls with the style's stored Cleanup options as string maps,
        /// both using "True"/"False" for checkboxes and the preference display text for the
        /// highlight. Any difference prepares a customized style and returns it flagged true;
        /// otherwise it returns the original style flagged false.
        /// </summary>
        private Either<Failure, (StyleDefinition, bool)> SaveStyleChanges(StyleDefinition style)
        {
            var checkboxOptions = ReadOptions();
            var styleOptions = ReadOptions(style.Rules.Find(CheckTypes.Cleanup.Id));

            // if we changed any of the checkbox ..
            if (checkboxOptions != styleOptions)
            {
                // .. create custom style to record them in
                var customStyler = new StyleCustomizationPreparer(styleService, style.Id);

                return customStyler.Prepare(style).Map(customized => (customized.GetStyle(), true));
            }
            // .. otherwise do nothing
            else return (style, false);
        }

        /// <summary>
        /// Decides from the revisions mode whether revisions handling is on for this run,
        /// remembering the previous decision to know what changed. Automatic always enables it.
        /// Interactive enables it when the range has revisions or tracking is on, and otherwise
        /// keeps the previous value. Off disables it, but with more than 5 revisions or tracking on
        /// while revisions are shown it asks, and Yes switches the saved mode to Interactive; e.g.
        /// Off with 3 revisions and tracking off gives no prompt and stays off.
        /// </summary>
        private void HandleSelectionSearch()
        {
            var blnSelectionSearch = false;

            if (blnSelectionSearchEnable)
                blnSelectionSearch = true;

            if (userPreferences.RevMode == RevisionsMode.Automatic)
                blnSelectionSearchEnable = true;
            else
            {
                if (userPreferences.RevMode == RevisionsMode.Interactive)
                {
                    if ((rangeMain.Revisions.Count > 0) || (model.docTesting.TrackRevisions))
                        blnSelectionSearchEnable = true;
                }
                else if (userPreferences.RevMode == RevisionsMode.Off)
                {
                    //revisions mode is off
                    blnSelectionSearchEnable = false;
                    if ((rangeMain.Revisions.Count > 5) || (model.docTesting.TrackRevisions))
                    {
                        if (model.docTesting.ShowRevisions)
                        {
                            DialogResult adaptArray = DialogHelper.ShowBox(this, Constants.MSG_WARN_REVISIONS, Constants.MSG_WARN_REVISIONS_MATCH, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (DialogHelper.IsYesOrOK(adaptArray))
                            {
                                userPreferences.RevMode = RevisionsMode.Interactive;
                                userPreferences.Write();
                                blnSelectionSearchEnable = true;
                            }
                        }
                    }
                }
            }

            if (blnSelectionSearchEnable)
            {
                // The starting revisions and rulers view is recorded only when handling turns on,
                // so a later click does not overwrite the view to restore with the already-hidden
                // state.
                if (!blnSelectionSearch)
                {
                    userPreferences.StartedWithRevisions = model.docTesting.ShowRevisions;
                    userPreferences.StartedWithRulers = WordApp.ActiveWindow.DisplayRulers;
                }

                //
                //prompt if preferences require it
                //
                if ((userPreferences.RevMode == RevisionsMode.Automatic) || (userPreferences.StartedWithRevisions))
                {
                    // The warning appears only while RevisionsModeWarning is set; confirming with
                    // the checkbox ticked clears it and saves preferences.
                    if (userPreferences.RevisionsModeWarning)
                    {
                        using (var frmOverwrite = new ConfirmBox("Revisions mode is on.", false, Constants.MSG_WARN_REVISIONS_MATCH, false, string.Empty, string.Empty))
                        {
                            frmOverwrite.StartPosition = FormStartPosition.CenterParent;
                            if (DialogHelper.IsYesOrOK(frmOverwrite.ShowDialog()))
                            {
                                userPreferences.RevisionsModeWarning = !frmOverwrite.StopShowingCheckbox;
                                userPreferences.Write();
                            }
                        }
                    }
                    blnSelectionSearchEnable = true;

                    // Revisions display and rulers are hidden for the cleanup; the branch below
                    // puts them back when handling is later turned off.
                    model.docTesting.ShowRevisions = false;
                    WordApp.ActiveWindow.DisplayRulers = false;
                }
            }
            else if (blnSelectionSearch)
            {
                DialogHelper.ShowBox(this, Constants.MSG_WARN_REVISIONS_SELECTION, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);

                if (userPreferences.StartedWithRevisions)
                    model.docTesting.ShowRevisions = true;
                if (userPreferences.StartedWithRulers)
                    WordApp.ActiveWindow.DisplayRulers = true;
            }
        }

        /// <summary>
        /// Copies a key/value map onto the controls: each checkbox takes its key's value parsed
        /// with Convert.ToBoolean, so the map must hold "True"/"False" style text, and a missing
        /// key clears it. The highlight dropdown is set by display text, falling back to the All
        /// value when the key is absent.
        /// </summary>
        public void PopulateCheckboxes(Map<string, string> settings)
        {
            chkStyleRemoveMultipleBlankLines.Checked = settings.Find(e => e.Item1 == "RemoveMultipleBlankLines").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRemoveDoubleSpaces.Checked = settings.Find(e => e.Item1 == "RemoveDoubleSpace").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleEnsureCellSpaceSpace.Checked = settings.Find(e => e.Item1 == "EnsureCellSpaceSpace").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleBlankLineBetweenParas.Checked = settings.Find(e => e.Item1 == "AutoNumberIndentStyle").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleBlankLineBeforeTable.Checked = settings.Find(e => e.Item1 == "BlankLineBeforeTable").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleBlankLIneBeforeFigure.Checked = settings.Find(e => e.Item1 == "BlankLineBeforeFigure").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleWhiteBlack.Checked = settings.Find(e => e.Item1 == "TagRemoveBackgroundColour").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRemoveSpacesNumbers.Checked = settings.Find(e => e.Item1 == "RemoveSpacesInNumbers").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRemoveBorders.Checked = settings.Find(e => e.Item1 == "RemoveBorders").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleBlankLineBeforeSection.Checked = settings.Find(e => e.Item1 == "BlankLineBeforeSection").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleShadingOther.Checked = settings.Find(e => e.Item1 == "TagRemoveOddHighlighting").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRemoveStrayColons.Checked = settings.Find(e => e.Item1 == "RemoveStrayColons").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleHyperRemove.Checked = settings.Find(e => e.Item1 == "OverlappingHyperlinks").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRemovePersonalInfo.Checked = settings.Find(e => e.Item1 == "RemovePersonalInformation").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleBlankLineBeforeParas.Checked = settings.Find(e => e.Item1 == "BlankLineBeforeParagraph").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleBlankLineBeforeBullets.Checked = settings.Find(e => e.Item1 == "BlankLineBeforeBullet").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleAutoCaption.Checked = settings.Find(e => e.Item1 == "AutoCaptionFormatting").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleUpdateFields.Checked = settings.Find(e => e.Item1 == "UpdateFields").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleMergeCells.Checked = settings.Find(e => e.Item1 == "MergeDuplicateCellsInTable").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRefreshNumbering.Checked = settings.Find(e => e.Item1 == "RefreshNumbering").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleWord2007MultiLevelListKill.Checked = settings.Find(e => e.Item1 == "Word2007MultiLevelListKill").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleNoBlankLineBeforeHyperlinks.Checked = settings.Find(e => e.Item1 == "NoBlankLineBeforeHyperlink").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleNumberedListSpacing.Checked = settings.Find(e => e.Item1 == "NumberedListSpacing").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleUpdateTOC.Checked = settings.Find(e => e.Item1 == "UpdateTOC").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStylePictureLayout.Checked = settings.Find(e => e.Item1 == "PictureLayoutInTables").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleTableOptions.Checked = settings.Find(e => e.Item1 == "TableOptions").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRemoveEmptyParagraphs.Checked = settings.Find(e => e.Item1 == "RemoveEmptyParagraphs").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleTableCellMargin.Checked = settings.Find(e => e.Item1 == "TableCellMargins").Match(e => Convert.ToBoolean(e.Item2), () => false);

            chkStyleRemoveHiddenCharacters.Checked = settings.Find(e => e.Item1 == "RemoveHiddenCharacters").Match(e => Convert.ToBoolean(e.Item2), () => false);
            chkStyleRemoveHiddenText.Checked = settings.Find(e => e.Item1 == "RemoveHiddenText").Match(e => Convert.ToBoolean(e.Item2), () => false);

            chkStyleTextboxLayout.Checked = settings.Find(e => e.Item1 == "Textbox").Match(e => Convert.ToBoolean(e.Item2), () => false);

            cmdHighlightRandom.Text = settings
                .Find(e => e.Item1 == "HighlightRandom")
                .Match(e => CheckPreferenceTypes.HighlightStylePreferences.FromValue(e.Item2).Value.Value, () => AllHighlightsValue);
        }

        /// <summary>
        /// Matches a stored option by the key of the named cleanup option type, not by comparing
        /// name strings.
        /// </summary>
        private static bool IsOption(StyleOption option, string key)
        {
            return option.Key == CheckOptionTypes.CleanupStyleOptions.FromValue(key).Key;
        }

        /// <summary>
        /// Reads the stored value of a cleanup option as the checkbox state it stands for
        /// </summary>
        private bool ReadBooleanOptionByType(Lst<StyleOption> styleOptions, string key)
        {
            return styleOptions.Find(option => IsOption(option, key)).Match(
                option => CheckPreferenceTypes.OnOffStylePreferences.FromKey(option.Value).Value.Value == "On",
                () => false
            );
        }

        /// <summary>
        /// Whether the checkbox should be ticked when the style is reset
        /// </summary>
        private bool GetBool(Lst<StyleOption> styleOptions, string key, bool areDefaults)
        {
            return styleOptions.Find(option => IsOption(option, key)).Match(
                _ => areDefaults,
                () => false
            );
        }

        /// <summary>
        /// Translates the stored highlight key into its display text, or gives the All text when
        /// the style has no highlight option.
        /// </summary>
        private string ReadHighlightValue(Lst<StyleOption> styleOptions)
        {
            return styleOptions.Find(option => IsOption(option, "HighlightRandom")).Match(
                option => CheckPreferenceTypes.HighlightStylePreferences.FromKey(option.Value).Value.Value,
                () => AllHighlightsValue
            );
        }

        /// <summary>
        /// The stored highlight value is ignored: a present option gives All when showAllHighlights
        /// is true and Off otherwise, an absent one always gives All.
        /// </summary>
        private string ReadHighlightValue(Lst<StyleOption> styleOptions, bool showAllHighlights)
        {
            return styleOptions.Find(option => IsOption(option, "HighlightRandom")).Match(
                _ => showAllHighlights ? AllHighlightsValue : HighlightColourOffKeyValue,
                () => AllHighlightsValue
            );
        }

        /// <summary>
        /// Produces the highlight entry under the same key name that ReadOptions() uses, so the two
        /// maps compare in SaveStyleChanges.
        /// </summary>
        private (string, string) ReadHighlightOption(Lst<StyleOption> styleOptions) =>
            ("HighlightRandom", ReadHighlightValue(styleOptions));

        private (string, string) ReadOptionByType(Lst<StyleOption> styleOptions, string key) =>
            (key, ReadBooleanOptionByType(styleOptions, key).ToString());

        /// <summary>
        /// Converts a style's Cleanup rules into the same key/value form ReadOptions() produces
        /// from the controls; with no rules it returns an empty map, which PopulateCheckboxes turns
        /// into all boxes cleared and the All highlight.
        /// </summary>
        private Map<string, string> ReadOptions(Option<StyleRules> rules)
        {
            return rules.Match(
                rule => Prelude.Map(
                    ReadOptionByType(rule.Options, "RemoveMultipleBlankLines"),
                    ReadOptionByType(rule.Options, "RemoveDoubleSpace"),
                    ReadOptionByType(rule.Options, "BlankLineBeforeTable"),
                    ReadOptionByType(rule.Options, "BlankLineBeforeSection"),
                    ReadOptionByType(rule.Options, "UpdateTOC"),
                    ReadOptionByType(rule.Options, "AutoNumberIndentStyle"),
                    ReadOptionByType(rule.Options, "BlankLineBeforeFigure"),
                    ReadOptionByType(rule.Options, "RemoveBorders"),
                    ReadOptionByType(rule.Options, "RemoveEmptyParagraphs"),
                    ReadOptionByType(rule.Options, "OverlappingHyperlinks"),
                    ReadOptionByType(rule.Options, "RemovePersonalInformation"),
                    ReadOptionByType(rule.Options, "BlankLineBeforeParagraph"),
                    ReadOptionByType(rule.Options, "BlankLineBeforeBullet"),
                    ReadOptionByType(rule.Options, "AutoCaptionFormatting"),
                    ReadOptionByType(rule.Options, "UpdateFields"),
                    ReadOptionByType(rule.Options, "NoBlankLineBeforeHyperlink"),
                    ReadOptionByType(rule.Options, "NumberedListSpacing"),
                    ReadOptionByType(rule.Options, "MergeDuplicateCellsInTable"),
                    ReadOptionByType(rule.Options, "PictureLayoutInTables"),
                    ReadOptionByType(rule.Options, "TableOptions"),
                    ReadOptionByType(rule.Options, "TagRemoveBackgroundColour"),
                    ReadOptionByType(rule.Options, "RemoveHiddenCharacters"),
                    ReadOptionByType(rule.Options, "RemoveHiddenText"),
                    ReadOptionByType(rule.Options, "TagRemoveOddHighlighting"),
                    ReadOptionByType(rule.Options, "RemoveStrayColons"),
                    ReadOptionByType(rule.Options, "RemoveSpacesInNumbers"),
                    ReadOptionByType(rule.Options, "EnsureCellSpaceSpace"),
                    ReadOptionByType(rule.Options, "RefreshNumbering"),
                    ReadOptionByType(rule.Options, "Textbox"),
                    ReadOptionByType(rule.Options, "Word2007MultiLevelListKill"),
                    ReadOptionByType(rule.Options, "TableCellMargins"),
                    ReadHighlightOption(rule.Options)),
                () => Prelude.Map<string, string>());
        }

        /// <summary>
        /// Snapshots the controls as key/value text using bool.ToString ("True"/"False") and the
        /// dropdown entry's display text; the key list must match ReadOptions(rules) or
        /// SaveStyleChanges will always see a difference.
        /// </summary>
        private Map<string, string> ReadOptions()
        {
            // General options
            return Prelude.Map(
                    ("RemoveMultipleBlankLines", chkStyleRemoveMultipleBlankLines.Checked.ToString()),
                        ("RemoveDoubleSpace", chkStyleRemoveDoubleSpaces.Checked.ToString()),
                        ("BlankLineBeforeTable", chkStyleBlankLineBeforeTable.Checked.ToString()),
                        ("BlankLineBeforeSection", chkStyleBlankLineBeforeSection.Checked.ToString()),
                        ("UpdateTOC", chkStyleUpdateTOC.Checked.ToString()),
                        ("AutoNumberIndentStyle", chkStyleBlankLineBetweenParas.Checked.ToString()),
                        ("BlankLineBeforeFigure", chkStyleBlankLIneBeforeFigure.Checked.ToString()),
                        ("RemoveBorders", chkStyleRemoveBorders.Checked.ToString()),
                        ("RemoveEmptyParagraphs", chkStyleRemoveEmptyParagraphs.Checked.ToString()),
                        ("OverlappingHyperlinks", chkStyleHyperRemove.Checked.ToString()),
                        ("RemovePersonalInformation", chkStyleRemovePersonalInfo.Checked.ToString()),
                        ("BlankLineBeforeParagraph", chkStyleBlankLineBeforeParas.Checked.ToString()),
                        ("BlankLineBeforeBullet", chkStyleBlankLineBeforeBullets.Checked.ToString()),
                        ("AutoCaptionFormatting", chkStyleAutoCaption.Checked.ToString()),
                        ("UpdateFields", chkStyleUpdateFields.Checked.ToString()),
                        ("NoBlankLineBeforeHyperlink", chkStyleNoBlankLineBeforeHyperlinks.Checked.ToString()),
                        ("NumberedListSpacing", chkStyleNumberedListSpacing.Checked.ToString()),
                        ("MergeDuplicateCellsInTable", chkStyleMergeCells.Checked.ToString()),
                        ("PictureLayoutInTables", chkStylePictureLayout.Checked.ToString()),
                        ("TableOptions", chkStyleTableOptions.Checked.ToString()),
                        ("TagRemoveBackgroundColour", chkStyleWhiteBlack.Checked.ToString()),
                        ("RemoveHiddenCharacters", chkStyleRemoveHiddenCharacters.Checked.ToString()),
                        ("RemoveHiddenText", chkStyleRemoveHiddenText.Checked.ToString()),
                        ("TagRemoveOddHighlighting", chkStyleShadingOther.Checked.ToString()),
                        ("RemoveStrayColons", chkStyleRemoveStrayColons.Checked.ToString()),
                        ("RemoveSpacesInNumbers", chkStyleRemoveSpacesNumbers.Checked.ToString()),

                        ("EnsureCellSpaceSpace", chkStyleEnsureCellSpaceSpace.Checked.ToString()),
                        ("RefreshNumbering", chkStyleRefreshNumbering.Checked.ToString()),
                        ("Textbox", chkStyleTextboxLayout.Checked.ToString()),
                        ("Word2007MultiLevelListKill", chkStyleWord2007MultiLevelListKill.Checked.ToString()),
                        ("TableCellMargins", chkStyleTableCellMargin.Checked.ToString()),
                    ("HighlightRandom", cmdHighlightRandom.SelectedItem.ToString())
                );
        }

        /// <summary>
        /// Rebuilds the style list, skipping styles with an empty name, and selects the requested
        /// style by text; when it is not in the list, the entry named by
        /// StyleListHelper.MyStyleName is chosen instead.
        /// </summary>
        private void PopulateComboBox(StyleId selectedStyle, Lst<StyleId> availableStyles)
        {
            this.cmbStyle.Items.Clear();
            var styleFound = false;
            foreach (var style in availableStyles)
            {
                if (string.IsNullOrEmpty(style.Name))
                    continue;

                this.cmbStyle.Items.Add(StyleListItem.New(style, false));
                if (selectedStyle == style)
                    styleFound = true;
            }
            this.cmbStyle.Text = (string)(styleFound ? StyleListItem.New(selectedStyle, false) : StyleListItem.New(StyleId.New(StyleListHelper.MyStyleName), false));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns whether cleanup may go ahead: false with a message when no document is
        /// available, when it is protected in any way other than allowing only revisions, or when
        /// its text is empty. The empty-document message is suppressed under MultiDoc. As a side
        /// effect rangeMain is set to the whole document.
        /// </summary>
        private bool TrackingCheck()
        {
            var blnSafeToMakeChanges = true;

            if (model.docTesting == null)
            {
                try
                {
                    model.docTesting = WordApp.ActiveDocument;
                }
                catch (Exception)
                {
                }
            }

            if (model.docTesting != null)
            {
                // Unprotected documents and documents that allow only revisions both pass; any
                // other protection type stops the run.
                if ((model.docTesting.ProtectionType != WdProtectionType.wdAllowOnlyRevisions) && (model.docTesting.ProtectionType != WdProtectionType.wdNoProtection))
                {
                    blnSafeToMakeChanges = false;

                    DialogHelper.ShowBox(this, Constants.MSG_PROTECTED, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                }

                if (blnSafeToMakeChanges)
                {
                    //now check empty && trackingstatus
                    //before everything else
                    rangeMain = model.docTesting.Range(Type.Missing, Type.Missing);
                    if (rangeMain.Text.Length < 1)
                    {
                        blnSafeToMakeChanges = false;
                        if (!Settings.Default.MultiDoc)
                            DialogHelper.ShowBox(this, Constants.ERR_CUSTOMIZE, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                }
            }
            else
            {
                blnSafeToMakeChanges = false;
                DialogHelper.ShowBox(this, Constants.ERR_DOC, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
            }

            return blnSafeToMakeChanges;
        }

        /// <summary>
        /// Opens the style editor for the current style with per-monitor DPI awareness in effect
        /// for its lifetime. On Yes or OK it reloads the current style's Cleanup options and
        /// refreshes the combo; HitError is copied from the editor either way. An exception is
        /// logged, sets HitError and closes this dialog.
        /// </summary>
        private void btnNewStyle_Click(object sender, EventArgs e)
        {
            try
            {
                using (new TorvoTor.Controls.DPIHelpers.DpiContextBlock(TorvoTor.Controls.DPIHelpers.DpiHelper.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE))
                {

                    using (var frmStyleBuilder = new TorvoTor.PerfectIt.StyleSheetEditor.StyleSheetEditor(styleService, logger, featureService, () => helpService.BuildingAStyle(),
                        model.CurrentStyle, StyleId.New(StyleListHelper.MyStyleName), EditorMode.EditMode,
                        GetAutosaveNotificationSetting(), SetAutosaveNotificationSetting()))
                    {
                        if (DialogHelper.IsYesOrOK(frmStyleBuilder.ShowDialog(WinAPI.GetOwnerWindow())))
                        {

                            var currentStyle = styleService.GetStyle(model.CurrentStyle);

                            // A style that no longer exists falls back to an empty definition,
                            // whose missing Cleanup rules clear every checkbox.
                            var currentRules = currentStyle.IfNone(StyleDefinition.Empty).Rules;

                            var cleanupRules = currentRules.Find(CheckTypes.Cleanup.Id);

                            PopulateCheckboxes(ReadOptions(cleanupRules));

                            PopulateComboBox(model.CurrentStyle, styleService.GetAvailableStyles(LicenseDataHelpers.GetStyleLocks(licenseModel.CurrentLicense), false, true));
                        }
                        HitError = frmStyleBuilder.HitError;

                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogDebug(ex);

                HitError = true;
                Close();
            }
        }

        private void btnRevert_Click(object sender, EventArgs e)
        {
            RevertStyle(false);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            RevertStyle(true);
        }

        /// <summary>
        /// Resets the controls from the current style; a missing style shows the does-not-exist
        /// message, and a style without Cleanup rules leaves the controls unchanged.
        /// </summary>
        private void RevertStyle(bool areDefaults)
        {
            styleService.GetStyle(model.CurrentStyle).Match(
                style =>
                {
                    style.Rules.Find(CheckTypes.Cleanup.Id).IfSome(rules => ApplyOptionsToControls(rules, areDefaults));
                },
                () =>
                {
                    DialogHelper.ShowBox(this, StylesFailure.StyleDoesNotExist.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                });
        }

        /// <summary>
        /// Sets each control from GetBool and the two-argument ReadHighlightValue, so only the
        /// presence of each option and the areDefaults flag decide the result, never the stored
        /// values.
        /// </summary>
        private void ApplyOptionsToControls(StyleRules e, bool areDefaults)
        {
            chkStyleRemoveMultipleBlankLines.Checked = GetBool(e.Options, "RemoveMultipleBlankLines", areDefaults);
            chkStyleRemoveDoubleSpaces.Checked = GetBool(e.Options, "RemoveDoubleSpace", areDefaults);
            chkStyleBlankLineBeforeTable.Checked = GetBool(e.Options, "BlankLineBeforeTable", areDefaults);
            chkStyleBlankLineBeforeSection.Checked = GetBool(e.Options, "BlankLineBeforeSection", areDefaults);
            chkStyleUpdateTOC.Checked = GetBool(e.Options, "UpdateTOC", areDefaults);
            chkStyleBlankLineBetweenParas.Checked = GetBool(e.Options, "AutoNumberIndentStyle", areDefaults);
            chkStyleBlankLIneBeforeFigure.Checked = GetBool(e.Options, "BlankLineBeforeFigure", areDefaults);
            chkStyleRemoveBorders.Checked = GetBool(e.Options, "RemoveBorders", areDefaults);
            chkStyleRemoveEmptyParagraphs.Checked = GetBool(e.Options, "RemoveEmptyParagraphs", areDefaults);
            chkStyleHyperRemove.Checked = GetBool(e.Options, "OverlappingHyperlinks", areDefaults);
            chkStyleRemovePersonalInfo.Checked = GetBool(e.Options, "RemovePersonalInformation", areDefaults);
            chkStyleBlankLineBeforeParas.Checked = GetBool(e.Options, "BlankLineBeforeParagraph", areDefaults);
            chkStyleBlankLineBeforeBullets.Checked = GetBool(e.Options, "BlankLineBeforeBullet", areDefaults);
            chkStyleAutoCaption.Checked = GetBool(e.Options, "AutoCaptionFormatting", areDefaults);
            chkStyleUpdateFields.Checked = GetBool(e.Options, "UpdateFields", areDefaults);
            chkStyleNoBlankLineBeforeHyperlinks.Checked = GetBool(e.Options, "NoBlankLineBeforeHyperlink", areDefaults);
            chkStyleNumberedListSpacing.Checked = GetBool(e.Options, "NumberedListSpacing", areDefaults);

            chkStyleMergeCells.Checked = GetBool(e.Options, "MergeDuplicateCellsInTable", areDefaults);
            chkStylePictureLayout.Checked = GetBool(e.Options, "PictureLayoutInTables", areDefaults);
            chkStyleTableOptions.Checked = GetBool(e.Options, "TableOptions", areDefaults);
            chkStyleWhiteBlack.Checked = GetBool(e.Options, "TagRemoveBackgroundColour", areDefaults);
            chkStyleRemoveHiddenCharacters.Checked = GetBool(e.Options, "RemoveHiddenCharacters", areDefaults);
            chkStyleRemoveHiddenText.Checked = GetBool(e.Options,"RemoveHiddenText", areDefaults); 
            chkStyleShadingOther.Checked = GetBool(e.Options, "TagRemoveOddHighlighting", areDefaults);
            chkStyleRemoveStrayColons.Checked =GetBool(e.Options, "RemoveStrayColons", areDefaults);
            chkStyleRemoveSpacesNumbers.Checked =GetBool(e.Options, "RemoveSpacesInNumbers", areDefaults);

            chkStyleEnsureCellSpaceSpace.Checked = GetBool(e.Options, "EnsureCellSpaceSpace", areDefaults);
            chkStyleRefreshNumbering.Checked = GetBool(e.Options, "RefreshNumbering", areDefaults);
            chkStyleTextboxLayout.Checked = GetBool(e.Options, "Textbox", areDefaults);
            chkStyleWord2007MultiLevelListKill.Checked = GetBool(e.Options, "Word2007MultiLevelListKill", areDefaults);
            chkStyleTableCellMargin.Checked = GetBool(e.Options, "TableCellMargins", areDefaults);
            cmdHighlightRandom.Text = ReadHighlightValue(e.Options, areDefaults);
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Cleanup Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Cleanup));
            this.grpStyle = new System.Windows.Forms.GroupBox();
            this.lblStyle = new System.Windows.Forms.Label();
            this.btnNewStyle = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.grpStyleChecks = new System.Windows.Forms.GroupBox();
            this.chkStyleTextboxLayout = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveStrayColons = new System.Windows.Forms.CheckBox();
            this.chkStyleWhiteBlack = new System.Windows.Forms.CheckBox();
            this.chkStyleRefreshNumbering = new System.Windows.Forms.CheckBox();
            this.chkStyleShadingOther = new System.Windows.Forms.CheckBox();
            this.chkStyleTableOptions = new System.Windows.Forms.CheckBox();
            this.chkStyleMergeCells = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveHiddenCharacters = new System.Windows.Forms.CheckBox();
            this.chkStyleEnsureCellSpaceSpace = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveSpacesNumbers = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveHiddenText = new System.Windows.Forms.CheckBox();
            this.chkStylePictureLayout = new System.Windows.Forms.CheckBox();
            this.chkStyleAutoCaption = new System.Windows.Forms.CheckBox();
            this.chkStyleBlankLineBetweenParas = new System.Windows.Forms.CheckBox();
            this.chkStyleBlankLineBeforeSection = new System.Windows.Forms.CheckBox();
            this.chkStyleBlankLIneBeforeFigure = new System.Windows.Forms.CheckBox();
            this.chkStyleBlankLineBeforeTable = new System.Windows.Forms.CheckBox();
            this.chkStyleWord2007MultiLevelListKill = new System.Windows.Forms.CheckBox();
            this.chkStyleHyperRemove = new System.Windows.Forms.CheckBox();
            this.chkStyleTableCellMargin = new System.Windows.Forms.CheckBox();
            this.chkStyleNoBlankLineBeforeHyperlinks = new System.Windows.Forms.CheckBox();
            this.chkStyleBlankLineBeforeParas = new System.Windows.Forms.CheckBox();
            this.chkStyleNumberedListSpacing = new System.Windows.Forms.CheckBox();
            this.chkStyleUpdateFields = new System.Windows.Forms.CheckBox();
            this.chkStyleBlankLineBeforeBullets = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveEmptyParagraphs = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveBorders = new System.Windows.Forms.CheckBox();
            this.chkStyleUpdateTOC = new System.Windows.Forms.CheckBox();
            this.chkStyleRemovePersonalInfo = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveDoubleSpaces = new System.Windows.Forms.CheckBox();
            this.chkStyleRemoveMultipleBlankLines = new System.Windows.Forms.CheckBox();
            this.lblStyles = new System.Windows.Forms.Label();
            this.cmbStyle = new ExComboBox();
            this.grpStyleHighlightChecks = new System.Windows.Forms.GroupBox();
            this.grpHighlighting = new System.Windows.Forms.GroupBox();
            this.highlightRandomLabel = new System.Windows.Forms.Label();
            this.cmdHighlightRandom = new PerfectIt.CustomControls.ColorDropDownList();
            this.grpDocumentChecks = new System.Windows.Forms.GroupBox();
            this.grpParagraphChecks = new System.Windows.Forms.GroupBox();
            this.btnRevert = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.grpStyle.SuspendLayout();
            this.grpStyleChecks.SuspendLayout();
            this.grpStyleHighlightChecks.SuspendLayout();
            this.grpHighlighting.SuspendLayout();
            this.grpDocumentChecks.SuspendLayout();
            this.grpParagraphChecks.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpStyle
            // 
            this.grpStyle.Controls.Add(this.lblStyle);
            this.grpStyle.Location = new System.Drawing.Point(11, 11);
            this.grpStyle.Margin = new System.Windows.Forms.Padding(2);
            this.grpStyle.Name = "grpStyle";
            this.grpStyle.Padding = new System.Windows.Forms.Padding(2);
            this.grpStyle.Size = new System.Drawing.Size(905, 50);
            this.grpStyle.TabIndex = 22;
            this.grpStyle.TabStop = false;
            this.grpStyle.Text = "Cleanup";
            // 
            // lblStyle
            // 
            this.lblStyle.AutoSize = true;
            this.lblStyle.Location = new System.Drawing.Point(8, 21);
            this.lblStyle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new System.Drawing.Size(824, 20);
            this.lblStyle.TabIndex = 18;
            this.lblStyle.Text = "These options apply to the named style if it exists and \'Base on My Corpus Style\' " +
    "is chosen.";
            // 
            // btnNewStyle
            // 
            this.btnNewStyle.Location = new System.Drawing.Point(481, 476);
            this.btnNewStyle.Margin = new System.Windows.Forms.Padding(2);
            this.btnNewStyle.Name = "btnNewStyle";
            this.btnNewStyle.Size = new System.Drawing.Size(141, 30);
            this.btnNewStyle.TabIndex = 21;
            this.btnNewStyle.Text = "Edit Style...";
            this.btnNewStyle.UseVisualStyleBackColor = true;
            this.btnNewStyle.Click += new System.EventHandler(this.btnNewStyle_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(629, 476);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(2);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(141, 30);
            this.cmdCancel.TabIndex = 20;
            this.cmdCancel.Text = "Done";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdHelp
            // 
            this.cmdHelp.Location = new System.Drawing.Point(481, 440);
            this.cmdHelp.Margin = new System.Windows.Forms.Padding(2);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(141, 30);
            this.cmdHelp.TabIndex = 18;
            this.cmdHelp.Text = "Help";
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(776, 476);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(2);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(141, 30);
            this.cmdOK.TabIndex = 19;
            this.cmdOK.Text = "Cleanup";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // grpStyleChecks
            // 
            this.grpStyleChecks.Controls.Add(this.chkStyleTextboxLayout);
            this.grpStyleChecks.Controls.Add(this.chkStyleRemoveStrayColons);
            this.grpStyleChecks.Controls.Add(this.chkStyleWhiteBlack);
            this.grpStyleChecks.Controls.Add(this.chkStyleRefreshNumbering);
            this.grpStyleChecks.Controls.Add(this.chkStyleShadingOther);
            this.grpStyleChecks.Controls.Add(this.chkStyleTableOptions);
            this.grpStyleChecks.Controls.Add(this.chkStyleMergeCells);
            this.grpStyleChecks.Controls.Add(this.chkStyleRemoveHiddenCharacters);
            this.grpStyleChecks.Controls.Add(this.chkStyleEnsureCellSpaceSpace);
            this.grpStyleChecks.Controls.Add(this.chkStyleRemoveSpacesNumbers);
            this.grpStyleChecks.Controls.Add(this.chkStyleRemoveHiddenText);
            this.grpStyleChecks.Controls.Add(this.chkStylePictureLayout);
            this.grpStyleChecks.Location = new System.Drawing.Point(11, 260);
            this.grpStyleChecks.Margin = new System.Windows.Forms.Padding(2);
            this.grpStyleChecks.Name = "grpStyleChecks";
            this.grpStyleChecks.Padding = new System.Windows.Forms.Padding(2);
            this.grpStyleChecks.Size = new System.Drawing.Size(905, 105);
            this.grpStyleChecks.TabIndex = 17;
            this.grpStyleChecks.TabStop = false;
            this.grpStyleChecks.Text = "Settings";
            // 
            // chkStyleTextboxLayout
            // 
            this.chkStyleTextboxLayout.AutoSize = true;
            this.chkStyleTextboxLayout.Location = new System.Drawing.Point(740, 76);
            this.chkStyleTextboxLayout.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleTextboxLayout.Name = "chkStyleTextboxLayout";
            this.chkStyleTextboxLayout.Size = new System.Drawing.Size(155, 24);
            this.chkStyleTextboxLayout.TabIndex = 41;
            this.chkStyleTextboxLayout.Text = "Remove Empty Textboxes";
            this.chkStyleTextboxLayout.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveStrayColons
            // 
            this.chkStyleRemoveStrayColons.AutoSize = true;
            this.chkStyleRemoveStrayColons.Location = new System.Drawing.Point(740, 49);
            this.chkStyleRemoveStrayColons.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveStrayColons.Name = "chkStyleRemoveStrayColons";
            this.chkStyleRemoveStrayColons.Size = new System.Drawing.Size(163, 24);
            this.chkStyleRemoveStrayColons.TabIndex = 41;
            this.chkStyleRemoveStrayColons.Text = "Remove Stray Colons";
            this.chkStyleRemoveStrayColons.UseVisualStyleBackColor = true;
            // 
            // chkStyleWhiteBlack
            // 
            this.chkStyleWhiteBlack.AutoSize = true;
            this.chkStyleWhiteBlack.Location = new System.Drawing.Point(740, 21);
            this.chkStyleWhiteBlack.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleWhiteBlack.Name = "chkStyleWhiteBlack";
            this.chkStyleWhiteBlack.Size = new System.Drawing.Size(114, 24);
            this.chkStyleWhiteBlack.TabIndex = 41;
            this.chkStyleWhiteBlack.Text = "Remove Highlighting";
            this.chkStyleWhiteBlack.UseVisualStyleBackColor = true;
            // 
            // chkStyleRefreshNumbering
            // 
            this.chkStyleRefreshNumbering.AutoSize = true;
            this.chkStyleRefreshNumbering.Location = new System.Drawing.Point(475, 76);
            this.chkStyleRefreshNumbering.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRefreshNumbering.Name = "chkStyleRefreshNumbering";
            this.chkStyleRefreshNumbering.Size = new System.Drawing.Size(246, 24);
            this.chkStyleRefreshNumbering.TabIndex = 41;
            this.chkStyleRefreshNumbering.Text = "Cross Ref. Renumbering";
            this.chkStyleRefreshNumbering.UseVisualStyleBackColor = true;
            // 
            // chkStyleShadingOther
            // 
            this.chkStyleShadingOther.AutoSize = true;
            this.chkStyleShadingOther.Location = new System.Drawing.Point(475, 49);
            this.chkStyleShadingOther.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleShadingOther.Name = "chkStyleShadingOther";
            this.chkStyleShadingOther.Size = new System.Drawing.Size(241, 24);
            this.chkStyleShadingOther.TabIndex = 41;
            this.chkStyleShadingOther.Text = "Remove Odd Highlighting";
            this.chkStyleShadingOther.UseVisualStyleBackColor = true;
            // 
            // chkStyleTableOptions
            // 
            this.chkStyleTableOptions.AutoSize = true;
            this.chkStyleTableOptions.Location = new System.Drawing.Point(475, 21);
            this.chkStyleTableOptions.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleTableOptions.Name = "chkStyleTableOptions";
            this.chkStyleTableOptions.Size = new System.Drawing.Size(251, 24);
            this.chkStyleTableOptions.TabIndex = 41;
            this.chkStyleTableOptions.Text = "Repeat Table Headers at Top";
            this.chkStyleTableOptions.UseVisualStyleBackColor = true;
            // 
            // chkStyleMergeCells
            // 
            this.chkStyleMergeCells.AutoSize = true;
            this.chkStyleMergeCells.Location = new System.Drawing.Point(11, 21);
            this.chkStyleMergeCells.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleMergeCells.Name = "chkStyleMergeCells";
            this.chkStyleMergeCells.Size = new System.Drawing.Size(173, 24);
            this.chkStyleMergeCells.TabIndex = 41;
            this.chkStyleMergeCells.Text = "Clean Table Cells";
            this.chkStyleMergeCells.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveHiddenCharacters
            // 
            this.chkStyleRemoveHiddenCharacters.AutoSize = true;
            this.chkStyleRemoveHiddenCharacters.Location = new System.Drawing.Point(11, 49);
            this.chkStyleRemoveHiddenCharacters.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveHiddenCharacters.Name = "chkStyleRemoveHiddenCharacters";
            this.chkStyleRemoveHiddenCharacters.Size = new System.Drawing.Size(173, 24);
            this.chkStyleRemoveHiddenCharacters.TabIndex = 41;
            this.chkStyleRemoveHiddenCharacters.Text = "Remove Hidden Text";
            this.chkStyleRemoveHiddenCharacters.UseVisualStyleBackColor = true;
            // 
            // chkStyleEnsureCellSpaceSpace
            // 
            this.chkStyleEnsureCellSpaceSpace.AutoSize = true;
            this.chkStyleEnsureCellSpaceSpace.Location = new System.Drawing.Point(230, 76);
            this.chkStyleEnsureCellSpaceSpace.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleEnsureCellSpaceSpace.Name = "chkStyleEnsureCellSpaceSpace";
            this.chkStyleEnsureCellSpaceSpace.Size = new System.Drawing.Size(227, 24);
            this.chkStyleEnsureCellSpaceSpace.TabIndex = 41;
            this.chkStyleEnsureCellSpaceSpace.Text = "Table Cell Start: Sp Sp";
            this.chkStyleEnsureCellSpaceSpace.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveSpacesNumbers
            // 
            this.chkStyleRemoveSpacesNumbers.AutoSize = true;
            this.chkStyleRemoveSpacesNumbers.Location = new System.Drawing.Point(11, 76);
            this.chkStyleRemoveSpacesNumbers.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveSpacesNumbers.Name = "chkStyleRemoveSpacesNumbers";
            this.chkStyleRemoveSpacesNumbers.Size = new System.Drawing.Size(209, 24);
            this.chkStyleRemoveSpacesNumbers.TabIndex = 41;
            this.chkStyleRemoveSpacesNumbers.Text = "Remove Spaces in Numbers";
            this.chkStyleRemoveSpacesNumbers.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveHiddenText
            // 
            this.chkStyleRemoveHiddenText.AutoSize = true;
            this.chkStyleRemoveHiddenText.Location = new System.Drawing.Point(230, 49);
            this.chkStyleRemoveHiddenText.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveHiddenText.Name = "chkStyleRemoveHiddenText";
            this.chkStyleRemoveHiddenText.Size = new System.Drawing.Size(221, 24);
            this.chkStyleRemoveHiddenText.TabIndex = 41;
            this.chkStyleRemoveHiddenText.Text = "Remove Hidden";
            this.chkStyleRemoveHiddenText.UseVisualStyleBackColor = true;
            // 
            // chkStylePictureLayout
            // 
            this.chkStylePictureLayout.AutoSize = true;
            this.chkStylePictureLayout.Location = new System.Drawing.Point(230, 21);
            this.chkStylePictureLayout.Margin = new System.Windows.Forms.Padding(2);
            this.chkStylePictureLayout.Name = "chkStylePictureLayout";
            this.chkStylePictureLayout.Size = new System.Drawing.Size(231, 24);
            this.chkStylePictureLayout.TabIndex = 41;
            this.chkStylePictureLayout.Text = "Picture Layout in Tables";
            this.chkStylePictureLayout.UseVisualStyleBackColor = true;
            // 
            // chkStyleAutoCaption
            // 
            this.chkStyleAutoCaption.AutoSize = true;
            this.chkStyleAutoCaption.Location = new System.Drawing.Point(475, 21);
            this.chkStyleAutoCaption.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleAutoCaption.Name = "chkStyleAutoCaption";
            this.chkStyleAutoCaption.Size = new System.Drawing.Size(188, 24);
            this.chkStyleAutoCaption.TabIndex = 41;
            this.chkStyleAutoCaption.Text = "AutoCaption Format";
            this.chkStyleAutoCaption.UseVisualStyleBackColor = true;
            // 
            // chkStyleBlankLineBetweenParas
            // 
            this.chkStyleBlankLineBetweenParas.AutoSize = true;
            this.chkStyleBlankLineBetweenParas.Location = new System.Drawing.Point(230, 49);
            this.chkStyleBlankLineBetweenParas.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleBlankLineBetweenParas.Name = "chkStyleBlankLineBetweenParas";
            this.chkStyleBlankLineBetweenParas.Size = new System.Drawing.Size(147, 24);
            this.chkStyleBlankLineBetweenParas.TabIndex = 41;
            this.chkStyleBlankLineBetweenParas.Text = "Blank Line Between Ps";
            this.chkStyleBlankLineBetweenParas.UseVisualStyleBackColor = true;
            // 
            // chkStyleBlankLineBeforeSection
            // 
            this.chkStyleBlankLineBeforeSection.AutoSize = true;
            this.chkStyleBlankLineBeforeSection.Location = new System.Drawing.Point(740, 21);
            this.chkStyleBlankLineBeforeSection.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleBlankLineBeforeSection.Name = "chkStyleBlankLineBeforeSection";
            this.chkStyleBlankLineBeforeSection.Size = new System.Drawing.Size(141, 24);
            this.chkStyleBlankLineBeforeSection.TabIndex = 41;
            this.chkStyleBlankLineBeforeSection.Text = "Blank Line Before Section";
            this.chkStyleBlankLineBeforeSection.UseVisualStyleBackColor = true;
            // 
            // chkStyleBlankLIneBeforeFigure
            // 
            this.chkStyleBlankLIneBeforeFigure.AutoSize = true;
            this.chkStyleBlankLIneBeforeFigure.Location = new System.Drawing.Point(475, 49);
            this.chkStyleBlankLIneBeforeFigure.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleBlankLIneBeforeFigure.Name = "chkStyleBlankLIneBeforeFigure";
            this.chkStyleBlankLIneBeforeFigure.Size = new System.Drawing.Size(122, 24);
            this.chkStyleBlankLIneBeforeFigure.TabIndex = 41;
            this.chkStyleBlankLIneBeforeFigure.Text = "Blank Line Before Figures";
            this.chkStyleBlankLIneBeforeFigure.UseVisualStyleBackColor = true;
            // 
            // chkStyleBlankLineBeforeTable
            // 
            this.chkStyleBlankLineBeforeTable.AutoSize = true;
            this.chkStyleBlankLineBeforeTable.Location = new System.Drawing.Point(475, 21);
            this.chkStyleBlankLineBeforeTable.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleBlankLineBeforeTable.Name = "chkStyleBlankLineBeforeTable";
            this.chkStyleBlankLineBeforeTable.Size = new System.Drawing.Size(100, 24);
            this.chkStyleBlankLineBeforeTable.TabIndex = 41;
            this.chkStyleBlankLineBeforeTable.Text = "Blank Line Before Table";
            this.chkStyleBlankLineBeforeTable.UseVisualStyleBackColor = true;
            // 
            // chkStyleWord2007MultiLevelListKill
            // 
            this.chkStyleWord2007MultiLevelListKill.AutoSize = true;
            this.chkStyleWord2007MultiLevelListKill.Location = new System.Drawing.Point(475, 21);
            this.chkStyleWord2007MultiLevelListKill.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleWord2007MultiLevelListKill.Name = "chkStyleWord2007MultiLevelListKill";
            this.chkStyleWord2007MultiLevelListKill.Size = new System.Drawing.Size(202, 24);
            this.chkStyleWord2007MultiLevelListKill.TabIndex = 41;
            this.chkStyleWord2007MultiLevelListKill.Text = "Word2007MultiLevelListKill";
            this.chkStyleWord2007MultiLevelListKill.UseVisualStyleBackColor = true;
            // 
            // chkStyleHyperRemove
            // 
            this.chkStyleHyperRemove.AutoSize = true;
            this.chkStyleHyperRemove.Location = new System.Drawing.Point(230, 76);
            this.chkStyleHyperRemove.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleHyperRemove.Name = "chkStyleHyperRemove";
            this.chkStyleHyperRemove.Size = new System.Drawing.Size(134, 24);
            this.chkStyleHyperRemove.TabIndex = 41;
            this.chkStyleHyperRemove.Text = "Remove Hyperlink";
            this.chkStyleHyperRemove.UseVisualStyleBackColor = true;
            // 
            // chkStyleTableCellMargin
            // 
            this.chkStyleTableCellMargin.AutoSize = true;
            this.chkStyleTableCellMargin.Location = new System.Drawing.Point(740, 21);
            this.chkStyleTableCellMargin.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleTableCellMargin.Name = "chkStyleTableCellMargin";
            this.chkStyleTableCellMargin.Size = new System.Drawing.Size(138, 24);
            this.chkStyleTableCellMargin.TabIndex = 41;
            this.chkStyleTableCellMargin.Text = "TableCellMargins";
            this.chkStyleTableCellMargin.UseVisualStyleBackColor = true;
            // 
            // chkStyleNoBlankLineBeforeHyperlinks
            // 
            this.chkStyleNoBlankLineBeforeHyperlinks.AutoSize = true;
            this.chkStyleNoBlankLineBeforeHyperlinks.Location = new System.Drawing.Point(11, 49);
            this.chkStyleNoBlankLineBeforeHyperlinks.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleNoBlankLineBeforeHyperlinks.Name = "chkStyleNoBlankLineBeforeHyperlinks";
            this.chkStyleNoBlankLineBeforeHyperlinks.Size = new System.Drawing.Size(175, 24);
            this.chkStyleNoBlankLineBeforeHyperlinks.TabIndex = 29;
            this.chkStyleNoBlankLineBeforeHyperlinks.Text = "Remove Blank Before Hyperlinks";
            this.chkStyleNoBlankLineBeforeHyperlinks.UseVisualStyleBackColor = true;
            // 
            // chkStyleBlankLineBeforeParas
            // 
            this.chkStyleBlankLineBeforeParas.AutoSize = true;
            this.chkStyleBlankLineBeforeParas.Location = new System.Drawing.Point(11, 21);
            this.chkStyleBlankLineBeforeParas.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleBlankLineBeforeParas.Name = "chkStyleBlankLineBeforeParas";
            this.chkStyleBlankLineBeforeParas.Size = new System.Drawing.Size(172, 24);
            this.chkStyleBlankLineBeforeParas.TabIndex = 28;
            this.chkStyleBlankLineBeforeParas.Text = "Blank Line Before Paras";
            this.chkStyleBlankLineBeforeParas.UseVisualStyleBackColor = true;
            // 
            // chkStyleNumberedListSpacing
            // 
            this.chkStyleNumberedListSpacing.AutoSize = true;
            this.chkStyleNumberedListSpacing.Location = new System.Drawing.Point(230, 49);
            this.chkStyleNumberedListSpacing.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleNumberedListSpacing.Name = "chkStyleNumberedListSpacing";
            this.chkStyleNumberedListSpacing.Size = new System.Drawing.Size(206, 24);
            this.chkStyleNumberedListSpacing.TabIndex = 27;
            this.chkStyleNumberedListSpacing.Text = "Spaces in Numbered Lists";
            this.chkStyleNumberedListSpacing.UseVisualStyleBackColor = true;
            // 
            // chkStyleUpdateFields
            // 
            this.chkStyleUpdateFields.AutoSize = true;
            this.chkStyleUpdateFields.Location = new System.Drawing.Point(740, 21);
            this.chkStyleUpdateFields.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleUpdateFields.Name = "chkStyleUpdateFields";
            this.chkStyleUpdateFields.Size = new System.Drawing.Size(158, 24);
            this.chkStyleUpdateFields.TabIndex = 26;
            this.chkStyleUpdateFields.Text = "Update All Fields";
            this.chkStyleUpdateFields.UseVisualStyleBackColor = true;
            // 
            // chkStyleBlankLineBeforeBullets
            // 
            this.chkStyleBlankLineBeforeBullets.AutoSize = true;
            this.chkStyleBlankLineBeforeBullets.Location = new System.Drawing.Point(230, 21);
            this.chkStyleBlankLineBeforeBullets.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleBlankLineBeforeBullets.Name = "chkStyleBlankLineBeforeBullets";
            this.chkStyleBlankLineBeforeBullets.Size = new System.Drawing.Size(195, 24);
            this.chkStyleBlankLineBeforeBullets.TabIndex = 25;
            this.chkStyleBlankLineBeforeBullets.Text = "Blank Line Before Bullet Lists";
            this.chkStyleBlankLineBeforeBullets.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveEmptyParagraphs
            // 
            this.chkStyleRemoveEmptyParagraphs.AutoSize = true;
            this.chkStyleRemoveEmptyParagraphs.Location = new System.Drawing.Point(11, 76);
            this.chkStyleRemoveEmptyParagraphs.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveEmptyParagraphs.Name = "chkStyleRemoveEmptyParagraphs";
            this.chkStyleRemoveEmptyParagraphs.Size = new System.Drawing.Size(116, 24);
            this.chkStyleRemoveEmptyParagraphs.TabIndex = 24;
            this.chkStyleRemoveEmptyParagraphs.Text = "Remove Empty Paragraphs";
            this.chkStyleRemoveEmptyParagraphs.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveBorders
            // 
            this.chkStyleRemoveBorders.AutoSize = true;
            this.chkStyleRemoveBorders.Location = new System.Drawing.Point(740, 49);
            this.chkStyleRemoveBorders.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveBorders.Name = "chkStyleRemoveBorders";
            this.chkStyleRemoveBorders.Size = new System.Drawing.Size(104, 24);
            this.chkStyleRemoveBorders.TabIndex = 22;
            this.chkStyleRemoveBorders.Text = "Remove Borders";
            this.chkStyleRemoveBorders.UseVisualStyleBackColor = true;
            // 
            // chkStyleUpdateTOC
            // 
            this.chkStyleUpdateTOC.AutoSize = true;
            this.chkStyleUpdateTOC.Location = new System.Drawing.Point(11, 49);
            this.chkStyleUpdateTOC.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleUpdateTOC.Name = "chkStyleUpdateTOC";
            this.chkStyleUpdateTOC.Size = new System.Drawing.Size(129, 24);
            this.chkStyleUpdateTOC.TabIndex = 21;
            this.chkStyleUpdateTOC.Text = "Update TOC";
            this.chkStyleUpdateTOC.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemovePersonalInfo
            // 
            this.chkStyleRemovePersonalInfo.AutoSize = true;
            this.chkStyleRemovePersonalInfo.Location = new System.Drawing.Point(475, 76);
            this.chkStyleRemovePersonalInfo.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemovePersonalInfo.Name = "chkStyleRemovePersonalInfo";
            this.chkStyleRemovePersonalInfo.Size = new System.Drawing.Size(110, 24);
            this.chkStyleRemovePersonalInfo.TabIndex = 20;
            this.chkStyleRemovePersonalInfo.Text = "Remove Personal Info";
            this.chkStyleRemovePersonalInfo.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveDoubleSpaces
            // 
            this.chkStyleRemoveDoubleSpaces.AutoSize = true;
            this.chkStyleRemoveDoubleSpaces.Location = new System.Drawing.Point(230, 21);
            this.chkStyleRemoveDoubleSpaces.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveDoubleSpaces.Name = "chkStyleRemoveDoubleSpaces";
            this.chkStyleRemoveDoubleSpaces.Size = new System.Drawing.Size(127, 24);
            this.chkStyleRemoveDoubleSpaces.TabIndex = 19;
            this.chkStyleRemoveDoubleSpaces.Text = "Remove Double Sp";
            this.chkStyleRemoveDoubleSpaces.UseVisualStyleBackColor = true;
            // 
            // chkStyleRemoveMultipleBlankLines
            // 
            this.chkStyleRemoveMultipleBlankLines.AutoSize = true;
            this.chkStyleRemoveMultipleBlankLines.Location = new System.Drawing.Point(11, 21);
            this.chkStyleRemoveMultipleBlankLines.Margin = new System.Windows.Forms.Padding(2);
            this.chkStyleRemoveMultipleBlankLines.Name = "chkStyleRemoveMultipleBlankLines";
            this.chkStyleRemoveMultipleBlankLines.Size = new System.Drawing.Size(146, 24);
            this.chkStyleRemoveMultipleBlankLines.TabIndex = 18;
            this.chkStyleRemoveMultipleBlankLines.Text = "Remove Multiple Blank Lines";
            this.chkStyleRemoveMultipleBlankLines.UseVisualStyleBackColor = true;
            // 
            // lblStyles
            // 
            this.lblStyles.AutoSize = true;
            this.lblStyles.Location = new System.Drawing.Point(6, 29);
            this.lblStyles.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStyles.Name = "lblStyles";
            this.lblStyles.Size = new System.Drawing.Size(122, 20);
            this.lblStyles.TabIndex = 17;
            this.lblStyles.Text = "PerfectIt Style";
            // 
            // cmbStyle
            // 
            this.cmbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStyle.FormattingEnabled = true;
            this.cmbStyle.ItemHeight = 13;
            this.cmbStyle.Location = new System.Drawing.Point(199, 22);
            this.cmbStyle.Margin = new System.Windows.Forms.Padding(2);
            this.cmbStyle.Name = "cmbStyle";
            this.cmbStyle.Size = new System.Drawing.Size(220, 28);
            this.cmbStyle.TabIndex = 16;
            this.cmbStyle.SelectedIndexChanged += new System.EventHandler(this.cmbStyle_SelectedIndexChanged);
            // 
            // grpStyleHighlightChecks
            // 
            this.grpStyleHighlightChecks.Controls.Add(this.lblStyles);
            this.grpStyleHighlightChecks.Controls.Add(this.cmbStyle);
            this.grpStyleHighlightChecks.Location = new System.Drawing.Point(11, 434);
            this.grpStyleHighlightChecks.Margin = new System.Windows.Forms.Padding(2);
            this.grpStyleHighlightChecks.Name = "grpStyleHighlightChecks";
            this.grpStyleHighlightChecks.Padding = new System.Windows.Forms.Padding(2);
            this.grpStyleHighlightChecks.Size = new System.Drawing.Size(432, 62);
            this.grpStyleHighlightChecks.TabIndex = 23;
            this.grpStyleHighlightChecks.TabStop = false;
            this.grpStyleHighlightChecks.Text = "Style Changes";
            // 
            // grpHighlighting
            // 
            this.grpHighlighting.Controls.Add(this.highlightRandomLabel);
            this.grpHighlighting.Controls.Add(this.cmdHighlightRandom);
            this.grpHighlighting.Controls.Add(this.chkStyleTableCellMargin);
            this.grpHighlighting.Controls.Add(this.chkStyleWord2007MultiLevelListKill);
            this.grpHighlighting.Location = new System.Drawing.Point(11, 371);
            this.grpHighlighting.Margin = new System.Windows.Forms.Padding(2);
            this.grpHighlighting.Name = "grpHighlighting";
            this.grpHighlighting.Padding = new System.Windows.Forms.Padding(2);
            this.grpHighlighting.Size = new System.Drawing.Size(905, 56);
            this.grpHighlighting.TabIndex = 24;
            this.grpHighlighting.TabStop = false;
            this.grpHighlighting.Text = "Highlighting";
            // 
            // highlightRandomLabel
            // 
            this.highlightRandomLabel.AutoSize = true;
            this.highlightRandomLabel.Location = new System.Drawing.Point(6, 22);
            this.highlightRandomLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.highlightRandomLabel.Name = "label2";
            this.highlightRandomLabel.Size = new System.Drawing.Size(126, 20);
            this.highlightRandomLabel.TabIndex = 43;
            this.highlightRandomLabel.Text = "HighlightRandom";
            // 
            // cmdHighlightRandom
            // 
            this.cmdHighlightRandom.Location = new System.Drawing.Point(199, 19);
            this.cmdHighlightRandom.Margin = new System.Windows.Forms.Padding(2);
            this.cmdHighlightRandom.Name = "cmdHighlightRandom";
            this.cmdHighlightRandom.Size = new System.Drawing.Size(220, 28);
            this.cmdHighlightRandom.TabIndex = 42;
            // 
            // grpDocumentChecks
            // 
            this.grpDocumentChecks.Controls.Add(this.chkStyleBlankLineBeforeSection);
            this.grpDocumentChecks.Controls.Add(this.chkStyleBlankLineBetweenParas);
            this.grpDocumentChecks.Controls.Add(this.chkStyleBlankLIneBeforeFigure);
            this.grpDocumentChecks.Controls.Add(this.chkStyleRemoveMultipleBlankLines);
            this.grpDocumentChecks.Controls.Add(this.chkStyleRemoveDoubleSpaces);
            this.grpDocumentChecks.Controls.Add(this.chkStyleUpdateTOC);
            this.grpDocumentChecks.Controls.Add(this.chkStyleRemoveEmptyParagraphs);
            this.grpDocumentChecks.Controls.Add(this.chkStyleBlankLineBeforeTable);
            this.grpDocumentChecks.Controls.Add(this.chkStyleHyperRemove);
            this.grpDocumentChecks.Controls.Add(this.chkStyleRemoveBorders);
            this.grpDocumentChecks.Controls.Add(this.chkStyleRemovePersonalInfo);
            this.grpDocumentChecks.Location = new System.Drawing.Point(11, 68);
            this.grpDocumentChecks.Margin = new System.Windows.Forms.Padding(2);
            this.grpDocumentChecks.Name = "grpDocumentChecks";
            this.grpDocumentChecks.Padding = new System.Windows.Forms.Padding(2);
            this.grpDocumentChecks.Size = new System.Drawing.Size(905, 102);
            this.grpDocumentChecks.TabIndex = 25;
            this.grpDocumentChecks.TabStop = false;
            this.grpDocumentChecks.Text = "Document";
            // 
            // grpParagraphChecks
            // 
            this.grpParagraphChecks.Controls.Add(this.chkStyleBlankLineBeforeParas);
            this.grpParagraphChecks.Controls.Add(this.chkStyleBlankLineBeforeBullets);
            this.grpParagraphChecks.Controls.Add(this.chkStyleUpdateFields);
            this.grpParagraphChecks.Controls.Add(this.chkStyleAutoCaption);
            this.grpParagraphChecks.Controls.Add(this.chkStyleNoBlankLineBeforeHyperlinks);
            this.grpParagraphChecks.Controls.Add(this.chkStyleNumberedListSpacing);
            this.grpParagraphChecks.Location = new System.Drawing.Point(11, 178);
            this.grpParagraphChecks.Margin = new System.Windows.Forms.Padding(2);
            this.grpParagraphChecks.Name = "grpParagraphChecks";
            this.grpParagraphChecks.Padding = new System.Windows.Forms.Padding(2);
            this.grpParagraphChecks.Size = new System.Drawing.Size(905, 75);
            this.grpParagraphChecks.TabIndex = 26;
            this.grpParagraphChecks.TabStop = false;
            this.grpParagraphChecks.Text = "Paragraphs";
            // 
            // btnRevert
            // 
            this.btnRevert.Location = new System.Drawing.Point(629, 440);
            this.btnRevert.Margin = new System.Windows.Forms.Padding(2);
            this.btnRevert.Name = "btnRevert";
            this.btnRevert.Size = new System.Drawing.Size(141, 30);
            this.btnRevert.TabIndex = 27;
            this.btnRevert.Text = "Set to Defaults";
            this.btnRevert.UseVisualStyleBackColor = true;
            this.btnRevert.Click += new System.EventHandler(this.btnRevert_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(776, 440);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(141, 30);
            this.btnUpdate.TabIndex = 28;
            this.btnUpdate.Text = "Set to Profile";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // Cleanup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(928, 515);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnRevert);
            this.Controls.Add(this.grpParagraphChecks);
            this.Controls.Add(this.grpStyleChecks);
            this.Controls.Add(this.btnNewStyle);
            this.Controls.Add(this.grpDocumentChecks);
            this.Controls.Add(this.grpHighlighting);
            this.Controls.Add(this.grpStyleHighlightChecks);
            this.Controls.Add(this.grpStyle);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdOK);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Cleanup";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cleanup";
            this.grpStyle.ResumeLayout(false);
            this.grpStyle.PerformLayout();
            this.grpStyleChecks.ResumeLayout(false);
            this.grpStyleChecks.PerformLayout();
            this.grpStyleHighlightChecks.ResumeLayout(false);
            this.grpStyleHighlightChecks.PerformLayout();
            this.grpHighlighting.ResumeLayout(false);
            this.grpHighlighting.PerformLayout();
            this.grpDocumentChecks.ResumeLayout(false);
            this.grpDocumentChecks.PerformLayout();
            this.grpParagraphChecks.ResumeLayout(false);
            this.grpParagraphChecks.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Dropdown entry for a highlight preference; ToString returns TextValue, which is the text
        /// shown, the text ReadOptions() stores and the text PopulateCheckboxes matches against.
        /// </summary>
        private sealed class PreferenceItem
        {
            public string TextValue { get; set; }

            /// <summary>
            /// Key value of the preference; SaveOptionChoice wraps it in CheckPreferenceTypeKey to
            /// find the preference again.
            /// </summary>
            public int IntValue { get; set; }

            public override string ToString()
            {
                return TextValue;
            }
        }
    }
}
