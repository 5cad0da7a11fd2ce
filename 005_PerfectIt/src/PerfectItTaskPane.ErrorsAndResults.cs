/*
 * Handles the task pane's error reporting, stores the result tallies for each check, and moves
 * from one check to the next. Both error entry points show the shared error form with the current
 * document, style, check and selection state. Each then turns the form's result into one of three
 * actions run on the UI thread. StoreCheckResults saves the list box text on the check's test data
 * and asks the check runner to present results. It then sums the results count array into the
 * model's location and fix arrays, in the row for the check's id. MoveToNextCheck and
 * ShowAdditionalTasks both store the current check's results before changing Model.CurrentCheck,
 * because the tallies are keyed by that check.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using AddinExpress.WD;

using TorvoTor.PerfectIt.Core.AdjustArrays;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using LanguageExt;
using PerfectIt.ExceptionHandling;
using PerfectIt.Helpers;
using PerfectIt.Models;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Shows the error form and continue.
        /// </summary>
        public void ShowErrorFormAndContinue(string logText, bool showContinue, System.Action continueAction)
        {
            var exceptionForm = ExceptionHelpers.ShowErrorForm(
                FeaturesService,
                Logger,
                MultiDocWriter,
                wordApplication,
                Model.docTesting?.Name,
                Model.CurrentStyle,
                Model.CurrentCheck,
                Model.blnSelectionSearch,
                logText,
                showContinue);

            // The form's result picks the follow-up. Abort runs ResetAfterWait, Continue runs the
            // caller's action, and any other result closes the task pane; each of these goes
            // through uiDispatcher.
            switch (exceptionForm)
            {
                case ExceptionFormResult.Abort:
                    AbortAndClose();
                    break;

                case ExceptionFormResult.Continue:
                    InvokeOnUiThread(continueAction);
                    break;

                default:
                    ResumeAfterError();
                    break;
            }
        }

        /// <summary>
        /// Follows the same flow as ShowErrorFormAndContinue, except that the exception itself is
        /// passed to the form along with the log text, which here may be any object.
        /// </summary>
        private void ShowErrorFormWithException(
            Exception exception,
            object logText,
            bool showContinue,
            System.Action continueAction)
        {
            var exceptionForm = ExceptionHelpers.ShowErrorForm(
                FeaturesService,
                Logger,
                MultiDocWriter,
                wordApplication,
                Model.docTesting?.Name,
                Model.CurrentStyle,
                Model.CurrentCheck,
                Model.blnSelectionSearch,
                exception,
                logText,
                showContinue);

            switch (exceptionForm)
            {
                case ExceptionFormResult.Abort:
                    AbortAndClose();
                    break;

                case ExceptionFormResult.Continue:
                    InvokeOnUiThread(continueAction);
                    break;

                default:
                    ResumeAfterError();
                    break;
            }
        }

        /// <summary>
        /// Runs the caller's action synchronously on the UI dispatcher and returns Unit.Default, so
        /// it can be used where a value-returning function is expected.
        /// </summary>
        private Unit InvokeOnUiThread(System.Action continueAction)
        {
            //Close error form & continue
            uiDispatcher.Invoke(continueAction);
            var returnValue = Unit.Default;
            return returnValue;
        }

        private Unit ResumeAfterError()
        {
            // Closes the task pane instead of resetting it; this is the fallback for any form
            // result other than Abort or Continue.
            uiDispatcher.Invoke(new System.Action(CloseTaskPane));
            var returnValue = Unit.Default;
            return returnValue;
        }

        private Unit AbortAndClose()
        {
            // Abort runs ResetAfterWait on the UI thread, not CloseTaskPane.
            uiDispatcher.Invoke(new System.Action(ResetAfterWait));
            var returnValue = Unit.Default;
            return returnValue;
        }

        /// <summary>
        /// Errors the information.
        /// </summary>
        /// <param name="senderString">The sender string.</param>
        /// <returns>System.String.</returns>
        public string ErrorInfo(string senderString)
        {
            // Collects the same model state the error form uses (document name, style, check and
            // selection flag) together with the caller's label into one text for the log.
            var returnValue = ExceptionHelpers.BuildErrorInfo(
                Logger,
                wordApplication,
                Model.docTesting?.Name,
                Model.CurrentStyle,
                Model.CurrentCheck,
                Model.blnSelectionSearch,
                senderString,
                string.Empty);
            return returnValue;
        }

        #region Gather related changes
        /// <summary>
        /// Plain accessors for the gatherInfo field.
        /// </summary>
        private GatherInfo GetGatherInfo() => gatherInfo;

        private void SetGatherInfo(GatherInfo value) => gatherInfo = value;
        #endregion

        private void StoreCheckResults(TestData test, FixData fix)
        {
            // Uses the fix's test type first and falls back to the test's, so a null fix still
            // yields a type; the guard below returns anyway if either one is null.
            var testType = fix?.TestType ?? test?.TestType;

            // Proceed only if the check is not a Generate abbrev table or Additional tasks
            if (test == null || fix == null || test.cycleAllTests ||
                testType == CheckTypes.GenerateAbbrevTable ||
                testType == CheckTypes.AdditionalTasks ||
                testType == null)
                return;

            // Marks the test as logged before its results are presented.
            test.logOfFix = true;

            // Stores copies of the main and reverse list box text on the test. Each copy is
            // skipped when its properties object or array is null, and the test then keeps its
            // previous value.
            if (mainListBoxProperties?.arrListBoxCurrentText != null)
                test.arrMainListBoxCurrentText = mainListBoxProperties.arrListBoxCurrentText.Copy2DStringArray();

            if (reverseListBoxProperties?.arrListBoxCurrentText != null)
                test.arrReverseListBoxCurrentText = reverseListBoxProperties.arrListBoxCurrentText.Copy2DStringArray();

            // HitError is cleared first, so a true value after PresentResults can only come from
            // this call.
            test.HitError = false;

            try
            {
                // The presented text is added to strLog. On a reported error or an exception, the
                // error form is shown with Continue enabled and an empty action, so choosing
                // Continue returns here and the tally below still runs.
                strLog += CheckRunner.PresentResults(logger, testType, test, fix, string.Empty);
                if (test.HitError)
                {
                    var errorInfo = ErrorInfo(StringResources.GetString(564445718));
                    Logger.LogDebug(errorInfo);
                    ShowErrorFormAndContinue(Logger.ToText(), true, () => { });
                }
            }
            catch (Exception exception)
            {
                var errorInfo = ErrorInfo(StringResources.GetString(564445925));
                Logger.LogCritical(errorInfo, exception.Message + exception.StackTrace);
                ShowErrorFormAndContinue(Logger.ToText(), true, () => { });
            }

            // Worked example: arrResultsCount rows {2,3}, {0,0} and {1,1}, none bespoke, give
            // intLocationsChanged 3, intFixesMade 4 and intLocationsFixed 2. A bespoke row adds
            // its locations but never its fixes.
            int intLocationsChanged = 0, intFixesMade = 0, intLocationsFixed = 0;
            if (test.arrResultsCount != null)
            {
                // If no row has a location count above zero, nothing is written to the model, and
                // its totals for this check keep whatever they held before.
                bool blnAtLeastOneEntry = false;
                for (int j = 0; j <= test.arrResultsCount.GetUpperBound(0); ++j)
                {
                    if (test.arrResultsCount[j, 0] > 0)
                    {
                        blnAtLeastOneEntry = true;
                        break;
                    }
                }
                if (blnAtLeastOneEntry)
                {
                    for (int j = 0; j <= test.arrResultsCount.GetUpperBound(0); ++j)
                    {
                        bool boolIsItBespoke = testType.IsItBespoke(test.arrResultsCount, j);
                        if (!boolIsItBespoke)
                        {
                            intLocationsChanged += test.arrResultsCount[j, 0];
                            intFixesMade += test.arrResultsCount[j, 1];
                        }
                        else
                        {
                            intLocationsChanged += test.arrResultsCount[j, 0];
                        }

                        // This tests the current row, so only rows with their own locations
                        // add one to intLocationsFixed.
                        if (test.arrResultsCount[j, 0] > 0) intLocationsFixed += 1;
                    }
                    // For this check's id, column 0 holds locations, column 1 fixes and column 2
                    // the number of rows that had locations.
                    Model.arrCountTotalLocations[(int)testType.Id, 0] = intLocationsChanged;
                    Model.arrCountTotalLocations[(int)testType.Id, 1] = intFixesMade;
                    Model.arrCountTotalLocations[(int)testType.Id, 2] = intLocationsFixed;

                    // The actual counts come from the stored list box text. Each cell equal to
                    // either of two resource strings counts once: main list cells count toward
                    // locations fixed, reverse list cells toward fixes made.
                    int intActualLocationsFixed = 0, intActualFixesMade = 0;
                    for (int j = 0; j <= test.arrResultsCount.GetUpperBound(0); ++j)
                    {
                        // A null main array makes this lifted comparison false, so the row is
                        // skipped. Reverse rows are read only when the matching main row exists.
                        if (test.arrMainListBoxCurrentText?.GetUpperBound(0) >= j)
                        {
                            for (int k = 0; k <= test.arrMainListBoxCurrentText.GetUpperBound(1); ++k)
                            {
                                if (test.arrMainListBoxCurrentText[j, k] == StringResources.GetString(564440968) ||
                                    test.arrMainListBoxCurrentText[j, k] == StringResources.GetString(564441037))
                                    intActualLocationsFixed += 1;
                            }
                            // Row j of the reverse array is read only when j is within its first
                            // dimension, so a shorter reverse array adds nothing for the later
                            // rows.
                            if (test.arrReverseListBoxCurrentText != null && test.arrReverseListBoxCurrentText.GetUpperBound(0) >= 0)
                            {
                                if (j <= test.arrReverseListBoxCurrentText.GetUpperBound(0))
                                {
                                    for (int k = 0; k <= test.arrReverseListBoxCurrentText.GetUpperBound(1); ++k)
                                    {
                                        if (test.arrReverseListBoxCurrentText[j, k] == StringResources.GetString(564440968) || test.arrReverseListBoxCurrentText[j, k] == StringResources.GetString(564441037))
                                            intActualFixesMade += 1;
                                    }
                                }
                            }
                        }
                    }

                    Model.arrCountFixedLocations[(int)testType.Id, 0] = intActualLocationsFixed;
                    Model.arrCountFixedLocations[(int)testType.Id, 1] = intActualFixesMade;
                }
            }
        }

        private void ShowProgress(string instruction)
        {
            // Each call adds the instruction and resets progress. The first call, while the wait
            // form is hidden, disables the pane and shows the form; later calls only repaint it.
            waitForm.AddInstruction(instruction, string.Empty);
            waitForm.ResetProgress();
            if (!waitForm.Visible)
            {
                Enabled = false;
                waitForm.Show();
            }
            else
            {
                waitForm.Refresh();
            }
        }

        private void MoveToNextCheck()
        {
            // Results are stored only when a check is active, so starting from Empty just selects
            // the first check.
            if (Model.CurrentCheck != CheckType.Empty)
            {
                StoreCheckResults(AppModelExtensions.GetCurrentCheckData(Model), AppModelExtensions.GetCurrentFixData(Model));
            }

            // The next check is chosen relative to the current one, from the checks the current
            // style includes, filtered by the available tests.
            var nextCheck = FeaturesServiceExtensions.GetNextCheck(
                ChecksToIncludeHelper.GetChecksToIncludeFromStyle(
                    StyleService,
                    Model.CurrentStyle,
                    FeaturesService.AvailableTests),
                Model.CurrentCheck);
            // When there is no next check, the current check becomes Empty, which the guard above
            // treats as no active check.
            nextCheck.IfNone(CheckType.Empty).Apply(SetCurrentCheck);
        }

        private Unit SetCurrentCheck(CheckType check)
        {
            Model.CurrentCheck = check;
            // The check's data entry is given a fresh model, and PointInFunctionOnScreen is set to
            // -1, whereas ShowAdditionalTasks sets it to 0.
            AppModelExtensions.AddOrUpdate(Model.CheckData, check.Id, new CheckDataModel());
            Model.PointInFunctionOnScreen = -1;
            return Unit.Default;
        }

        private void ThrottleDelay(int milliseconds)
        {
            // Sleeps only in a single-document run that is not cycling all tests, and never for
            // OxfordComma; otherwise it returns at once.
            if (!PerfectIt.Properties.Settings.Default.MultiDoc && !Model.cycleAllTests &&
                Model.CurrentCheck != CheckTypes.OxfordComma)
            {
                Thread.Sleep(milliseconds);
            }
        }

        private void ShowAdditionalTasks()
        {
            // Results of the outgoing check are stored before CurrentCheck changes, because once
            // it is AdditionalTasks, StoreCheckResults returns early.
            StoreCheckResults(AppModelExtensions.GetCurrentCheckData(Model), AppModelExtensions.GetCurrentFixData(Model));
            Model.CurrentCheck = CheckTypes.AdditionalTasks;
            // Clears any results count left on the data model for additional tasks.
            AppModelExtensions.GetCurrentCheckDataModel(Model).arrResultsCount = null;
            Model.PointInFunctionOnScreen = 0;
            EnsureTaskListContainerPane().TaskListBox.Items.Clear();
            MakeScreen(PerfectIt.DataTypes.CurrentViews.Tasks);
            Refresh();
            SetListItemHeights();
            issueInfo = issueInfo.With(StringResources.GetString(564443594), null);
            CheckDetailsHolder.PopulateControls(issueInfo);
            endTime = DateTime.Now;

            // The list box text is a 1 by n array of task display names. It is filled before the
            // items are added, because the same properties object is passed to every
            // AddOrReplaceErrorItem call.
            listBoxProperties = new MyListBoxProperties();
            var tasks = FeaturesService.AvailableAdditionalTasks;
            listBoxProperties.arrListBoxCurrentText = new string[1, tasks.Count];
            for (int i = 0; i < tasks.Count; i++)
            {
                listBoxProperties.arrListBoxCurrentText[0, i] = tasks[i].DisplayName.Value;
            }

            for (int i = 0; i < tasks.Count; i++)
            {
                // Each task is added as an amber Task item with its own handler from
                // GetTaskHandler.
                AddOrReplaceErrorItem(
                    EnsureTaskListContainerPane().TaskListBox,
                    tasks[i].DisplayName.Value,
                    TrafficLight.Amber,
                    ErrorType.Task,
                    AddOrReplace.Add,
                    listBoxProperties,
                    true,
                    0,
                    GetTaskHandler(tasks[i]));
            }

            // Undoes ShowProgress: the pane is re-enabled, the instruction is cleared and the wait
            // form is hidden through the UI dispatcher. Screen updating and the default cursor are
            // then restored.
            AdditionalTasksListboxVisible();
            waitForm.ResetProgress();
            Enabled = true;
            waitForm.InstructionText = string.Empty;
            uiDispatcher.Invoke(new System.Action(waitForm.Hide));
            wordApplication.ScreenUpdating = true;
            Cursor.Current = Cursors.Default;
        }
    }
}
