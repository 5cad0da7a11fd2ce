/*
 * Runs work on the task pane's UI dispatcher through ExceptionHelpers and returns the outcome as
 * an Either<Failure, ...>. The pane also keeps small handlers that reset, switch or refresh its
 * views. The InvokeWithHandler methods report a caught exception through
 * ShowErrorFormWithException with a message callback from the caller, while the InvokeSafely
 * methods pass an empty callback. The other helpers change shared state: Model,
 * PreferencesService, waitForm, Enabled and the task list container pane. Several of them rely on
 * call order, such as reading preferences before filtering checks and writing them only after both
 * style values are set.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

using PerfectIt.TaskPaneUI;
using PerfectIt.Models;
using PerfectIt.MultiDoc;

using TorvoTor.Controls.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Tasks;

using PerfectIt.DataTypes;
using PerfectIt.Styles;
using AddinExpress.WD;
using TorvoTor.Licensing.Core.Models;
using LanguageExt;
using TorvoTor.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.ExceptionHandling;
using TorvoTor.PerfectIt.StyleSheetEditor;
using TorvoTor.PerfectIt.StyleSheetEditor.Resources;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        #region MULTI_THREADING_HELPERS
        private Either<Failure, Unit> InvokeWithHandler(Action action, Action message)
        {
            // The handler lambda forwards the exception and the caller's message callback to
            // ShowErrorFormWithException. The Either from ExceptionHelpers is returned unchanged,
            // so callers must inspect it themselves.
            var result = ExceptionHelpers.TryDispatcherInvoke(ex => ShowErrorFormWithException(ex, this, false, message),
                                                              uiDispatcher,
                                                              action);

            return result;
        }

        private Either<Failure, T> InvokeWithHandlerAsync<T>(Func<T> func, Action message)
        {
            var result = ExceptionHelpers.TryDispatcherInvoke(ex => ShowErrorFormWithException(ex, this, false, message),
                                                              uiDispatcher,
                                                              func);

            return result;
        }

        private async Task<Either<Failure, Unit>> InvokeWithHandlerAsync(Func<Task> asyncTask, Action message)
        {
            // ConfigureAwait(true) resumes on the captured context, so code after awaiting this
            // method can keep touching controls.
            var result = await ExceptionHelpers.TryDispatcherInvokeAsync(ex => ShowErrorFormWithException(ex, this, false, message),
                                                                         uiDispatcher,
                                                                         asyncTask).ConfigureAwait(true);

            return result;
        }

        private async Task<Either<Failure, T>> InvokeWithHandlerAsync<T>(Func<Task<T>> asyncTask, Action message)
        {
            var result = await ExceptionHelpers.TryDispatcherInvokeAsync(ex => ShowErrorFormWithException(ex, this, false, message),
                                                                         uiDispatcher,
                                                                         asyncTask).ConfigureAwait(true);

            return result;
        }

        private Either<Failure, Unit> InvokeSafely(Action action)
        {
            var result = ExceptionHelpers.TryDispatcherInvoke(HandleUiException, uiDispatcher, action);

            return result;
        }

        private Either<Failure, T> InvokeSafelyAsync<T>(Func<T> action)
        {
            // Despite its name, this overload runs synchronously and returns the Either directly
            // rather than a Task.
            var result = ExceptionHelpers.TryDispatcherInvoke(ex => ShowErrorFormWithException(ex, this, false, () => { }),
                                                              uiDispatcher,
                                                              action);

            return result;
        }

        private async Task<Either<Failure, Unit>> InvokeSafelyAsync(Func<Task> asyncTask)
        {
            // ConfigureAwait(false) lets the continuation run off the UI context, so callers
            // should not touch controls after the await without dispatching again.
            var result = await ExceptionHelpers.TryDispatcherInvokeAsync(HandleDispatchException, uiDispatcher, asyncTask).ConfigureAwait(false);

            return result;
        }

        private async Task<Either<Failure, T>> InvokeSafelyAsync<T>(Func<Task<T>> asyncTask)
        {
            var result = await ExceptionHelpers.TryDispatcherInvokeAsync(HandleDispatchException,
                                                                         uiDispatcher,
                                                                         asyncTask).ConfigureAwait(false);

            return result;
        }

        private void CloseTaskPane()
        {
            // AbortAndClose runs before Hide, so any work in progress is stopped before the pane
            // disappears.
            AbortAndClose();

            Hide();
        }

        private void ResetAfterWait()
        {
            Enabled = true;

            // The null-conditional lets this run even when no wait form has been created.
            waitForm?.Hide();
        }

        private void RecordServerTestResult(TestData e) => MultiDocWriter.AddServerTestResult(e);

        /// <summary>
        /// Index 4 marks the top listbox as active; the extra match is selected only when ExtraMainListBox is
        /// the top listbox.
        /// </summary>
        private void SelectExtraMainMatchIfOnTop()
        {
            if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().ExtraMainListBox))
            {
                // The index is set before SelectExtraMainMatch runs, so that call sees the top
                // listbox as active.
                activeListIndex = 4;

                SelectExtraMainMatch();
            }
        }

        /// <summary>
        /// The selected index of TaskListBox is used as the task id. An unknown id falls back to
        /// TaskType.Empty, so its empty description is shown instead of failing. SelectedIndex of
        /// -1 means nothing is selected and leaves the details unchanged.
        /// </summary>
        private void UpdateCheckDetails()
        {
            if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().TaskListBox))
            {
                if (EnsureTaskListContainerPane().TaskListBox.SelectedIndex > -1)
                {
                    // With SelectedIndex 2, for example, the lookup is TaskId.New(2), and its
                    // description is shown.
                    var description = TaskTypes.GetById(TaskId.New(EnsureTaskListContainerPane().TaskListBox.SelectedIndex))
                                               .IfNone(TaskType.Empty)
                                               .Description
                                               .Value;

                    issueInfo = issueInfo.With(null, null, (Option<string>)description, null, null);

                    CheckDetailsHolder.PopulateControls(issueInfo);
                }
            }
        }

        private void FinishRun()
        {
            // Hide progress bar
            waitForm?.ResetProgress();

            // The progress is reset before hiding, so the next showing of the wait form starts
            // from empty.
            waitForm?.Hide();

            System.Windows.Forms.Cursor.Current = Cursors.Default;

            Enabled = true;

            // ConfirmOpenLink runs last, after the cursor and Enabled state are restored.
            ConfirmOpenLink();
        }

        private void EnableAndHideWait()
        {
            Enabled = true;

            // Unlike ResetAfterWait, this has no null check, so waitForm must already exist.
            waitForm.Hide();
        }

        private void ShowStartView()
        {
            // The style list is filled without restoring from a text file before the Start screen
            // is built.
            FillListOfStyles(restoreFromTextfile: false);

            MakeScreen(CurrentViews.Start);
        }

        private void RefreshSelectedChecks()
        {
            // Nothing changes unless ChooseChecks returns true.
            if (RibbonFunctions.ChooseChecks(StyleService, FeaturesService, PreferencesService, Model.CurrentStyle, documentName))
            {
                // Revisions mode is applied only when the current check id lies in the range 1 to
                // CheckId.MIS inclusive.
                if (Model.CurrentCheck.Id > 0 && Model.CurrentCheck.Id <= CheckId.MIS)
                {
                    ApplyRevisionsMode();
                }

                // Read runs first so that PreferencesService.SelectedChecks reflects the stored
                // exclusions before it is used below.
                PreferencesService.Read();

                var checksToInclude =
                    PerfectIt.Helpers.ChecksToIncludeHelper.GetChecksToIncludeFromStyle(StyleService, Model.CurrentStyle, FeaturesService.AvailableTests);

                // The result is the style's checks, limited to the available tests, minus those
                // excluded in preferences.
                Model.SelectedChecks =
                    PerfectIt.Helpers.ChecksToIncludeHelper.RemoveExcludedChecksFrom(checksToInclude, PreferencesService.SelectedChecks);
            }
        }

        private void ShowSelectedError()
        {
            // The reset happens even when the selection is not an ErrorItem.
            Model.PointInFunctionOnScreen = 0;

            if (EnsureTaskListContainerPane().TaskListBox.SelectedItem is ErrorItem selectedItem)
            {
                // The selected row is replaced in place at its own index with a green light, and
                // its text, error type, button and click handler are kept.
                AddOrReplaceErrorItem(EnsureTaskListContainerPane().TaskListBox, selectedItem.ShowText, TrafficLight.Green, selectedItem.ErrorType, AddOrReplace.Replace, listBoxProperties, selectedItem.ShowButton, EnsureTaskListContainerPane().TaskListBox.SelectedIndex, selectedItem.OnClick);
            }
        }

        private string AppendLog(string strDisplayString)
        {
            // The log is appended after the display string, so "A" with strLog "B" gives "AB".
            return strDisplayString + strLog;
        }

        private void ResetCurrentCheck()
        {
            // Clearing the check before switching to the Unknown view means nothing in that view
            // refers to the previous check.
            Model.CurrentCheck = CheckType.Empty;

            MakeScreen(CurrentViews.Unknown);

            EnsureStartButtonsPane().StartButton.Focus();
        }

        private void OnLicenseChanged(ILicenseModel e)
        {
            // The log file is recreated before LoadPerfectIt, so logging from the reload goes into
            // the new file.
            FileLoggingSetup.CreateLogFile(Logger);

            LoadPerfectIt();
        }

        private void ShowFailure(Failure e)
        {
            ShowErrorFormAndContinue(e.Message, true, () => { });
        }

        private void ShowMultiDocSettings()
        {
            // The using declaration disposes the dialog when the method ends, after ShowDialog has
            // returned.
            using var settingsView = new MultiDocSettingsView(MultiDocSettings, MultiDocController);

            settingsView.StartPosition = FormStartPosition.CenterParent;

            settingsView.ShowDialog();

            // The refresh runs after the modal dialog closes, so the pane reflects any settings
            // changed there; multiCheckPane must not be null.
            multiCheckPane.RefreshData();
        }

        private void MonitorStyleUpgrade(WaitForm e) => StyleUpgradeHelper.CheckStyleUpgradeProgress(uiDispatcher, e);

        /// <summary>
        /// This uses the preferred style, while ApplyCurrentStyle uses the model's style. The two
        /// can differ until OnStyleNameChanged or StoreStyleResults sets both.
        /// </summary>
        private void ApplyPreferredStyle() => RefreshStartScreenForStyle(PreferencesService.CurrentStyle);

        private void GuardStyleLocked(StyleDefinition style, Action action) =>
            LicenseDataHelpers.StyleLockedGuard(LicenseModel, style, action, OnStyleLockCleared);

        private void OnStyleLockCleared()
        {
            ConfirmOpenLink();
        }

        private void StoreStyleResults(TorvoTor.PerfectIt.Styles.Legacy.DataTypes.StyleResults e)
        {
            // The results are attached to the data model of the current check.
            Model.GetCurrentCheckDataModel().StyleResults = e;

            PreferencesService.DefaultStyle = Model.CurrentStyle;

            PreferencesService.CurrentStyle = Model.CurrentStyle;

            // Write comes after both assignments so that the default and current styles are
            // persisted together.
            PreferencesService.Write();
        }

        private void ApplyCurrentStyle() => RefreshStartScreenForStyle(Model.CurrentStyle);

        private void RefreshStartImages(StyleDefinition style)
        {
            // The call does nothing if the start buttons pane has not been created yet.
            startButtonsPane?.RefreshStartScreenImages(LicenseModel, style);
        }

        private void OnStyleNameChanged(StyleNameChangedEventArgs e)
        {
            // Preferences and model are kept on the same style id, but nothing is written to
            // storage here.
            PreferencesService.CurrentStyle = e.NewStyleId;

            Model.CurrentStyle = e.NewStyleId;
        }

        private void ShowCustomStyleBalloon(StyleDefinition newStyle)
        {
            DialogHelper.ShowBalloon(EnsureTopMenu(),
                                     TextResource.CustomStyleCreatedText.Format(newStyle.Id.Name),
                                     TextResource.NewCustomStyleTitle,
                                     8000);
        }

        /// <summary>
        /// Both exception handlers show the error form with an empty message callback.
        /// </summary>
        private void HandleUiException(Exception e) => ShowErrorFormWithException(e, this, false, () => { });

        private void HandleDispatchException(Exception e) => ShowErrorFormWithException(e, this, false, () => { });

        #endregion
    }
}
