/*
 * Extends the task pane with the commands that drive a check run. ApplyStyle waits for the style
 * service, makes sure a style is loaded, resets the cached check data, gathers document
 * information into the model and then starts the checks. The public commands hand their work to
 * the pane's InvokeSafelyAsync or ExecuteSafelyAsync wrappers. Small context classes carry the
 * pane and per-call arguments into async handlers: one runs the fix-all flow and reports how many
 * items were changed, and one routes exceptions to the error form with a completion callback.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.WD;
using LanguageExt;
using TorvoTor.Controls.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Sections;
using PerfectIt.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.Styles;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        private sealed partial class DialogContext
        {
            /// <summary>
            /// Wait for the style data, gather the document information and start the checks.
            /// </summary>
            internal async Task ApplyStyle()
            {
                // The wait form is created on first use and kept on the pane, so later runs reuse
                // the same instance.
                if (Owner.waitForm == null)
                {
                    Owner.waitForm = new WaitForm(string.Empty, string.Concat(Owner.FeaturesService.ApplicationName, StringResources.GetString(564408943)));
                }

                // Progress tracking is reset and the total bar set to 100 before the form is
                // shown, so a previous run's progress does not carry over.
                Owner.ProgressUpdateService.ResetProgressTracking();
                Owner.ProgressUpdateService.ValueOfTotalBar = 100;
                Owner.waitForm.Show();
                Owner.ProgressUpdateService.TrackProgress(0, 0, 0, 3);
                Owner.waitForm.Refresh();

                string caption = StringResources.GetString(564439911);
                Owner.waitForm.AddInstruction(caption, string.Empty);
                // Waits without blocking the calling thread, polling once a second, until the style
                // service reports Ready; there is no timeout, so a status that never becomes Ready
                // keeps the dialog up indefinitely.
                while (StyleUpgradeHelper.Status != StyleUpgradeHelper.StyleServiceStatus.Ready)
                {
                    // GetMessage receives the caption shown so far, so the instruction text can
                    // change as the status changes while the loop keeps polling.
                    caption = StyleUpgradeHelper.GetMessage(StyleUpgradeHelper.Status, caption);
                    Owner.waitForm.AddInstruction(caption, string.Empty);
                    await Task.Delay(1000);
                }

                // With no style loaded yet, the style cache is rebuilt before WaitForStyle below
                // looks the current style up.
                if (StyleOption.IsNone)
                {
                    Owner.waitForm.AddInstruction(StringResources.GetString(564439877), string.Empty);
                    Owner.StyleService.RebuildCache();
                }

                StyleOption = Owner.WaitForStyle(Owner.Model.CurrentStyle, 3);
                // If the style still cannot be found, the user chooses: Yes continues the run
                // without a style, and any other answer re-enables the pane, hides the wait form
                // and ends the run.
                if (StyleOption.IsNone)
                {
                    DialogResult dialogResult = DialogHelper.ShowBox(Owner,
                                                                     string.Concat(StringResources.GetString(564439840), Owner.Model.CurrentStyle.Name, StringResources.GetString(564439830)),
                                                                     StringResources.GetString(564440008),
                                                                     MessageBoxButtons.YesNo,
                                                                     MessageBoxIcon.Exclamation);
                    if (!DialogHelper.IsYesOrOK(dialogResult))
                    {
                        Owner.Enabled = true;
                        Owner.waitForm?.Hide();
                        return;
                    }
                }

                if (IsForced)
                {
                    // A forced run reads the document text again instead of using what the pane
                    // already holds.
                    Owner.ReadDocumentText();
                }

                Owner.lastFileName = Owner.documentText.Replace(StringResources.GetString(564439989), StringResources.GetString(564416707));

                // The instruction names the document for an ordinary run, and uses a general
                // message when cycling all tests or when the autosave flag is set.
                if (!Owner.Model.cycleAllTests && !Owner.GetAutosaveFlag())
                {
                    Owner.waitForm.AddInstruction(string.Concat(StringResources.GetString(564439980), Owner.documentName, StringResources.GetString(564439952)), string.Empty);
                }
                else
                {
                    Owner.waitForm.AddInstruction(StringResources.GetString(564439104), string.Empty);
                }

                Owner.MakeScreen(CurrentViews.Unknown);
                if (!Owner.GetAutosaveFlag())
                    Owner.Model.CurrentCheck = CheckTypes.HyphenationSpaces;
                Owner.Model.PointInFunctionOnScreen = 0;
                Owner.IncrementLaunchCount();
                Owner.PreferencesService.Write();

                // Clear any cached values.
                Owner.strLog = string.Empty;
                // These shared results are filled by the checks, so they are cleared here to stop
                // values from the last document leaking into this run.
                Owner.Model.CommonCheckData.strPhrasesInCaps = string.Empty;
                Owner.Model.CommonCheckData.ListOfAllAcronyms = string.Empty;
                Owner.Model.CommonCheckData.arrAcronymDefinitions = null;
                Owner.Model.CommonCheckData.strDefinedPhrases = string.Empty;
                Owner.Model.CommonCheckData.arrHyphenMatches = null;
                Owner.Model.CommonCheckData.preventDuplicates = string.Empty;
                Owner.Model.CommonCheckData.Sentences = null;
                // A fresh array holds all false values, so no test counts as passed before this
                // run evaluates it.
                Owner.Model.CommonCheckData.arrTestsPassed = new bool[59];

                // When cycling all tests, the cancel link of the task list pane is shown instead
                // of rebuilding the screen.
                if (!Owner.Model.cycleAllTests)
                {
                    Owner.MakeScreen(CurrentViews.Unknown);
                }
                else
                {
                    Owner.EnsureTaskListContainerPane().CancelRunLink.Visible = true;
                }

                Owner.Refresh();
                Cursor.Current = Cursors.WaitCursor;
                // Screen updating is turned off so Word does not redraw while the document is
                // being read.
                Owner.wordApplication.ScreenUpdating = false;

                // The issue panel is filled with fixed resource text while gathering runs.
                Owner.issueInfo = Owner.issueInfo.With(StringResources.GetString(564439078), StringResources.GetString(564439040), null, null, null);
                Owner.CheckDetailsHolder.PopulateControls(Owner.issueInfo);

                string documentPath = string.Empty;
                CultureInfo culture = CultureInfo.InstalledUICulture;
                // currentPage starts at 12 and keeps that value unless the version parse below
                // succeeds.
                Owner.currentPage = 12;
                string cultureName = culture.Name.ToUpper();
                string styleId = string.Empty;
                Owner.startTime = DateTime.Now;

                // The version is parsed only when the upper-cased UI culture name does not contain
                // the resource text.
                if (cultureName.IndexOf(StringResources.GetString(564439275)) == -1)
                {
                    try
                    {
                        styleId = Owner.wordApplication.Version;
                        // Takes the part of Word's Version string before the first occurrence of
                        // the resource separator and converts it to an integer.
                        Owner.currentPage = Convert.ToInt32(styleId.Substring(0, styleId.IndexOf(StringResources.GetString(564420000))));
                    }
                    catch (Exception firstError)
                    {
                        // A failed parse is logged as critical and written to a log file, then the
                        // run goes on with currentPage unchanged.
                        Owner.Logger.LogCritical(string.Concat(StringResources.GetString(564439266), cultureName));
                        Owner.Logger.LogCritical(firstError);
                        FileLoggingSetup.CreateLogFile(Owner.Logger);
                    }
                }

                try
                {
                    // Pagination is switched off while the document is gathered and switched back
                    // on afterwards; failures on either switch are ignored.
                    Owner.wordApplication.Options.Pagination = false;
                }
                catch (Exception)
                {
                }

                // A new GatherInfo is built for each run and wired to the progress service, the
                // Word application and the preferences; useSelectionText follows isRefreshing.
                Owner.SetGatherInfo(new GatherInfo(Owner.Model.docTesting, Owner.SpellingService, Owner.Logger));
                Owner.GetGatherInfo().UpdateForm += Owner.ProgressUpdateService.TrackProgress;
                Owner.GetGatherInfo().SetProgressService(Owner.ProgressUpdateService);
                Owner.GetGatherInfo().WordApp = Owner.wordApplication;
                // HitError is cleared before gathering, so the check after gathering sees only
                // errors from this pass.
                Owner.GetGatherInfo().HitError = false;
                Owner.GetGatherInfo().oPrefs = Owner.PreferencesService;
                Owner.GetGatherInfo().useSelectionText = Owner.isRefreshing;
                Owner.GetGatherInfo().blnSelectionSearch = Owner.Model.blnSelectionSearch;
                Owner.Model.CurrentGatherData.DocumentText = Owner.documentText;

                (Owner.Model.CurrentGatherData, Owner.Model.Sections) = Owner.GetGatherInfo()
                                                                             .getDocumentInfo(documentPath, Style)
                                                                             .IfLeft((new GatherData(), SectionsData.Empty));

                Owner.Model.QuoteRangesToSkip = Owner.GetGatherInfo().QuoteRangesToSkip;
                // The section data is refined in the order written, using the gathered paragraph
                // types, abstract flags, fields and bookmarks from this run.
                Owner.Model.Sections = Owner.Model.Sections
                                            .FillHeaderRanges(Owner.Model.CurrentGatherData.arrExpectedParaTypes)
                                            .PrepareReferences(Owner.Model.CurrentCheck, Style, Owner.Model.CurrentGatherData)
                                            .PrepareReferencesForEndnote(Owner.Model.docTesting.Fields)
                                            .PrepareTables(Owner.Model.CurrentCheck, Style, Owner.Model.CurrentGatherData.arrExpectedParaTypes)
                                            .PrepareFigureTitles(Owner.Model.CurrentCheck, Style, Owner.Model.CurrentGatherData.arrExpectedParaTypes)
                                            .PrepareAbstracts(Owner.Model.CurrentCheck, Style, Owner.Model.CurrentGatherData.arrIsAbstract)
                                            .PopulateBookmarks(Owner.Model.docTesting.Bookmarks);

                if (Properties.Settings.Default.MultiDoc)
                {
                    // Errors while recording results for several documents are logged and written
                    // to a log file, and the run continues.
                    try
                    {
                        Owner.MultiDocWriter.AddGatherResults(Owner.Model.CurrentGatherData).AddSections(Owner.Model.Sections);
                    }
                    catch (Exception lastError)
                    {
                        Owner.Logger.LogError(lastError);
                        FileLoggingSetup.CreateLogFile(Owner.Logger);
                    }
                }

                if (Owner.GetGatherInfo().HitError)
                {
                    // A gathering error is logged and shown in the error form; the empty callback
                    // means nothing extra happens after it closes.
                    string errorInfo = Owner.ErrorInfo(StringResources.GetString(564439236));
                    Owner.Logger.LogCritical(errorInfo);
                    Owner.ShowErrorFormAndContinue(Owner.Logger.ToText(), false, () => { });
                }

                Owner.GetGatherInfo().HitError = false;

                try
                {
                    Owner.wordApplication.Options.Pagination = true;
                }
                catch (Exception)
                {
                }

                Owner.waitForm.ResetProgress();
                Cursor.Current = Cursors.Default;

                // Checks start here only for an ordinary run; when cycling all tests or under
                // autosave nothing more happens in this method.
                if (!Owner.Model.cycleAllTests && !Owner.GetAutosaveFlag())
                {
                    await Owner.ExecuteSafelyAsync(Owner.ProcessChecksAsync);
                }
            }
        }

        /// <summary>
        /// Runs the checks through InvokeSafelyAsync.
        /// </summary>
        public async Task RunSingleCheck()
        {
            await InvokeSafelyAsync(ProcessChecksAsync);
        }

        /// <summary>
        /// Step back to the previous point in the current check.
        /// </summary>
        public async Task MovePrevious()
        {
            // At position 0 there is nothing earlier, so nothing happens.
            if (Model.PointInFunctionOnScreen > 0)
            {
                // Moves back two points before ShowNextGroupAsync shows a group, so position 4
                // becomes 2.
                Model.PointInFunctionOnScreen = Model.PointInFunctionOnScreen - 2;
                await InvokeSafelyAsync(ShowNextGroupAsync);
            }
        }

        /// <summary>
        /// Builds a CheckApplier for the named file and runs its ApplyCheckAsync through
        /// ExecuteSafelyAsync, returning that call's Failure or Unit result.
        /// </summary>
        public async Task<Either<Failure, Unit>> ExecuteCommand(string fileName)
        {
            CheckApplier context = new CheckApplier();
            context.DisplayName = fileName;
            context.Pane = this;
            return await ExecuteSafelyAsync(context.ApplyCheckAsync);
        }

        /// <summary>
        /// Holds the pane and the link-click arguments so the fix-all flow can run as an async
        /// method with access to both.
        /// </summary>
        private sealed class CheckRunContext
        {
            public PerfectItTaskPane Pane;
            public LinkLabelLinkClickedEventArgs linkClickArgs;

            /// <summary>
            /// Ask for confirmation (unless switched off) and then fix all the issues.
            /// </summary>
            internal async Task RunFixAllPromptAsync()
            {
                // The count is reset so the summary below reports only the items this fix-all pass
                // changed.
                Pane.selectedCheckCount = 0;

                // When isTaskRunning is false the user confirms first; when it is true the fix
                // runs straight away.
                if (!Pane.isTaskRunning)
                {
                    using (ConfirmBox confirmDialog = new ConfirmBox(StringResources.GetString(564417170), true, StringResources.GetString(564417465), false, StringResources.GetString(564439400), string.Empty))
                    {
                        confirmDialog.StartPosition = FormStartPosition.CenterParent;
                        if (DialogHelper.IsYesOrOK(confirmDialog.ShowDialog()))
                        {
                            // Stores the dialog's checkbox state, so ticking it makes later calls
                            // take the no-prompt branch.
                            Pane.isTaskRunning = confirmDialog.StopShowingCheckbox;
                            Cursor.Current = Cursors.WaitCursor;
                            await Pane.HandleFixButtonActionAsync(FixButtonAction.FixAll, linkClickArgs);
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                    await Pane.HandleFixButtonActionAsync(FixButtonAction.FixAll, linkClickArgs);
                    Cursor.Current = Cursors.Default;
                }

                // A summary is shown only when something was counted; for example a count of 3
                // adds the plural suffix and 1 does not.
                if (Pane.selectedCheckCount > 0)
                {
                    string fixSummaryText = StringResources.GetString(564439398);
                    if (Pane.selectedCheckCount > 1)
                        fixSummaryText += StringResources.GetString(564432617);
                    DialogHelper.ShowBox(Pane,
                                         string.Concat(Pane.documentName, StringResources.GetString(564439382), Pane.selectedCheckCount.ToString(), fixSummaryText, StringResources.GetString(564439364)),
                                         string.Empty,
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.None);
                }
            }
        }

        /// <summary>
        /// Holds the pane and a completion callback for exception handling.
        /// </summary>
        private sealed class ActionInvokeContext
        {
            public PerfectItTaskPane Pane;
            public Action onComplete;

            /// <summary>
            /// Shows the error form for the exception with the pane as owner, passing onComplete so
            /// it runs after the error is handled.
            /// </summary>
            internal void HandleError(Exception e) => Pane.ShowErrorFormWithException(e, Pane, true, onComplete);
        }
    }
}
