/*
 * Wires the task pane's start, reset and multi-document buttons to the checking workflow, and runs
 * or skips the currently selected check. A start click wraps a fresh Word application object, then
 * either runs every test through the UI dispatcher or shows the log summary, depending on the
 * current check's id. RunCurrentCheckAsync reads the document text into the shared model, resets
 * the fix and match controls outside multi-document mode, and hands model, style and settings to
 * the check runner, routing success and failure to separate handlers. When the check is not run,
 * it may swap in a companion check, then advances and keeps processing. The methods share state
 * through Model, issueInfo, documentText and wordApplication.
 */
namespace PerfectIt
{
    using AddinExpress.WD;
    using System;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using LanguageExt;
    using TorvoTor.PerfectIt.DataTypes.Checks;
    using TorvoTor.PerfectIt.DataTypes.Styles;
    using TorvoTor.PerfectIt.Core.Checks.Configuration;
    using TorvoTor.PerfectIt.Core.DataTypes;
    using TorvoTor.PerfectIt.Core.DataTypes.Checks;
    using PerfectIt.Models;
    using PerfectIt.MultiDoc;
    using PerfectIt.Services;
    using Word = Microsoft.Office.Interop.Word;
    using WordApplication = TorvoTor.PerfectIt.Interop.Word.Application;

    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        private async void StartButton_Click(object sender, EventArgs e)
        {
            // wordApplication is rebuilt on every click, so later steps such as restoring
            // ScreenUpdating act on the Word instance current at that click.
            wordApplication = new WordApplication(WordAppObj as Word.Application);
            await InvokeWithHandlerAsync(async () =>
            {
                // A check whose numeric id is below 57 starts the full test run; any other id only
                // opens the log summary. The second lambda given to InvokeWithHandlerAsync does
                // nothing.
                if ((int)Model.CurrentCheck.Id < 57)
                {
                    // InvokeAsync<Task> yields a task that wraps the task from RunAllTests, so the
                    // double await waits first for the dispatch and then for the tests to finish;
                    // a single await would continue before the run ends.
                    await await uiDispatcher.InvokeAsync<Task>(async () => await RunAllTests());
                }
                else
                {
                    ShowLogSummary_Click(sender, e);
                }
            }, () => { });
        }

        /// <summary>
        /// Being async void, callers cannot await the refresh or observe its completion.
        /// </summary>
        private async void RefreshChecks()
        {
            await RefreshAsync();
        }

        private async Task RunCurrentCheckAsync()
        {
            CheckDetailsHolder.HideDetailedExplanation();
            // CheckType.Empty means no check is current; then the report list is shown if the task
            // list box is visible, otherwise the additional tasks.
            if (Model.CurrentCheck != CheckType.Empty)
            {
                // A run counts as needed when the check is not selected or when DoWeNeedToRunCheck
                // says so for the gathered data and cycle flag; the next condition also demands
                // selection, so the unselected case only matters in the branches below.
                bool isRunNeeded = !Model.SelectedChecks.Contains(Model.CurrentCheck) || CheckTypeExtensions.DoWeNeedToRunCheck(Model.CurrentCheck, Model.CurrentGatherData, Model.cycleAllTests);
                // False only when the current style excludes this check's results.
                bool hasResultsInclusion = styleService.GetCheckResultsInclusion(Model.CurrentStyle, Model.CurrentCheck) != CheckResultsInclusion.Exclude;
                // The non-short-circuit & is harmless since all three values are already computed.
                // Example: selected, run needed, inclusion not Exclude runs the check; if the
                // style excludes it, control falls to the skip branches.
                if (Model.SelectedChecks.Contains(Model.CurrentCheck) & isRunNeeded & hasResultsInclusion)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    ProgressUpdateService.ResetProgressTracking();
                    ShowProgress(StringResources.GetString(564419369));
                    // Fills documentText, which is copied into the gather data just before the
                    // runner is called.
                    ReadDocumentText();
                    if (Model.blnSelectionSearch)
                    {
                        // In selection searches, revision display on the tested document is
                        // switched off if it was on.
                        if (Model.docTesting.ShowRevisions) Model.docTesting.ShowRevisions = false;
                    }
                    issueInfo = issueInfo.With(Model.CurrentCheck.DisplayName.Value, null, null, null, null);
                    CheckDetailsHolder.PopulateControls(issueInfo);
                    // Outside multi-document mode the fix options and all four match lists are
                    // reset, so results of the previous check do not linger while this one runs.
                    if (!Properties.Settings.Default.MultiDoc)
                    {
                        FixContainer.PreferredRadioButton.Text = StringResources.GetString(564442336);
                        FixContainer.AlternativeRadioButton.Text = StringResources.GetString(564442321);
                        FixContainer.DescriptionOfFix.Text = string.Empty;
                        FixContainer.labelBespokeDescription.Text = string.Empty;
                        FixContainer.Group.Text = StringResources.GetString(564442318);
                        EnsureTaskListContainerPane().MainMatchesList.Items.Clear();
                        EnsureTaskListContainerPane().ReverseListBox.Items.Clear();
                        EnsureTaskListContainerPane().ExtraMainListBox.Items.Clear();
                        EnsureTaskListContainerPane().ExtraReverseListBox.Items.Clear();
                        issueInfo = issueInfo.With(null, StringResources.GetString(564439040), Option<string>.None, null, null);
                        CheckDetailsHolder.PopulateControls(issueInfo);
                    }
                    Refresh();
                    Model.CurrentGatherData.DocumentText = documentText;
                    // A style that cannot be found falls back to StyleDefinition.Empty instead of
                    // failing.
                    StyleDefinition styleDefinition = StyleService.GetStyle(Model.CurrentStyle).IfNone(StyleDefinition.Empty);
                    var checkResult = await CheckRunnerService.RunCheck(ErrorInfo, ShowProgress, ProgressUpdateService.TrackProgress, Logger, SpellingService, GetGatherInfo(), Model.CurrentGatherData, Model.Sections, AppModelExtensions.ToTestData(Model.CommonCheckData, lastFileName, Model.CurrentCheck), styleDefinition, Model.docTesting, Model.docRange, currentPage, Properties.Settings.Default.MultiDoc, EnsureMultiCheckPane().testTypeLabel.Text, multiDocSettings, RecordServerTestResult, LicenseModel);
                    // Success goes to ProcessCheckResultsAsync and failure to ShowFailureAsync;
                    // both are awaited before the cursor is reset.
                    await checkResult.Match<Task>(ProcessCheckResultsAsync, ShowFailureAsync);
                }
                else if (!Model.cycleAllTests)
                {
                    // In multi-document error runs, a note is appended to the detail text for a
                    // skipped check.
                    if (Properties.Settings.Default.MultiDoc)
                    {
                        if (multiDocSettings.TestType == MultiDocTestType.Error) SetDetailText(GetDetailText() + StringResources.GetString(564438329));
                    }
                    // A selected check that needs no run gets a wait form with instructions
                    // instead, and three checks are swapped for a companion check.
                    if (!isRunNeeded)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        ProgressUpdateService.ResetProgressTracking();
                        waitForm.ResetProgress();
                        if (!waitForm.Visible)
                        {
                            // The pane is disabled only when the wait form is first shown, keeping
                            // clicks out while it is up.
                            Enabled = false;
                            waitForm.Show();
                        }
                        string instructionText = string.Empty;
                        // CurrentCheck is replaced before MoveToNextCheck, so advancing happens
                        // with the companion as the current check, e.g. TablePunc becomes
                        // CapInTbls.
                        if (Model.CurrentCheck == CheckTypes.BulletPuncWithinAList)
                        {
                            Model.CurrentCheck = CheckTypes.CapWithinANoList;
                            instructionText = StringResources.GetString(564442295);
                            if (multiDocSettings.TestType == MultiDocTestType.Error) SetDetailText(GetDetailText() + StringResources.GetString(564442255));
                        }
                        else if (Model.CurrentCheck == CheckTypes.TablePunc)
                        {
                            Model.CurrentCheck = CheckTypes.CapInTbls;
                            instructionText = StringResources.GetString(564442490);
                            if (multiDocSettings.TestType == MultiDocTestType.Error) SetDetailText(GetDetailText() + StringResources.GetString(564438329));
                        }
                        else if (Model.CurrentCheck == CheckTypes.TableTitlesConsistency)
                        {
                            Model.CurrentCheck = CheckTypes.TableTitlesMissing;
                            instructionText = StringResources.GetString(564442453);
                            if (multiDocSettings.TestType == MultiDocTestType.Error) SetDetailText(GetDetailText() + StringResources.GetString(564442394));
                        }
                        issueInfo = issueInfo.With(null, instructionText, null, null, null);
                        CheckDetailsHolder.PopulateControls(issueInfo);
                        waitForm.AddInstruction(instructionText, string.Empty);
                        Refresh();
                        // DoEvents lets the form and pane repaint before the 600 ms throttle
                        // pause.
                        Application.DoEvents();
                        ThrottleDelay(600);
                    }
                    // After advancing, processing continues with the next check, and screen
                    // updating is turned back on once that finishes.
                    MoveToNextCheck();
                    await ProcessChecksAsync();
                    wordApplication.ScreenUpdating = true;
                }
                else
                {
                    // While cycling all tests, the check is not advanced here; the run type is set
                    // to single file and the check type is stored in the current check data model.
                    Model.CommonCheckData.CheckRunType = CheckRunTypes.SingleFile;
                    AppModelExtensions.UpdateFromTestData(AppModelExtensions.GetCurrentCheckDataModel(Model), new TestData { TestType = Model.CurrentCheck });
                }
                // Reached after any of the three branches, so the wait cursor set above is always
                // cleared.
                Cursor.Current = Cursors.Default;
            }
            else
            {
                if (EnsureTaskListContainerPane().TaskListBox.Visible)
                {
                    PopulateReportList();
                }
                else
                {
                    ShowAdditionalTasks();
                }
            }
        }

        private async void ResetButton_Click(object sender, EventArgs e)
        {
            // The reset runs through ExecuteSafelyAsync rather than being awaited bare in this
            // async void handler.
            await ExecuteSafelyAsync(ResetCheckAsync);
        }

        private async void MultiDocButton_Click(object sender, EventArgs e)
        {
            // The click's event args are passed on to the multi-document open and check, with an
            // empty second handler.
            await InvokeWithHandlerAsync(() => MultiDocOpenAndCheckFiles(e), () => { });
        }
    }
}
