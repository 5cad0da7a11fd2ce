/*
 * Supports the Word task pane with help, options, balloon tips, refreshing the results list, and
 * formatting or cleanup on the document under test. Every method uses the same tracing shape: it
 * logs entry with its argument names and values, takes a Stopwatch timestamp, and on failure logs
 * the exit with the exception and rethrows, otherwise it logs a normal exit. The formatting and
 * list-refresh code share state in Model, mainly CurrentCheck and PointInFunctionOnScreen, which
 * together pick the row of the per-check result arrays they read and write. Help, style and
 * options handlers run their work through InvokeWithHandler with an empty fallback action. The
 * Word cleanup methods switch screen updating off around their edits and then confirm with a
 * message box.
 */
using AddinExpress.WD;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;
using TorvoTor.PerfectIt.Core.Helpers;
using PerfectIt.Models;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using WINWORD = Microsoft.Office.Interop.Word;

namespace PerfectIt
{
    using TorvoTor.PerfectIt.Core.Checks;

    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        #region URI Handling...
        /// <summary>
        /// Entry point for link clicks in the pane; it only traces the call and passes sender and
        /// event arguments on to HandleLinkClickedAsync.
        /// </summary>
        private void HandleLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Names and values are paired by position, so both arrays must list the arguments in
            // the same order for the trace entry to read correctly.
            string[] traceNames = { nameof(sender), nameof(e) };
            object[] traceValues = { sender, e };
            traceLogger.TraceEnter(nameof(HandleLinkClicked), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                HandleLinkClickedAsync(sender, e);
            }
            catch (System.Exception __ex)
            {
                // The bare throw rethrows the same exception with its stack, so callers see the
                // original failure after the exit has been traced.
                traceLogger.TraceLeave(nameof(HandleLinkClicked), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(HandleLinkClicked), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion

        #region Special Characters

        /// <summary>
        /// Sets or clears subscript or superscript on the digits and the characters '-', '/' and
        /// '.' inside testingRange, as chosen by the current check's stored preference, with
        /// turnOff picking between applying and removing it. Word font flags use -1 for true and 0
        /// for false, which is why every test compares against -1.
        /// </summary>
        private void ApplyCharacterScriptFormatting(ref TorvoTor.PerfectIt.Interop.Word.Range testingRange, bool turnOff)
        {
            string[] traceNames = { nameof(testingRange), nameof(turnOff) };
            object[] traceValues = { testingRange, turnOff };
            traceLogger.TraceEnter(nameof(ApplyCharacterScriptFormatting), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // Word's Characters collection is 1-based, so the loop runs from the last
                // character down to index 1; letters and other symbols are skipped.
                var characters = testingRange.Characters.Count;
                for (int i = characters; i > 0; i--)
                {
                    var character = testingRange.Characters[i].Text;
                    // Empty character text is skipped before IsNumeric is called. For example, in
                    // "H2O" only the "2" passes this test.
                    if (!string.IsNullOrEmpty(character) && (character.IsNumeric() || "-/.".IndexOf(character) > -1))
                    {
                        // The preference is read again for each matching character from column 3
                        // of the result-count row for PointInFunctionOnScreen and compared with
                        // SuperscriptPreferenceTypes values.
                        var preference = Model.GetCurrentCheckDataModel()
                            .arrResultsCount[Model.PointInFunctionOnScreen, 3];
                        if (preference == (int)SuperscriptPreferenceTypes.Subscript)
                        {
                            if (!turnOff)
                            {
                                // Writing only when the flag is not already -1 avoids setting a
                                // value the character already has. A mixed or undefined state also
                                // fails the -1 test, so it gets set as well.
                                if (testingRange.Characters[i].Font.Subscript != -1)
                                    testingRange.Characters[i].Font.Subscript = -1;
                            }
                            else
                            {
                                // Removal clears only characters that are currently subscript,
                                // leaving the others as they are.
                                if (testingRange.Characters[i].Font.Subscript == -1)
                                    testingRange.Characters[i].Font.Subscript = 0;
                            }
                        }
                        else if (preference == (int)SuperscriptPreferenceTypes.Superscript)
                        {
                            if (!turnOff)
                            {
                                if (testingRange.Characters[i].Font.Superscript != -1)
                                    testingRange.Characters[i].Font.Superscript = -1;
                            }
                            else
                            {
                                if (testingRange.Characters[i].Font.Superscript == -1)
                                    testingRange.Characters[i].Font.Superscript = 0;
                            }
                        }
                        else if (preference == (int)SuperscriptPreferenceTypes.NoSuperOrSubscript)
                        {
                            // With this preference, applying clears a subscript, or else clears a
                            // superscript. The else means a character is never checked for both
                            // flags in the same pass.
                            if (!turnOff)
                            {
                                if (testingRange.Characters[i].Font.Subscript == -1)
                                    testingRange.Characters[i].Font.Subscript = 0;
                                else if (testingRange.Characters[i].Font.Superscript == -1)
                                    testingRange.Characters[i].Font.Superscript = 0;
                            }
                            else
                            {
                                // When turning off under this preference, both branches of the
                                // case test make the character subscript, whether or not the range
                                // text is all lower case.
                                if (testingRange.Text.ToLower() == testingRange.Text)
                                {
                                    if (testingRange.Characters[i].Font.Subscript != -1)
                                        testingRange.Characters[i].Font.Subscript = -1;
                                }
                                else
                                {
                                    if (testingRange.Characters[i].Font.Subscript != -1)
                                        testingRange.Characters[i].Font.Subscript = -1;
                                }
                            }
                        }
                        else if (preference == (int)SuperscriptPreferenceTypes.Consistency)
                        {
                            // Under Consistency, applying makes matching characters subscript and
                            // turning off clears subscript, and both the lower-case and mixed-case
                            // branches do the same thing.
                            if (!turnOff)
                            {
                                if (testingRange.Text.ToLower() == testingRange.Text)
                                {
                                    if (testingRange.Characters[i].Font.Subscript != -1)
                                        testingRange.Characters[i].Font.Subscript = -1;
                                }
                                else
                                {
                                    if (testingRange.Characters[i].Font.Subscript != -1)
                                        testingRange.Characters[i].Font.Subscript = -1;
                                }
                            }
                            else
                            {
                                if (testingRange.Text.ToLower() == testingRange.Text)
                                {
                                    if (testingRange.Characters[i].Font.Subscript == -1)
                                        testingRange.Characters[i].Font.Subscript = 0;
                                }
                                else
                                {
                                    if (testingRange.Characters[i].Font.Subscript == -1)
                                        testingRange.Characters[i].Font.Subscript = 0;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(ApplyCharacterScriptFormatting), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            // The exit trace records testingRange after the edits, since the range is passed by
            // ref and the caller keeps the same object.
            traceLogger.TraceLeave(nameof(ApplyCharacterScriptFormatting), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(testingRange) }, new object[] { testingRange });
        }

        #endregion

        /// <summary>
        /// Sets or clears superscript on the last two characters of testingRange and then moves its
        /// Start back, so the caller's range keeps its extent. Which action happens depends on
        /// preference code 2 or 3 in column 3 of the current result row, together with turnOffOrOn.
        /// </summary>
        private void ApplyRangeSuperscriptFormatting(ref TorvoTor.PerfectIt.Interop.Word.Range testingRange, bool turnOffOrOn)
        {
            string[] traceNames = { nameof(testingRange), nameof(turnOffOrOn) };
            object[] traceValues = { testingRange, turnOffOrOn };
            traceLogger.TraceEnter(nameof(ApplyRangeSuperscriptFormatting), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // Despite its name, endPosn keeps the original Start, which is restored once the
                // formatting is done.
                int endPosn = testingRange.Start;
                // The first character is taken before Start is moved. An empty range text makes
                // Substring throw, and the catch below logs and rethrows that exception.
                string firstCharInstance = testingRange.Text.Substring(0, 1);
                bool firstCharacterInstanceIsNumeric = firstCharInstance.IsNumeric();
                // Start is pulled back from End until the range text has at least two characters.
                // For example, a range 10 to 15 becomes 13 to 15, and if its text is "th" the loop
                // breaks on the first pass. Characters that show no text can widen the span, up to
                // 99 characters from End.
                for (int characters = 2; characters < 100; characters++)
                {
                    testingRange.Start = testingRange.End - characters;
                    if (testingRange.Text.Length >= 2) break;
                }
                // When turnOffOrOn is false, code 2 makes the tail superscript and code 3 clears
                // it. Any other code leaves the font unchanged.
                if (!turnOffOrOn)
                {
                    if (Model.GetCurrentCheckDataModel()
                            .arrResultsCount[Model.PointInFunctionOnScreen, 3] == 2)
                        testingRange.Font.Superscript = -1;
                    else if (Model.GetCurrentCheckDataModel()
                                 .arrResultsCount[Model.PointInFunctionOnScreen, 3] == 3)
                        testingRange.Font.Superscript = 0;
                }
                else
                {
                    // When turnOffOrOn is true, the actions are reversed: code 2 clears
                    // superscript, and code 3 puts it back only when the range's original first
                    // character is numeric.
                    if (Model.GetCurrentCheckDataModel()
                            .arrResultsCount[Model.PointInFunctionOnScreen, 3] == 2)
                        testingRange.Font.Superscript = 0;
                    else if (Model.GetCurrentCheckDataModel()
                                 .arrResultsCount[Model.PointInFunctionOnScreen, 3] == 3)
                    {
                        if (firstCharacterInstanceIsNumeric) testingRange.Font.Superscript = -1;
                    }
                }
                // Restoring Start here means the caller's range covers the same span as before,
                // with only the font of its tail changed.
                testingRange.Start = endPosn;
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(ApplyRangeSuperscriptFormatting), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(ApplyRangeSuperscriptFormatting), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(testingRange) }, new object[] { testingRange });
        }

        /// <summary>
        /// Brings the stored text for each result item back in line with the live text of its Word
        /// range. Any item whose range now reads differently is replaced in the list box with a
        /// green check entry. Rows are chosen by PointInFunctionOnScreen in all three arrays.
        /// </summary>
        private void RefreshListBoxResults(System.Windows.Forms.ListBox listBox, string[,] arrListBoxTextWithouthTags, TorvoTor.PerfectIt.Interop.Word.Range[,] arrListBoxResultsRanges, MyListBoxProperties listBoxWithInfo)
        {
            string[] traceNames = { nameof(listBox), nameof(arrListBoxTextWithouthTags), nameof(arrListBoxResultsRanges), nameof(listBoxWithInfo) };
            object[] traceValues = { listBox, arrListBoxTextWithouthTags, arrListBoxResultsRanges, listBoxWithInfo };
            traceLogger.TraceEnter(nameof(RefreshListBoxResults), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // Checks with an Id of 57 or above, and a negative screen position, return at once
                // with nothing changed.
                if ((int)Model.CurrentCheck.Id >= 57)
                    return;
                if (Model.PointInFunctionOnScreen < 0) return;
                for (int instance = 0; instance < listBox.Items.Count; instance++)
                {
                    // Instances past the last column of arrListBoxCurrentText are skipped. When
                    // listBoxWithInfo or its array is null, the bound falls back to -1, so every
                    // instance is skipped and the method does nothing.
                    if (instance > (listBoxWithInfo?.arrListBoxCurrentText?.GetUpperBound(1) ?? -1)) continue;
                    // A missing entry becomes an empty string, which matches none of the fix
                    // labels below, so that item goes on to the text comparison.
                    string listBoxData = listBoxWithInfo?.arrListBoxCurrentText?[Model.PointInFunctionOnScreen, instance] ?? string.Empty;
                    string preceed = listBoxData;
                    // Items showing these fix labels, or fixed here (their old text kept for Undo), are left as they are.
                    if (preceed == Properties.Resources.LANG26) continue;
                    // Items whose current text is one of these fix descriptions are skipped in the
                    // same way as the LANG26 label.
                    switch (preceed)
                    {
                        case "Add specified heading":
                        case "Add initial capital letter":
                        case "Insert space after dot":
                        case "Remove additional radix":
                            continue;
                    }

                    string s = arrListBoxTextWithouthTags[Model.PointInFunctionOnScreen, instance];
                    // For the Wildcards check, the stored text is a pattern, so its formatting
                    // markup is stripped before the comparison.
                    if (Model.CurrentCheck == CheckTypes.Wildcards) s = SearchFunctions.PatternWithoutFormatting(s);
                    var selectedRange = arrListBoxResultsRanges[Model.PointInFunctionOnScreen, instance];
                    // A null range is ignored. When the texts differ, the raw range text is
                    // stored, not the stripped pattern, and the list entry at this index is
                    // replaced without adding a new line.
                    if (selectedRange != null && selectedRange.Text != s)
                    {
                        arrListBoxTextWithouthTags[Model.PointInFunctionOnScreen, instance] = selectedRange.Text;
                        AddOrReplaceErrorItem(listBox, selectedRange.Text, TrafficLight.Green, ErrorType.Check, AddOrReplace.Replace, listBoxWithInfo, false, instance, null);
                    }
                }
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(RefreshListBoxResults), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(RefreshListBoxResults), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Runs after Word shows the pane. It performs the common add-in handling and loads the
        /// checker, then focuses the start button, applies the docked position, and keeps the
        /// docked dimension within the region limits.
        /// </summary>
        private void OnAfterTaskPaneShow(object sender, AddinExpress.WD.ADXAfterTaskPaneShowEventArgs e)
        {
            string[] traceNames = { nameof(sender), nameof(e) };
            object[] traceValues = { sender, e };
            traceLogger.TraceEnter(nameof(OnAfterTaskPaneShow), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // The shared show handling runs first, with the Word application and this pane,
                // before any of this pane's own loading.
                AddinModule.CommonProcessADXAfterTaskPaneShow(WordAppObj as WINWORD.Application, this);

                LoadPerfectIt();

                // EnsureStartButtonsPane returns the start pane, which the following focus call
                // relies on.
                EnsureStartButtonsPane().StartButton.Focus();
                SetPosition(this.Item.Position);
                // Only the dimension across the dock is clamped: width for a vertical layout,
                // height otherwise. For example, a vertical pane narrower than minRegionSize is
                // widened to exactly minRegionSize.
                if (IsVerticalLayout())
                {
                    if (Width < minRegionSize) Width = minRegionSize;
                    if (Width > maxRegionSize) Width = maxRegionSize;
                }
                else
                {
                    if (Height < minRegionSize) Height = minRegionSize;
                    if (Height > maxRegionSize) Height = maxRegionSize;
                }
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(OnAfterTaskPaneShow), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(OnAfterTaskPaneShow), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }

        #region Help buttons...
        /// <summary>
        /// The help button and the help menu item both show help for the current check through
        /// InvokeWithHandler, with an empty fallback action.
        /// </summary>
        private void HandleHelpClick(object sender, EventArgs e)
        {
            string[] traceNames = { nameof(sender), nameof(e) };
            object[] traceValues = { sender, e };
            traceLogger.TraceEnter(nameof(HandleHelpClick), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                InvokeWithHandler(ShowCheckHelp, () => { });
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(HandleHelpClick), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(HandleHelpClick), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }

        private void HandleHelpMenuClick(object sender, EventArgs e)
        {
            string[] traceNames = { nameof(sender), nameof(e) };
            object[] traceValues = { sender, e };
            traceLogger.TraceEnter(nameof(HandleHelpMenuClick), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                InvokeWithHandler(ShowCheckHelp, () => { });
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(HandleHelpMenuClick), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(HandleHelpMenuClick), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Reads Model.CurrentCheck when it is called, so help always follows the check selected at
        /// that moment, and passes it to the shared help service.
        /// </summary>
        private void ShowCheckHelp()
        {
            traceLogger.TraceEnter(nameof(ShowCheckHelp), null, null, null);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                var check = Model.CurrentCheck;
                Configuration.SingletonServices.Help.ForCheck(check);
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(ShowCheckHelp), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(ShowCheckHelp), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion

        #region Application options ...
        /// <summary>
        /// Menu handler that only traces the click and passes sender on to ChooseOptions.
        /// </summary>
        public void OptionsMenuItemClick(object sender, EventArgs e)
        {
            string[] traceNames = { nameof(sender), nameof(e) };
            object[] traceValues = { sender, e };
            traceLogger.TraceEnter(nameof(OptionsMenuItemClick), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                ChooseOptions(sender);
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(OptionsMenuItemClick), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(OptionsMenuItemClick), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion

        #region Changing options...
        /// <summary>
        /// A style change rebuilds the selected checks through RefreshSelectedChecks under
        /// InvokeWithHandler; the sender is traced but not passed on.
        /// </summary>
        private void HandleStyleChange(object sender)
        {
            string[] traceNames = { nameof(sender) };
            object[] traceValues = { sender };
            traceLogger.TraceEnter(nameof(HandleStyleChange), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                InvokeWithHandler(RefreshSelectedChecks, () => { });
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(HandleStyleChange), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(HandleStyleChange), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Opens the options dialog through RibbonFunctions. Only when that call returns true does
        /// it reapply revisions mode, reload preferences and rebuild the selected checks.
        /// </summary>
        public void ChooseOptions(object sender)
        {
            string[] traceNames = { nameof(sender) };
            object[] traceValues = { sender };
            traceLogger.TraceEnter(nameof(ChooseOptions), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                InvokeWithHandler(() =>
                {
                    if (RibbonFunctions.ChooseOptions())
                    {
                        // Revisions mode is reapplied only for check Ids 1 to 57 inclusive; Id 0
                        // and Ids above 57 skip it.
                        if ((int)this.Model.CurrentCheck.Id > 0 && (int)this.Model.CurrentCheck.Id <= 57)
                        {
                            this.ApplyRevisionsMode();
                        }
                        // Preferences are read again before the next two lines, so that
                        // SelectedChecks below reflects the choices just saved in the dialog.
                        PreferencesService.Read();
                        // Begins with the checks the current style includes, limited to the tests
                        // FeaturesService reports as available.
                        var checksEnabled = PerfectIt.Helpers.ChecksToIncludeHelper.GetChecksToIncludeFromStyle(StyleService, Model.CurrentStyle, FeaturesService.AvailableTests);
                        // The style's list is then narrowed by RemoveExcludedChecksFrom against
                        // the preferences' SelectedChecks, and the result replaces
                        // Model.SelectedChecks.
                        this.Model.SelectedChecks = PerfectIt.Helpers.ChecksToIncludeHelper.RemoveExcludedChecksFrom(checksEnabled, PreferencesService.SelectedChecks);
                    }
                }, () => { });
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(ChooseOptions), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(ChooseOptions), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion

        #region Balloon messages...

        /// <summary>
        /// Shows a timed balloon tooltip for the given purpose next to the control that purpose
        /// refers to. A purpose is shown at most once while balloons.BalloonsShown keeps its flag,
        /// and never when balloon help is off, all tests are cycling, or the abbreviation-table
        /// check is running.
        /// </summary>
        private void ShowBalloonHelp(TorvoTor.Controls.Balloons.BalloonPurpose which)
        {
            string[] traceNames = { nameof(which) };
            object[] traceValues = { which };
            traceLogger.TraceEnter(nameof(ShowBalloonHelp), null, traceNames, traceValues);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // Purposes are indexed by their integer value into BalloonsShown, arrBalloonTitles
                // and arrBalloonText, so all three arrays must cover every purpose value passed
                // in.
                if (PreferencesService.BalloonHelp == false ||
                    Model.cycleAllTests == true ||
                    (Model.CurrentCheck == (CheckTypes.GenerateAbbrevTable)) ||
                    balloons.BalloonsShown[(int)which] == true)
                {
                    return;
                }

                var balloonNotification = new System.Windows.Forms.ToolTip
                {
                    ToolTipTitle = balloons.arrBalloonTitles[(int)which],
                    UseFading = true,
                    UseAnimation = true,
                    IsBalloon = true
                };
                // Despite its name, this constant is passed as the y argument of ToolTip.Show,
                // placing each balloon 70 pixels above the top of its control; the balloon closes
                // after 3000 ms.
                const int horizontalPosnRelativeToCentre = -70;
                const int durationInMilliseconds = 3000;

                if (which == TorvoTor.Controls.Balloons.BalloonPurpose.LearnWithComments)
                {
                    var learnOnComments = EnsureErrorNavigationPane().learnOnComments;
                    // x is relative to the learnOnComments control, so the balloon points near its
                    // right edge. For example, a width of 120 gives an x of 105.
                    var left = learnOnComments.Width - 15;
                    balloonNotification.Show(balloons.arrBalloonText[(int)which], learnOnComments, left, horizontalPosnRelativeToCentre, durationInMilliseconds);
                }
                else if (which == TorvoTor.Controls.Balloons.BalloonPurpose.LearnWithColumns)
                {
                    // Bounds.Left is in the parent's coordinates but is used as an x offset inside
                    // the control itself, so the offset equals the control's distance from its
                    // parent's left edge.
                    System.Drawing.Rectangle bounds = EnsureTaskListContainerPane().resultsSummaryForThisFunction.Bounds;
                    var left = bounds.Left;
                    balloonNotification.Show(balloons.arrBalloonText[(int)which], EnsureTaskListContainerPane().resultsSummaryForThisFunction, left, horizontalPosnRelativeToCentre, durationInMilliseconds);
                }
                else if (which == TorvoTor.Controls.Balloons.BalloonPurpose.TheFixTypeOfReferenceMatching)
                {
                    using (Graphics graphic = CreateGraphics())
                    {
                        var comboItemNeedingExtraExplanation = this.FixContainer.AlternativeRadioButton;
                        var size = graphic.MeasureString(comboItemNeedingExtraExplanation.Text, comboItemNeedingExtraExplanation.Font);
                        // The radio button's text width is measured so the balloon starts just
                        // past the label. For example, a measured width of 84.6 rounds to 85, and
                        // adding 15 gives an x of 100.
                        var left = (Convert.ToInt32(size.Width) + 15);

                        balloonNotification.Show(balloons.arrBalloonText[(int)which], this.FixContainer.AlternativeRadioButton, left, horizontalPosnRelativeToCentre, durationInMilliseconds);
                    }
                }
                else if (which == TorvoTor.Controls.Balloons.BalloonPurpose.LearnWithBracketsMultipleAttempts)
                {
                    System.Drawing.Rectangle bounds = EnsureTaskListContainerPane().resultsSummaryForThisFunction.Bounds;
                    var left = bounds.Left;
                    balloonNotification.Show(balloons.arrBalloonText[(int)which], EnsureTaskListContainerPane().resultsSummaryForThisFunction, left, horizontalPosnRelativeToCentre, durationInMilliseconds);
                }
                else if (which == TorvoTor.Controls.Balloons.BalloonPurpose.LearnButtonToSelectScope)
                {
                    System.Drawing.Rectangle bounds = this.CurrentCheckInfo.buttonSelectCheck.Bounds;
                    // The offset is taken from the select-check button's right edge minus 30, but
                    // the balloon is attached to navigationPane, so it is positioned within that
                    // pane.
                    var left = bounds.Right - 30;
                    balloonNotification.Show(balloons.arrBalloonText[(int)which], this.CurrentCheckInfo.navigationPane, left, horizontalPosnRelativeToCentre, durationInMilliseconds);
                }
                else if (which == TorvoTor.Controls.Balloons.BalloonPurpose.FixButton ||
                         which == TorvoTor.Controls.Balloons.BalloonPurpose.LearnWithDefinedTerms)
                {
                    // The fix-button and defined-terms purposes share this placement, 30 pixels
                    // right of the Choose Fix button's Left value.
                    System.Drawing.Rectangle bounds = EnsureStartButtonsPane().buttonChooseFix.Bounds;
                    var left = bounds.Left + 30;
                    var height = horizontalPosnRelativeToCentre;
                    balloonNotification.Show(balloons.arrBalloonText[(int)which], EnsureStartButtonsPane().buttonChooseFix, left, height, durationInMilliseconds);
                }

                // The flag is set for any purpose that gets past the guard, whether or not a
                // branch above showed a balloon, so later calls with the same purpose return
                // early.
                balloons.BalloonsShown[(int)which] = true;
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(ShowBalloonHelp), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(ShowBalloonHelp), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion

        #region Reset results & Reset Document...

        /// <summary>
        /// Deletes every comment in Model.docTesting with Word screen updating switched off, then
        /// switches updating back on and reports completion in a message box.
        /// </summary>
        public void deleteAllComments()
        {
            traceLogger.TraceEnter(nameof(deleteAllComments), null, null, null);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                this.wordApplication.ScreenUpdating = false;

                // A failure inside the loop shows an error box and stops deleting, yet execution
                // continues, so updating is switched back on and the completion box still follows.
                try
                {
                    foreach (TorvoTor.PerfectIt.Interop.Word.Comment comment in Model.docTesting.Comments)
                    {
                        comment.Delete();
                    }
                }
                catch (System.Exception)
                {
                    TorvoTor.Controls.Helpers.DialogHelper.ShowBox(this,
                        "A general error has occurred when attempting to remove all Word comments.", string.Empty,
                        MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                this.wordApplication.ScreenUpdating = true;
                TorvoTor.Controls.Helpers.DialogHelper.ShowBox(this, "All Word comments are deleted.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(deleteAllComments), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(deleteAllComments), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Accepts all tracked revisions in Model.docTesting while screen updating is off, then
        /// confirms with a message box.
        /// </summary>
        public void acceptAllChanges()
        {
            traceLogger.TraceEnter(nameof(acceptAllChanges), null, null, null);
            long __traceStartTimestamp = Stopwatch.GetTimestamp();
            try
            {
                this.wordApplication.ScreenUpdating = false;
                // AcceptAllRevisions is called only when at least one revision exists; with none,
                // the confirmation is still shown.
                if (!(Model.docTesting.Revisions.Count < 1)) Model.docTesting.AcceptAllRevisions();
                this.wordApplication.ScreenUpdating = true;
                TorvoTor.Controls.Helpers.DialogHelper.ShowBox(this, "All Word track changes are accepted.", string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            catch (System.Exception __ex)
            {
                traceLogger.TraceLeave(nameof(acceptAllChanges), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(__ex) }, new object[] { __ex });
                throw;
            }
            traceLogger.TraceLeave(nameof(acceptAllChanges), null, __traceStartTimestamp, Stopwatch.GetTimestamp(), null, null);
        }
        #endregion
    }
}
