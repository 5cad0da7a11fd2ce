/*
 * Runs a change-checking or cleanup pass over the active Word document and reports the outcome to
 * the user. Revisions first calls GetDocumentWithText, which picks up WordApp.ActiveDocument when
 * docTesting is unset, refuses protected or empty documents and stores the whole-document range in
 * setRange; WordApp must therefore be assigned before Revisions is called. The pass is delegated
 * to a WildcardFR instance while screen updating is off and a wait form is showing, and the number
 * of locations it reports comes back in iLocations. Failures are logged with an environment
 * summary from PrepareLogFile and shown through ShowErrorFormAndContinue.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TorvoTor.Controls.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Styles;
using PerfectIt.ExceptionHandling;
using PerfectIt.Helpers;
using PerfectIt.Properties;
using TorvoTor.Spelling;
using Application = TorvoTor.PerfectIt.Interop.Word.Application;

namespace PerfectIt
{
    public class Changes
    {
        public Document docTesting;
        public Application WordApp;

        /// <summary>
        /// Whole-document range captured by GetDocumentWithText; it is passed to the searcher only
        /// when the user confirms a check-changes run of more than 4000 locations.
        /// </summary>
        private Range setRange;
        private readonly ISpellingService _spellingService;
        private readonly ILoggerService _logger;
        private readonly IStyleService _styleService;
        private readonly IFeaturesService _features;
        /// <summary>
        /// Parent for every dialog shown here; unlike the services it is not checked for null.
        /// </summary>
        private readonly Control _owner;

        private WaitForm WaitBoxForm;

        /// <summary>
        /// Location count from the last Revisions run, set to 0 at the start of each run that
        /// passes the document checks.
        /// </summary>
        public int iLocations;

        public Changes(ISpellingService spellingService, ILoggerService logger, IStyleService styleService,
            IFeaturesService featuresService, Control owner)
        {
            _spellingService = spellingService ?? throw new ArgumentNullException(nameof(spellingService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _styleService = styleService ?? throw new ArgumentNullException(nameof(styleService));
            _features = featuresService ?? throw new ArgumentNullException(nameof(featuresService));
            _owner = owner;
        }

        /// <summary>
        /// Returns true only when a document is available, has either no protection or
        /// allow-only-revisions protection, and has at least one character of text. Each rejection
        /// shows its own message, except an empty document while MultiDoc is set, which fails
        /// without a message.
        /// </summary>
        private bool GetDocumentWithText()
        {
            bool blnContinue = true;

            // A document assigned earlier is reused; otherwise the active one is taken, and a
            // throw from ActiveDocument is swallowed so the no-document message below is shown
            // instead.
            if (docTesting == null)
            {
                try
                {
                    docTesting = WordApp.ActiveDocument;
                }
                catch (Exception) { }
            }

            if (docTesting != null)
            {
                if (docTesting.ProtectionType != WdProtectionType.wdAllowOnlyRevisions &&
                    docTesting.ProtectionType != WdProtectionType.wdNoProtection)
                {
                    blnContinue = false;
                    DialogHelper.ShowBox(_owner,
                        Resources.Changes_There_are_protection_settings_on_the_document__which_prevent_PerfectIt_from_working__Please_remove_these_from_Protect_document,
                        string.Empty);
                }

                if (blnContinue)
                {
                    // ReSharper disable once RedundantArgumentDefaultValue
                    setRange = docTesting.Range(Type.Missing, Type.Missing);
                    if (setRange.Text.Length < 1)
                    {
                        blnContinue = false;
                        if (!Settings.Default.MultiDoc)
                            DialogHelper.ShowBox(_owner,
                                Resources.Changes_Word__PerfectIt_can_only_check_text_and_tables_in_the_body_of_the_document,
                                string.Empty);
                    }
                }
            }
            else
            {
                blnContinue = false;
                DialogHelper.ShowBox(_owner,
                    Resources.Program_There_is_no_document_open__Please_open_a_document_first, string.Empty);
            }

            return blnContinue;
        }

        /// <summary>
        /// choiceChange selects the pass. OnlyCheckChanges counts first and may ask for
        /// confirmation, while every other choice goes straight to StorySearcher. A final message
        /// appears only when the pass finished without a searcher error, an exception or a
        /// cancellation.
        /// </summary>
        public void Revisions(WildcardFR.CleanupChoice choiceChange)
        {
            bool blnContinue = GetDocumentWithText();

            if (blnContinue)
            {
                WildcardFR changeSearcher = new WildcardFR(_features, _spellingService, _logger, _styleService);
                iLocations = 0;
                bool blnError = false;
                bool blnCanceled = false;
                try
                {
                    bool blnStoryError = false;
                    // The searcher's error flag is cleared before the pass, so the checks after
                    // the try block reflect this run only.
                    changeSearcher.HitError = blnStoryError;
                    changeSearcher.docTesting = docTesting;
                    Cursor.Current = Cursors.WaitCursor;
                    // Screen updating stays off for the whole pass; the finally block turns it
                    // back on even when the searcher throws.
                    WordApp.ScreenUpdating = false;

                    WaitBoxForm = new WaitForm(Resources.Program_This_may_take_a_few_seconds_depending_on_the_size_of_the_document + @" " +
                                                   _features.ApplicationName + ".",
                        _features.ApplicationName +
                        Resources.Program__Click_Cancel_to_come_back_without_making_any_corrections_or_Help_for_help);
                    WaitBoxForm.Refresh();

                    if (choiceChange == WildcardFR.CleanupChoice.OnlyCheckChanges)
                    {
                        // A counting pass runs first so the size of the job is known before
                        // anything is changed.
                        changeSearcher.StorySearcher(WildcardFR.CleanupChoice.CountChanges, ref iLocations);

                        // Example: 4500 counted locations asks the undo-limit question, 5200 asks
                        // the split-the-document question, and 4000 or fewer skips both.
                        if (iLocations > 4000)
                        {
                            DialogResult answer;
                            if (iLocations > 5000)
                                answer = DialogHelper.ShowBox(_owner,
                                    Resources.Program_This_document_requires_in_excess_of_5000__changes__Although_Word_can_handle_this_amount_PerfectIt_is_unlikely_to_work_We_recommend_cancelling_this_run_and_splitting_the_document_up_into_sections_and_trying_again_ + Environment.NewLine +
                                    Environment.NewLine + Resources.Program_Do_you_want_to_continue_,
                                    Resources
                                        .Program__PerfectIt_will_create_a_lot_of_content, MessageBoxButtons.YesNo);
                            else
                                answer = DialogHelper.ShowBox(_owner,
                                    Resources.Program_This_document_will_require_in_excess_of_4000__changes__Although_Word_can_handle_this_amount_this_will_exceed_Wordss_default_undo_setting_This_means_running_Undo_on_the_corrections_PerfectIt_makes_will_not_be_possible + Environment.NewLine +
                                    Environment.NewLine + Resources.Program_Do_you_want_to_continue_,
                                    Resources
                                        .Program__PerfectIt_will_create_a_lot_of_content, MessageBoxButtons.YesNo);

                            // Confirming switches to OnlyCheckChanges over the stored
                            // whole-document range; at this call iLocations still holds the count
                            // from the counting pass.
                            if (DialogHelper.IsYesOrOK(answer))
                            {
                                WaitBoxForm.Show(WinAPI.GetOwnerWindow());
                                changeSearcher.OnlyCheckChanges(setRange, ref iLocations);
                                blnStoryError = changeSearcher.HitError;
                            }
                            // Declining stops the run; above 5000 changes the user is also told
                            // to split the document.
                            else if (answer == DialogResult.Cancel || iLocations <= 5000)
                                blnCanceled = true;
                            else if (iLocations > 5000)
                            {
                                // Reached when the user declines with more than 5000 locations,
                                // after which the run is marked canceled.
                                DialogHelper.ShowBox(_owner,
                                    Resources.Program_This_document_appears_to_require_in_excess_of_5000__changes_ + Environment.NewLine +
                                    Environment.NewLine +
                                    Resources
                                        .Program_Although_Word_can_handle_this_amount_PerfectIt_is_unlikely_to_work_correctly_We_recommend_quitting_and_splitting_the_document_up_into_sections_and_trying_the_separate_sections + Environment.NewLine +
                                    Environment.NewLine +
                                    Resources.Program_PerfectIt_will_now_stop_Please_quit_and_try_again_,
                                    string.Empty);
                                blnCanceled = true;
                            }
                            else if (iLocations > 4000)
                            {
                                DialogHelper.ShowBox(_owner,
                                    Resources.Program_The_document_can_have_a_maximum_of_4000_changes_Although_Word_can_handle_this_amount_this_will_exceed_Wordss_maximum_undo_setting_of_4000_This_means_running_Undo_on_the_corrections_PerfectIt_makes_will_not_be_possible + Environment.NewLine +
                                    Environment.NewLine +
                                    Resources.Program_We_recommend_passing_through_the_document_in_several_sitting_to_review_corrections + Environment.NewLine +
                                    Environment.NewLine +
                                    Resources.Program_PerfectIt_will_continue_as_it_is_unlikely_to_be_impacting_your_documents_,
                                    string.Empty);
                                Cursor.Current = Cursors.WaitCursor;
                                iLocations = 0;
                                WaitBoxForm.Show();
                                changeSearcher.StorySearcher(choiceChange, ref iLocations);
                            }
                        }
                        else
                        {
                            // With 4000 or fewer counted locations the real pass runs without
                            // asking.
                            WaitBoxForm.Show();
                            changeSearcher.StorySearcher(choiceChange, ref iLocations);
                        }
                    }
                    else
                    {
                        WaitBoxForm.Show();
                        changeSearcher.StorySearcher(choiceChange, ref iLocations);
                    }
                }
                catch (Exception experr)
                {
                    // An exception from the pass is logged as critical with the environment
                    // summary, and blnError later routes to the error form.
                    Cursor.Current = Cursors.Default;
                    string strLogText = PrepareLogFile(Resources.Program_Process_resulted_in_an_error);
                    _logger.LogCritical(strLogText, experr);
                    blnError = true;
                }
                finally
                {
                    // Runs whether or not the pass succeeded, restoring the screen and cursor
                    // before any result dialog appears.
                    WaitBoxForm.Hide();
                    if (WordApp != null) WordApp.ScreenUpdating = true;
                    Cursor.Current = Cursors.Default;
                }

                if (!changeSearcher.HitError && !blnError && !blnCanceled)
                {
                    if (choiceChange == WildcardFR.CleanupChoice.OnlyCheckChanges)
                    {
                        if (iLocations > 0)
                            DialogHelper.ShowBox(_owner,
                                Resources.Program_There_are_changes_to_view_in_the_document_,
                                string.Empty);
                        else
                            DialogHelper.ShowBox(_owner,
                                Resources.Program_No_changes_to_report_based_on_the_current_settings,
                                string.Empty);
                    }
                    else if (choiceChange == WildcardFR.CleanupChoice.CheckAll)
                    {
                        // CheckAll reports no count, so iLocations is set to 1 for callers that
                        // read it afterwards.
                        iLocations = 1;
                        DialogHelper.ShowBox(_owner,
                            Resources.Program_All_selected_checks_have_now_been_run_You_can_now_close_the_window,
                            string.Empty);
                    }
                    else if (choiceChange == WildcardFR.CleanupChoice.HighlightChanges)
                    {
                        if (iLocations > 0)
                            DialogHelper.ShowBox(_owner,
                                Resources.Program_PerfectIt_has_highlighted_the_places_in_the_document_that_are_different_,
                                string.Empty);
                        else
                            DialogHelper.ShowBox(_owner,
                                Resources.Program_No_changes_to_report_based_on_the_current_settings,
                                string.Empty);
                    }
                }

                // A searcher error is logged at debug level and then treated like an exception, so
                // both paths end in the same error form.
                if (changeSearcher.HitError)
                {
                    string strReportText = Resources.Program_Process_was_no_executed_as_expected;
                    string strStoryText = PrepareLogFile(strReportText);

                    _logger.LogDebug(strStoryText);

                    blnError = true;
                }

                if (blnError)
                {
                    // The logger's text is only a fallback, because ShowErrorFormAndContinue
                    // prefers the contents of the log file it creates.
                    if (!ShowErrorFormAndContinue(_logger.ToText(), true))
                        return;
                }
            }
        }

        /// <summary>
        /// Builds a multi-line summary of the add-in version, the Word version, the OS version, an
        /// add-ins heading, the given feature text, the installed UI culture name in upper case and
        /// the escaped document name. Each guarded probe that fails leaves the other lines in
        /// place; if an unguarded step throws, the lines gathered so far are returned.
        /// </summary>
        private string PrepareLogFile(string strChangeThis)
        {
            string strReturn = string.Empty;
            try
            {
                strReturn += Resources.Program_Add_In_Version + PerfectIt.Helpers.VersionHelper.VersionAndBuildType + Environment.NewLine;
                try
                {
                    if (WordApp != null)
                    {
                        strReturn += Resources.Program_MS_Word + WordApp.Version + Environment.NewLine;
                    }
                }
                catch (Exception ex)
                {
                    // When Word cannot report its version, the failure is logged and written to a
                    // log file, and the summary continues without that line.
                    _logger.LogCritical(Resources.Program_Word_Version_could_not_obtained);
                    _logger.LogCritical(ex);
                    FileLoggingSetup.CreateLogFile(_logger);
                }

                try
                {
                    strReturn += string.Format(Resources.Program_Operating_System, Environment.OSVersion.Version, Environment.NewLine);
                }
                catch (Exception exos)
                {
                    _logger.LogCritical(Resources.Program_OS_version_not_determined);
                    FileLoggingSetup.CreateLogFile(_logger);
                }

                strReturn += Resources.Program_Add_Ins + Environment.NewLine;
                strReturn += Resources.Program_Feature_Name + strChangeThis + Environment.NewLine;
                var cultureI = System.Globalization.CultureInfo.InstalledUICulture;
                // Example: an installed UI culture of en-US is written as EN-US.
                strReturn += Resources.Program_Current_User_Language__ + cultureI.Name.ToUpper() + Environment.NewLine;

                if (docTesting != null)
                    strReturn += Resources.Program_Word_Document__ + FileHelper.EscapeFilename(docTesting.Name) +
                                 Environment.NewLine;
            }
            catch (Exception ex)
            {
                // ignored
            }

            return strReturn;
        }

        /// <summary>
        /// Gathers the best available error text, reshapes it into a single line for display and
        /// asks the user whether to continue. Returns true when the user answers Yes or OK, or
        /// without a form when MultiDoc is set; an exception inside leaves the value reached so
        /// far, which is false unless it was already set.
        /// </summary>
        public bool ShowErrorFormAndContinue(string strLogText, bool blnShowContinue)
        {
            bool blnSelectMore = false;

            try
            {
                // The log file's text replaces strLogText whenever it is non-empty, so the
                // argument is used only when the file is empty.
                string stringLogName = FileLoggingSetup.CreateLogFile(_logger);
                StreamReader logFile = new StreamReader(stringLogName);
                string strLogTextFile = logFile.ReadToEnd();
                logFile.Close();
                if (!string.IsNullOrEmpty(strLogTextFile)) strLogText = string.Copy(strLogTextFile);

                try
                {
                    // Text without the Word version label lacks the environment summary, so one is
                    // appended with a note that no logging detail was written.
                    if (strLogText.IndexOf(Resources.Program_MS_Word) == -1)
                    {
                        strLogText += PrepareLogFile(Resources.Program__no_logging_detail_written_to_log);
                    }
                }
                catch (Exception comerr)
                {
                }

                if (!string.IsNullOrEmpty(strLogText))
                {
                    //remove any unecessary .Net lines
                    int intStackTrace = strLogText.LastIndexOf(Resources.Program_Stack_Trace_);
                    // Everything up to 17 characters past the last stack-trace marker is dropped;
                    // a marker at position 0, or no marker, leaves the text whole.
                    if (intStackTrace > 0)
                        strLogText = strLogText.Substring(intStackTrace + 17, strLogText.Length - intStackTrace - 17);

                    //put addin log info to top of log error
                    string addInSignature = Resources.Program_Add_In_Version;
                    int intPlaceOfSig = strLogText.IndexOf(addInSignature);
                    // Moves the block that starts at the add-in version label to the front,
                    // followed by the error-information label and the text that came before it.
                    // Example: "X failed" followed by "Add-in version..." becomes "Add-in
                    // version...", the error label, then "X failed". A label already at position 0
                    // is not moved.
                    if (intPlaceOfSig > 0)
                    {
                        string swapSignature = strLogText.Substring(intPlaceOfSig, strLogText.Length - intPlaceOfSig);
                        swapSignature = swapSignature + Resources.Program_Error_information + strLogText.Substring(0, intPlaceOfSig);
                        strLogText = string.Copy(swapSignature);
                    }

                    //remove tab and new lines to build message
                    strLogText = strLogText.Replace(Resources.Program_NewLine, string.Empty);
                    strLogText = strLogText.Replace(Resources.Program_NewRightArrowLine, string.Empty);
                    strLogText = strLogText.Replace(Resources.Program_NewTabLine, string.Empty);
                    strLogText = strLogText.Replace(Resources.Program_Arrow, string.Empty);
                    strLogText = strLogText.Replace(Resources.Program_RightArrow, string.Empty);
                    strLogText = strLogText.Replace(Resources.Program_Tab, string.Empty);
                }

                // In multi-document mode no form is shown and true is returned, so the caller
                // carries on.
                if (!Settings.Default.MultiDoc)
                {
                    using (var exceptionForm = new ExceptionForm(_features, strLogText,
                        blnShowContinue))
                    {
                        exceptionForm.StartPosition = FormStartPosition.CenterParent;


                        if (DialogHelper.IsYesOrOK(exceptionForm.ShowDialog()))
                            blnSelectMore = true;
                        else
                            blnSelectMore = false;
                    }
                }
                else
                    blnSelectMore = true;

                // Screen updating is switched back on after either branch.
                if (WordApp != null) WordApp.ScreenUpdating = true;
            }
            catch (Exception ex_app)
            {
                // ignored
            }

            return blnSelectMore;
        }
    }
}
