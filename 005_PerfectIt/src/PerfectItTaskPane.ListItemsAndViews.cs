/*
 * Builds and switches the task pane's screens and fills its error lists. MakeScreen saves the
 * previous view. It then picks the new view: Loading while the style database is still loading,
 * the caller's view if one is named, or else DetermineView's choice from the current check. It
 * rebuilds buttons, labels, ribbon state and click handlers only when the view actually changes.
 * AddOrReplaceErrorItem turns a pipe-separated message into an ErrorItem row.
 * GetCurrentListBoxData finds whichever list box is on top and returns it together with the model
 * arrays and properties that belong to it. GetScaledIcon chooses an icon image to suit the screen
 * DPI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.WD;
using TorvoTor.Controls.Utilities;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using LanguageExt;
using PerfectIt.Configuration;
using PerfectIt.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.Models;
using static PerfectIt.Styles.StyleUpgradeHelper;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Returns one of three icons, chosen by dpiIndex 0, 1 or 2, from the image set that suits
        /// the current DPI. The thresholds are checked from the highest down, so 192 or more picks
        /// the 200 set, 144 picks the 150 set and 120 picks the 125 set. For example, a DPI of 168
        /// fails the 192 test and passes the 144 test, so it gets the 150 icons. Any dpiIndex other
        /// than 0, 1 or 2 falls through every switch and returns null.
        /// </summary>
        private Image GetScaledIcon(int dpiIndex)
        {
            int dpi = Utils.DPI;
            if (dpi > 96)
            {
                if (dpi >= 192)
                {
                    switch (dpiIndex)
                    {
                        case 0:
                            return ImageResources.FirstIcon200();

                        case 1:
                            return ImageResources.SecondIcon200();

                        case 2:
                            return ImageResources.ThirdIcon200();
                    }
                }
                else if (dpi >= 144)
                {
                    switch (dpiIndex)
                    {
                        case 0:
                            return ImageResources.FirstIcon150();

                        case 1:
                            return ImageResources.SecondIcon150();

                        case 2:
                            return ImageResources.ThirdIcon150();
                    }
                }
                else if (dpi >= 120)
                {
                    switch (dpiIndex)
                    {
                        case 0:
                            return ImageResources.FirstIcon125();

                        case 1:
                            return ImageResources.SecondIcon125();

                        case 2:
                            return ImageResources.ThirdIcon125();
                    }
                }
            }
            else
            {
                switch (dpiIndex)
                {
                    case 0:
                        return ImageResources.FirstIcon100();

                    case 1:
                        return ImageResources.SecondIcon100();

                    case 2:
                        return ImageResources.ThirdIcon100();
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a new row to listBox, or updates the row at intIndex, using errorMessage in the
        /// form "type|bold|end". On Replace, the matching cell of the listBoxProperties text array
        /// is updated as well. On Add, only the list box changes.
        /// </summary>
        private void AddOrReplaceErrorItem(ListBox listBox, string errorMessage, TrafficLight trafficLight, ErrorType errorType, AddOrReplace addOrReplace,
                                           MyListBoxProperties listBoxProperties, bool bolAddTextToCurrentArray, int intIndex, EventHandler handler)
        {
            string type, bold, end;
            type = string.Empty;
            bold = string.Empty;
            end = string.Empty;
            // A null or empty message is shown as the word "Error", so the split below always gets
            // some text to work on.
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = "Error";
            }

            var parts = errorMessage.Split('|');

            // An upper bound of 0 means the message had no pipe. An upper bound of 2 means it had
            // exactly three parts. Any other count, such as "a|b" with two parts, has its pipes
            // removed and becomes the plain type text "ab" with no bold or trailing text.
            if (parts.GetUpperBound(0) == 0)
            {
                type = parts[0];
            }
            else if (parts.GetUpperBound(0) == 2)
            {
                type = parts[0];
                bold = parts[1];
                end = parts[2];
            }
            else
            {
                type = errorMessage.Replace("|", string.Empty);
            }

            if (addOrReplace == AddOrReplace.Add)
            {
                // Ampersands are escaped before display so the list box does not treat them as
                // mnemonic prefixes. The stored copy in the text array further down keeps the
                // unescaped text.
                listBox.Items.Add(new ErrorItem(AmpersandEscaper.Escape(type), trafficLight, AmpersandEscaper.Escape(bold), AmpersandEscaper.Escape(end), errorType, bolAddTextToCurrentArray, handler));
            }
            else if (addOrReplace == AddOrReplace.Replace)
            {
                // Replace needs intIndex to be a valid row, otherwise the Items indexer throws. If
                // the row holds something other than an ErrorItem, its display is left alone but
                // the text array cell is still written.
                if (listBox.Items[intIndex] is ErrorItem item)
                {
                    item.ShowText = AmpersandEscaper.Escape(type);
                    item.BoldText = AmpersandEscaper.Escape(bold);
                    item.EndText = AmpersandEscaper.Escape(end);
                    item.Light = trafficLight;
                    item.ErrorType = errorType;
                    // A null handler keeps the row's existing click action rather than clearing
                    // it.
                    if (handler != null)
                    {
                        item.OnClick = handler;
                    }
                }
                // The cell's row is the model's current PointInFunctionOnScreen and its column is
                // the list row. The text is stored as type, bold and end joined with no
                // separators.
                listBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, intIndex] = type + bold + end;
                // Refresh repaints the list so the changed item fields appear at once.
                listBox.Refresh();
            }
        }

        /// <summary>
        /// Asks Win32 which window has keyboard focus and maps that handle to its WinForms Control.
        /// The result is null when the handle belongs to no WinForms control in this process.
        /// </summary>
        public static Control FindFocusedControl(Control control)
        {
            Control c = Control.FromChildHandle(WinAPI.GetFocus());
            return c;
        }

        /// <summary>
        /// Stores the flag and passes it on to the indicators pane, creating that pane if it does
        /// not exist yet.
        /// </summary>
        internal void SetKeyboardMode(bool value)
        {
            blnKeyBoardMode = value;
            EnsureIndicatorsPane().SetKeyboardMode(value);
        }

        internal void SetChangesOnly(bool value)
        {
            blnChangesOnly = false;
            EnsureIndicatorsPane().SetChangesOnly(false);
        }

        /// <summary>
        /// Layout is suspended for the whole rebuild, and the finally block resumes it without
        /// forcing a layout pass, so an exception cannot leave the pane suspended.
        /// </summary>
        public void MakeScreen(PerfectIt.DataTypes.CurrentViews view = PerfectIt.DataTypes.CurrentViews.Unknown)
        {
            SuspendLayout();
            try
            {
                // Any detailed explanation still open is closed before the view can change,
                // whichever view comes next.
                CheckDetailsHolder.HideDetailedExplanation();
                PerfectIt.DataTypes.CurrentViews oldView = currentView;
                //Set PerfectIt status text
                EnsureLoadingPane().Message = Status.GetMessage("PerfectIt");
                // Once the style database has been copied and the style load has not finished, the
                // pane stays on Loading. The continuation runs when the load task ends, whether it
                // succeeded or failed, and goes back to the UI thread through InvokeSafely to show
                // the start view. Each call that arrives during loading adds another continuation.
                if (SingletonServices.StyleDbCopied && !addinModule.LoadingStyles.IsCompleted)
                {
                    currentView = PerfectIt.DataTypes.CurrentViews.Loading;
                    addinModule.LoadingStyles.ContinueWith(e => InvokeSafely(new Action(ShowStartView)));
                }
                else
                {
                    // Unknown and TestInfo both mean "work it out from the current check". Any
                    // other view the caller names is used exactly as given.
                    currentView = view == PerfectIt.DataTypes.CurrentViews.Unknown || view == PerfectIt.DataTypes.CurrentViews.TestInfo
                        ? DetermineView(oldView, Model.CurrentCheck)
                        : view;
                }
                // Panes are reconfigured only on a real change. Calling again with the same view
                // skips the switch, but the keyboard, changes-only and width steps below still
                // run.
                if (oldView != currentView)
                {
                    ShowView(currentView);

                    if (verticalContainer != null)
                    {
                        // Gives the starting position as the content layout's minimum height plus
                        // 48 pixels scaled for DPI.
                        initialPosition = verticalContainer.ContentLayout.MinimumSize.Height + Utils.GetDPISize(48);
                    }

                    switch (currentView)
                    {
                        // While loading, the ribbon is disabled so no check can start before the
                        // styles are ready.
                        case PerfectIt.DataTypes.CurrentViews.Loading:
                            SetRibbonGroupEnabled(false);
                            SetRibbonButtonsEnabled(false);
                            EnsureLoadingPane().Visible = true;
                            ResumeLayout();
                            break;

                        // Resets the pane to its idle state. All four match lists are emptied,
                        // progress goes back to zero, error navigation is hidden, every top-menu
                        // action is disabled and issueInfo's third field is set to None.
                        case PerfectIt.DataTypes.CurrentViews.Start:
                            EnsureTaskListContainerPane().additionalMainListBox.Items.Clear();
                            EnsureTaskListContainerPane().additionalReversedListBox.Items.Clear();
                            EnsureTaskListContainerPane().mainListBox.Items.Clear();
                            EnsureTaskListContainerPane().mainReversedListBox.Items.Clear();
                            EnsureTaskListContainerPane().ProgressBar.Value = 0;
                            EnsureErrorNavigationPane().Visible = false;
                            SetRibbonGroupEnabled(true);
                            SetRibbonButtonsEnabled(true);
                            EnsureTaskListContainerPane().buttonMainTakenToHere.Visible = false;
                            EnsureTaskListContainerPane().buttonReversedCHecTakenToHere.Visible = false;
                            issueInfo = issueInfo.With(null, null, Option<string>.None, null, null);

                            EnsureStartInstructionsPane().groupBoxListBoxes.Text = StringResources.GetString(564448885) + documentName + StringResources.GetString(564448851);
                            FixContainer.PreferredRadioButton.Text = "Use style from style-set";
                            FixContainer.AlternativeRadioButton.Text = "Use same style as";
                            FixContainer.DescriptionOfFix.Text = String.Empty;
                            FixContainer.labelBespokeDescription.Text = string.Empty;
                            FixContainer.Group.Text = "Conflict Resolution";
                            FixContainer.Group.Text = "Conflict Resolution";

                            EnsureTopMenu().labelMainTreeView.Text = "Main Report";
                            EnsureTopMenu().buttonRunReport.Text = "SAVE & RUN MAIN REPORT";
                            EnsureTopMenu().buttonBatchEditing.Text = "SAVE & RUN BATCH EDITING";
                            EnsureTopMenu().buttonBatchEditingAll.Text = "SAVE & RUN BATCH EDITING";

                            EnsureStartButtonsPane().unregisteredLabel.Visible = !LicenseModel.IsRegistered;

                            EnsureTopMenu().buttonNextCheck.Enabled = false;
                            EnsureTopMenu().buttonPreviousCheck.Enabled = false;
                            EnsureTopMenu().buttonRunSubsystems.Enabled = false;
                            EnsureTopMenu().buttonBatchEditing.Enabled = false;
                            EnsureTopMenu().buttonBatchEditingAll.Enabled = false;
                            EnsureTopMenu().buttonRunReport.Enabled = false;

                            CheckDetailsHolder.PopulateControls(issueInfo);
                            SwapButtonCaption(StringResources.GetString(564405298));
                            break;

                        // The Tasks and Reports views share their list setup and differ only in
                        // the texts shown and what the navigation buttons do. Progress shows 100
                        // because the main checks are complete.
                        case PerfectIt.DataTypes.CurrentViews.Tasks:
                            EnsureTopMenu().buttonBatchEditing.Enabled = false;
                            EnsureTopMenu().buttonBatchEditingAll.Enabled = false;
                            EnsureTopMenu().buttonRunReport.Enabled = false;

                            EnsureTaskListContainerPane().listBoxAdditionalTasks.Items.Clear();

                            AdditionalTasksListboxVisible();

                            SetRibbonGroupEnabled(true);
                            SetRibbonButtonsEnabled(true);
                            EnsureTaskListContainerPane().buttonMainTakenToHere.Visible = false;
                            EnsureTaskListContainerPane().buttonReversedCHecTakenToHere.Visible = false;
                            EnsureTaskListContainerPane().buttonAdditionalMainTakenToHere.Visible = false;

                            issueInfo = issueInfo.With(null, null, (Option<string>)StringResources.GetString(564448832), null, null);

                            EnsureTopMenu().labelMainTreeView.Text = "Additional Tasks";
                            EnsureStartInstructionsPane().groupBoxListBoxes.Text = documentName + StringResources.GetString(564448772);
                            EnsureTaskListContainerPane().ProgressBar.Value = 100;

                            EnsureTopMenu().buttonNextCheck.Enabled = false;
                            EnsureTopMenu().buttonPreviousCheck.Enabled = false;
                            EnsureTopMenu().buttonRunSubsystems.Enabled = true;

                            EnsureErrorNavigationPane().Visible = true;
                            EnsureErrorNavigationPane().forwardButton.Text = StringResources.GetString(564448945);
                            // All three possible forward handlers are removed before one is added.
                            // Removing a handler that is not attached does nothing, so repeated
                            // view changes never stack handlers. Here forward restarts and back is
                            // disabled.
                            EnsureErrorNavigationPane().forwardButton.Click -= OnNextClickedAsync;
                            EnsureErrorNavigationPane().forwardButton.Click -= OnCloseClicked;
                            EnsureErrorNavigationPane().forwardButton.Click -= OnRestartClick;
                            EnsureErrorNavigationPane().forwardButton.Click += OnRestartClick;
                            EnsureErrorNavigationPane().backButton.Enabled = false;

                            EnsureErrorNavigationPane().unregisteredLabel.Visible = !LicenseModel.IsRegistered;

                            CheckDetailsHolder.PopulateControls(issueInfo);
                            SwapButtonCaption(StringResources.GetString(564448938));
                            PopulateChecksMenu(EnsureTopMenu().buttonRunSubsystems, CurrentCheckInfo.PopupTreeView);
                            break;

                        case PerfectIt.DataTypes.CurrentViews.Reports:
                            EnsureTopMenu().buttonBatchEditing.Enabled = false;
                            EnsureTopMenu().buttonBatchEditingAll.Enabled = false;
                            EnsureTopMenu().buttonRunReport.Enabled = false;

                            EnsureTaskListContainerPane().listBoxAdditionalTasks.Items.Clear();

                            AdditionalTasksListboxVisible();
                            SetRibbonGroupEnabled(true);
                            SetRibbonButtonsEnabled(true);
                            EnsureTaskListContainerPane().buttonMainTakenToHere.Visible = false;
                            EnsureTaskListContainerPane().buttonReversedCHecTakenToHere.Visible = false;
                            EnsureTaskListContainerPane().buttonAdditionalMainTakenToHere.Visible = false;

                            issueInfo = issueInfo.With(null, null, (Option<string>)StringResources.GetString(564448909), null, null);

                            EnsureTopMenu().labelMainTreeView.Text = "Additional Tasks";
                            EnsureStartInstructionsPane().groupBoxListBoxes.Text = documentName + StringResources.GetString(564449111);
                            EnsureTaskListContainerPane().ProgressBar.Value = 100;

                            EnsureTopMenu().buttonNextCheck.Enabled = false;
                            EnsureTopMenu().buttonPreviousCheck.Enabled = false;
                            EnsureTopMenu().buttonRunSubsystems.Enabled = true;

                            EnsureErrorNavigationPane().Visible = true;
                            EnsureErrorNavigationPane().forwardButton.Text = StringResources.GetString(564409683);
                            // Forward is wired to close and back to return to the start view,
                            // using the same remove-then-add pattern so each button ends up with
                            // exactly one of these handlers.
                            EnsureErrorNavigationPane().forwardButton.Click -= OnNextClickedAsync;
                            EnsureErrorNavigationPane().forwardButton.Click -= OnCloseClicked;
                            EnsureErrorNavigationPane().forwardButton.Click -= OnRestartClick;
                            EnsureErrorNavigationPane().forwardButton.Click += OnCloseClicked;
                            EnsureErrorNavigationPane().backButton.Click -= OnPreviousClickedAsync;
                            EnsureErrorNavigationPane().backButton.Click -= OnStartClick;
                            EnsureErrorNavigationPane().backButton.Click += OnStartClick;
                            EnsureErrorNavigationPane().backButton.Enabled = true;

                            EnsureErrorNavigationPane().unregisteredLabel.Visible = !LicenseModel.IsRegistered;

                            CheckDetailsHolder.PopulateControls(issueInfo);
                            SwapButtonCaption(StringResources.GetString(564448938));
                            PopulateChecksMenu(EnsureTopMenu().buttonRunSubsystems, CurrentCheckInfo.PopupTreeView);
                            break;

                        // A check with matches is being shown. The ribbon group stays enabled but
                        // its buttons are disabled, and next and previous check are both
                        // available.
                        case PerfectIt.DataTypes.CurrentViews.TestInfo:
                            MainMatchListboxVisible();

                            SetRibbonGroupEnabled(true);
                            SetRibbonButtonsEnabled(false);
                            EnsureTaskListContainerPane().buttonMainTakenToHere.Visible = false;
                            EnsureTaskListContainerPane().buttonReversedCHecTakenToHere.Visible = false;
                            EnsureTaskListContainerPane().buttonAdditionalMainTakenToHere.Visible = true;

                            EnsureTopMenu().labelMainTreeView.Text = "Additional Tasks";

                            EnsureTopMenu().buttonNextCheck.Enabled = true;
                            EnsureTopMenu().buttonPreviousCheck.Enabled = true;
                            EnsureTopMenu().buttonRunSubsystems.Enabled = true;

                            EnsureErrorNavigationPane().Visible = true;
                            EnsureErrorNavigationPane().forwardButton.Text = StringResources.GetString(564448945);
                            // Forward moves to the next match and back to the previous one. Back's
                            // Enabled state is not set here, so it keeps whatever state an earlier
                            // view gave it.
                            EnsureErrorNavigationPane().forwardButton.Click -= OnNextClickedAsync;
                            EnsureErrorNavigationPane().forwardButton.Click -= OnCloseClicked;
                            EnsureErrorNavigationPane().forwardButton.Click -= OnRestartClick;
                            EnsureErrorNavigationPane().forwardButton.Click += OnNextClickedAsync;
                            EnsureErrorNavigationPane().backButton.Click -= OnPreviousClickedAsync;
                            EnsureErrorNavigationPane().backButton.Click -= OnStartClick;
                            EnsureErrorNavigationPane().backButton.Click += OnPreviousClickedAsync;

                            EnsureErrorNavigationPane().unregisteredLabel.Visible = !LicenseModel.IsRegistered;

                            SwapButtonCaption(StringResources.GetString(564405298));
                            PopulateChecksMenu(EnsureTopMenu().buttonRunSubsystems, CurrentCheckInfo.PopupTreeView);
                            break;
                    }
                }
                // Both flags are applied again after every call because the panes they reach may
                // have been created or shown during this rebuild.
                SetKeyboardMode(blnKeyBoardMode);
                SetChangesOnly(blnChangesOnly);
                if (verticalContainer != null)
                {
                    // Width is recalculated before UpdateLayout so that the container lays itself
                    // out with the new sizes.
                    ResizeTaskListWidth(verticalContainer.ContentLayout, null);
                    verticalContainer.UpdateLayout();
                }
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Chooses the next view from the old view and the current check type, taking the first
        /// condition that matches. An Unknown old view always gives Loading, and an Empty check
        /// gives Start. AdditionalTasks switches between the two summary views, so Tasks becomes
        /// Reports and any other old view becomes Tasks. Every other check type gives TestInfo.
        /// </summary>
        private PerfectIt.DataTypes.CurrentViews DetermineView(PerfectIt.DataTypes.CurrentViews oldView, CheckType clickedCheckType)
        {
            var newView = oldView == PerfectIt.DataTypes.CurrentViews.Unknown ? PerfectIt.DataTypes.CurrentViews.Loading :
                clickedCheckType == CheckType.Empty ? PerfectIt.DataTypes.CurrentViews.Start :
                clickedCheckType == CheckTypes.AdditionalTasks ? (oldView == PerfectIt.DataTypes.CurrentViews.Tasks ? PerfectIt.DataTypes.CurrentViews.Reports : PerfectIt.DataTypes.CurrentViews.Tasks) :
                PerfectIt.DataTypes.CurrentViews.TestInfo;
            return newView;
        }

        /// <summary>
        /// All of this wordy code provides a consistent structure and meaning to the list boxes in the UI.
        /// </summary>
        private (ListBox listBox,
                 TorvoTor.PerfectIt.Interop.Word.Range[,] rangeArray,
                 string[,] fixArray,
                 string[,] textFromRanges,
                 MyListBoxProperties listBoxProperties) GetCurrentListBoxData()
        {
            // These 1x1 arrays and this empty properties object are returned when the model has no
            // current check data or lacks the array that is asked for. Callers therefore never
            // receive null, though they may get a placeholder.
            var mainRanges = new TorvoTor.PerfectIt.Interop.Word.Range[1, 1];
            var mainFixArray = new string[1, 1];
            var mainTextFromRanges = new string[1, 1];
            var listBoxProperties = new MyListBoxProperties();

            // List boxes are tested in a fixed order and the first one that is on top wins. If
            // none of the first four is on top, the additional reversed list box is returned.
            if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().mainListBox))
            {
                mainRanges = Model.GetCurrentCheckDataModel()?.arrMainMatches ?? mainRanges;
                mainFixArray = Model.GetCurrentFixData()?.arrMainFixArray ?? mainFixArray;
                mainTextFromRanges = Model.GetCurrentFixData()?.arrMainTextFromRanges ?? mainTextFromRanges;
                listBoxProperties = mainListBoxProperties ?? listBoxProperties;
                return (EnsureTaskListContainerPane().mainListBox, mainRanges, mainFixArray, mainTextFromRanges, listBoxProperties);
            }
            else if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().mainReversedListBox))
            {
                // The reversed list reads the model's reverse ranges and fix arrays, paired with
                // the reverse list properties.
                mainRanges = Model.GetCurrentCheckDataModel()?.arrReverseRanges ?? mainRanges;
                mainFixArray = Model.GetCurrentFixData()?.arrReverseFixArray ?? mainFixArray;
                mainTextFromRanges = Model.GetCurrentFixData()?.arrReverseTextFromRanges ?? mainTextFromRanges;
                listBoxProperties = reverseListBoxProperties ?? listBoxProperties;
                return (EnsureTaskListContainerPane().mainReversedListBox, mainRanges, mainFixArray, mainTextFromRanges, listBoxProperties);
            }
            else if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().additionalMainListBox))
            {
                mainRanges = Model.GetCurrentCheckDataModel()?.arrExtraMainMatches ?? mainRanges;
                mainFixArray = Model.GetCurrentFixData()?.arrExtraMainFixArray ?? mainFixArray;
                mainTextFromRanges = Model.GetCurrentFixData()?.arrExtraMainTextFromRanges ?? mainTextFromRanges;
                listBoxProperties = extraMainListBoxProperties ?? listBoxProperties;
                return (EnsureTaskListContainerPane().additionalMainListBox, mainRanges, mainFixArray, mainTextFromRanges, listBoxProperties);
            }
            else if (EnsureTaskListContainerPane().IsItTopListbox(EnsureTaskListContainerPane().listBoxAdditionalTasks))
            {
                // The additional tasks list shares the extra-main ranges, fixes and properties
                // with additionalMainListBox, so changes made through either one affect the same
                // data.
                mainRanges = Model.GetCurrentCheckDataModel()?.arrExtraMainMatches ?? mainRanges;
                mainFixArray = Model.GetCurrentFixData()?.arrExtraMainFixArray ?? mainFixArray;
                mainTextFromRanges = Model.GetCurrentFixData()?.arrExtraMainTextFromRanges ?? mainTextFromRanges;
                listBoxProperties = extraMainListBoxProperties ?? listBoxProperties;
                return (EnsureTaskListContainerPane().listBoxAdditionalTasks, mainRanges, mainFixArray, mainTextFromRanges, listBoxProperties);
            }
            else
            {
                // In the final case the extra-reverse arrays are paired with checkListProperties,
                // not with a properties field of their own.
                mainRanges = Model.GetCurrentCheckDataModel()?.arrExtraReverseRanges ?? mainRanges;
                mainFixArray = Model.GetCurrentFixData()?.arrExtraReverseFixArray ?? mainFixArray;
                mainTextFromRanges = Model.GetCurrentFixData()?.arrExtraReverseTextFromRanges ?? mainTextFromRanges;
                listBoxProperties = checkListProperties ?? listBoxProperties;
                return (EnsureTaskListContainerPane().additionalReversedListBox, mainRanges, mainFixArray, mainTextFromRanges, listBoxProperties);
            }
        }
    }
}
