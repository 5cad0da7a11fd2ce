/*
 * Drives the task pane's ribbon controls, its match list views, its one-shot balloon tips and its
 * splitter limits. The ribbon helpers walk the add-in's own ribbon tab and pick groups and buttons
 * by caption, then either swap a Process/Stop caption or toggle Enabled; a button captioned "More
 * ❯*" is never toggled. Balloon tips are gated by the BalloonHelp preference, by tracked counters
 * and flags such as NumberDisplayed, and by the shared balloonShown field. A scheduler stores
 * balloonPurpose and enables balloonTimer, and the timer's tick shows that balloon once and then
 * disables the timer. Each list box method shows one of five lists in the task list container,
 * hides the other four and brings the shown one to the front.
 */
using System;
using System.Drawing;
using AddinExpress.MSO;
using AddinExpress.WD;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Core.Gather;
using TorvoTor.PerfectIt.StyleSheetEditor.Presenters;
using LanguageExt;
using PerfectIt.Helpers;
using static TorvoTor.Controls.Balloons;
using TorvoTor.PerfectIt.Interop.Word;
using Application = TorvoTor.PerfectIt.Interop.Word.Application;
using TorvoTor.Controls;
using static PerfectIt.Helpers.LicenseDataHelpers;
using static TorvoTor.Controls.Utilities.Utils;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Scans the PerfectIt group for the first button captioned Stop or Process and renames it
        /// to e, but only when e is itself Stop or Process. If a button already captioned e comes
        /// first, the scan of that group stops with nothing changed. Example: with e = "Stop" and
        /// buttons [Process, Stop], Process becomes Stop and the loop breaks. With buttons [Stop,
        /// Process], it breaks at once.
        /// </summary>
        private void SwapButtonCaption(string e)
        {
            if (perfectItRibbon != null)
            {
                foreach (ADXRibbonGroup item in perfectItRibbon.PerfectItOwnRibbon.Controls)
                {
                    if (item.Caption == "PerfectIt")
                    {
                        foreach (ADXRibbonButton ribItem in item.Controls)
                        {
                            if (e == ribItem.Caption)
                            {
                                break;
                            }
                            else if (ribItem.Caption == "Stop" || ribItem.Caption == "Process")
                            {
                                if (e == "Process" || e == "Stop")
                                {
                                    ribItem.Caption = e;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Enabled to e on every button and drop-down in the Functional Controls group, except
        /// buttons captioned "More ❯*". Controls of any other type are left alone.
        /// </summary>
        private void SetRibbonGroupEnabled(bool e)
        {
            if (perfectItRibbon != null)
            {
                foreach (ADXRibbonGroup item in perfectItRibbon.PerfectItOwnRibbon.Controls)
                {
                    if (item.Caption == "Functional Controls")
                    {
                        foreach (object ribItem in item.Controls)
                        {
                            // The full runtime type name is compared, so only exact
                            // ADXRibbonButton instances match this branch, not types derived from
                            // it.
                            if (ribItem.GetType().ToString() == "AddinExpress.MSO.ADXRibbonButton")
                            {
                                var ribButton = (ADXRibbonButton)ribItem;
                                if (ribButton.Caption != "More ❯*")
                                {
                                    ribButton.Enabled = e;
                                }
                            }
                            else if (ribItem.GetType().ToString() == "AddinExpress.MSO.ADXRibbonDropDown")
                            {
                                var ribDropDown = (ADXRibbonDropDown)ribItem;
                                ribDropDown.Enabled = e;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like SetRibbonGroupEnabled but on the PerfectIt group, and only on buttons, so
        /// drop-downs there keep their state.
        /// </summary>
        private void SetRibbonButtonsEnabled(bool e)
        {
            if (perfectItRibbon != null)
            {
                foreach (ADXRibbonGroup item in perfectItRibbon.PerfectItOwnRibbon.Controls)
                {
                    if (item.Caption == "PerfectIt")
                    {
                        foreach (object ribItem in item.Controls)
                        {
                            if (ribItem.GetType().ToString() == "AddinExpress.MSO.ADXRibbonButton")
                            {
                                var ribButton = (ADXRibbonButton)ribItem;
                                if (ribButton.Caption != "More ❯*")
                                {
                                    ribButton.Enabled = e;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the style service finds nothing for the model's current style,
        /// StyleDefinition.Empty is used. The style goes to StyleLockedGuard together with the
        /// license model and the holder's apply and run actions.
        /// </summary>
        public void buttonSections_Click(object sender, EventArgs e)
        {
            var styleActions = new StyleActionHolder { Pane = this };
            var currentStyleDefinition = StyleService.GetStyle(Model.CurrentStyle).IfNone(StyleDefinition.Empty);
            styleActions.Style = currentStyleDefinition;

            StyleLockedGuard(LicenseModel, styleActions.Style, styleActions.ApplyStyle, styleActions.RunCommand);
            // The start screen is refreshed from the preferences' current style, while the UI
            // update uses the model's current style.
            RefreshStartScreenForStyle(PreferencesService.CurrentStyle);
            UpdateStyleOnUiThread(Model.CurrentStyle);
        }

        //Menu option safe method of switching visibility for matchListBoxes
        public void MainMatchListboxVisible()
        {
            // EnsureTaskListContainerPane is called for every assignment rather than being stored
            // once in a local.
            EnsureTaskListContainerPane().matchListBox.Visible = true;
            EnsureTaskListContainerPane().ExtraMainListBox.Visible = false;
            EnsureTaskListContainerPane().ReverseListBox.Visible = false;
            EnsureTaskListContainerPane().TaskListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraReverseListBox.Visible = false;
            EnsureTaskListContainerPane().matchListBox.BringToFront();
        }

        public void ExtraMainMatchListboxVisible()
        {
            EnsureTaskListContainerPane().matchListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraMainListBox.Visible = true;
            EnsureTaskListContainerPane().ReverseListBox.Visible = false;
            EnsureTaskListContainerPane().TaskListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraReverseListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraMainListBox.BringToFront();
        }

        public void ReverseMatchListboxVisible()
        {
            EnsureTaskListContainerPane().matchListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraMainListBox.Visible = false;
            EnsureTaskListContainerPane().ReverseListBox.Visible = true;
            EnsureTaskListContainerPane().TaskListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraReverseListBox.Visible = false;
            EnsureTaskListContainerPane().ReverseListBox.BringToFront();
        }

        public void ExtraReverseMatchListboxVisible()
        {
            EnsureTaskListContainerPane().matchListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraMainListBox.Visible = false;
            EnsureTaskListContainerPane().ReverseListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraReverseListBox.Visible = true;
            EnsureTaskListContainerPane().TaskListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraReverseListBox.BringToFront();
        }

        public void AdditionalTasksListboxVisible()
        {
            EnsureTaskListContainerPane().matchListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraMainListBox.Visible = false;
            EnsureTaskListContainerPane().ReverseListBox.Visible = false;
            EnsureTaskListContainerPane().ExtraReverseListBox.Visible = false;
            EnsureTaskListContainerPane().TaskListBox.Visible = true;
            EnsureTaskListContainerPane().TaskListBox.BringToFront();
        }

        /// <summary>
        /// Reads the tracked NumberDisplayed counter, adds one and stores it back. The balloon
        /// schedulers and ResetBalloonHelpIfLimitReached read this counter.
        /// </summary>
        private void IncrementLaunchCount()
        {
            var c = PreferencesService.TrackedItems.Get<int>("NumberDisplayed");
            c++;
            PreferencesService.TrackedItems.Set("NumberDisplayed", c);
        }

        /// <summary>
        /// Schedules the switch-to-legal-style tip only when balloon help is on, the current style
        /// name lacks "legal", BalloonInstanceActive is not set, balloonShown is false,
        /// NumberDisplayed is above 1 and the active document's text reads as legal.
        /// </summary>
        public void LegalStyleBalloonTip()
        {
            if (PreferencesService.BalloonHelp)
            {
                // IndexOf here is case-sensitive, so a name such as "Legal UK" contains no "legal"
                // and passes this check.
                if (Model.CurrentStyle.Name.IndexOf("legal") == -1)
                {
                    if (!PreferencesService.TrackedItems.Get<bool>("BalloonInstanceActive"))
                    {
                        if (balloonShown == false)
                        {
                            int howMany = PreferencesService.TrackedItems.Get<int>("NumberDisplayed");

                            if (howMany > 1)
                            {
                                // The empty catch below swallows every exception from the document
                                // checks, so a failure just means no tip is scheduled.
                                try
                                {
                                    // The active document is fetched only when none is cached in
                                    // Model.docTesting. Before it is read, wordApplication is
                                    // replaced with a wrapper around WordAppObj, and a
                                    // COMException leaves the cache null so the checks below are
                                    // skipped.
                                    if (Model.docTesting == null)
                                    {
                                        try
                                        {
                                            this.wordApplication = new Application(this.WordAppObj as Microsoft.Office.Interop.Word.Application);
                                            Model.docTesting = this.wordApplication.ActiveDocument;
                                        }
                                        catch (System.Runtime.InteropServices.COMException)
                                        {
                                            Model.docTesting = null;
                                        }
                                    }

                                    if (Model.docTesting != null)
                                    {
                                        var b = true;
                                        // Only documents with no protection, or with protection
                                        // that allows only revisions, are examined. Any other
                                        // protection type suppresses the tip.
                                        if (Model.docTesting.ProtectionType != WdProtectionType.wdAllowOnlyRevisions && Model.docTesting.ProtectionType != WdProtectionType.wdNoProtection)
                                        {
                                            //balloons not welcome
                                            b = false;
                                        }
                                        if (b)
                                        {
                                            Model.docRange = Model.docTesting.Range();

                                            var numChars = Model.docRange.Text.Length;
                                            // Texts of 2 to 189,999 characters are scanned. Empty
                                            // or one-character ranges and larger documents are
                                            // skipped before the legal-document test runs.
                                            if ((numChars > 1) && (numChars < 190000))
                                            {
                                                bool isLegal = GatherFromString.IsItALegalDocument(Model.docRange.Text);
                                                if (isLegal)
                                                {
                                                    balloonPurpose = BalloonPurpose.BalloonForSwitchToLegalStyle;

                                                    // BalloonInstanceActive is stored in tracked items,
                                                    // so this method will not schedule the tip again
                                                    // while that flag stays true. Setting balloonShown
                                                    // also blocks ShowMyStyleBalloonTip on this pane.
                                                    PreferencesService.TrackedItems.Set("BalloonInstanceActive", true);

                                                    balloonShown = true;
                                                    balloonTimer.Enabled = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch { };
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Schedules the discover-legal-style tip when balloon help is on and the current style's
        /// string form equals StyleListHelper.MyStyleName. It also needs BalloonLegalDisplayed and
        /// LegalStyleTipOff to be unset, balloonShown to be false and NumberDisplayed to be above
        /// 2.
        /// </summary>
        private void ShowMyStyleBalloonTip()
        {
            if (PreferencesService.BalloonHelp)
            {
                if (((object)Model.CurrentStyle).ToString() == PerfectIt.Helpers.StyleListHelper.MyStyleName)
                {
                    if (!PreferencesService.TrackedItems.Get<bool>("BalloonLegalDisplayed"))
                    {
                        if (balloonShown == false)
                        {
                            int howMany = PreferencesService.TrackedItems.Get<int>("NumberDisplayed");

                            if (howMany > 2)
                            {
                                if (!PreferencesService.TrackedItems.Get<bool>("LegalStyleTipOff"))
                                {
                                    balloonPurpose = BalloonPurpose.BalloonDiscoverLegalStyle;

                                    // The flag is set when the tip is scheduled, not when it is
                                    // shown, which limits it to once while the flag persists.
                                    PreferencesService.TrackedItems.Set("BalloonLegalDisplayed", true);

                                    balloonShown = true;
                                    balloonTimer.Enabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the balloon chosen by whichever scheduler last set balloonPurpose.
        /// </summary>
        private void OnBalloonTimerTick(object sender, EventArgs e)
        {
            ShowBalloonHelp(balloonPurpose);

            //this switches off the timer after executing once
            balloonTimer.Enabled = false;
        }

        /// <summary>
        /// Turns balloon help off only when this runs while NumberDisplayed is exactly 15. Any
        /// other count, higher or lower, leaves the preference unchanged.
        /// </summary>
        private void ResetBalloonHelpIfLimitReached()
        {
            if (PreferencesService.BalloonHelp)
            {
                var howManyDisplayed = PreferencesService.TrackedItems.Get<int>("NumberDisplayed");
                if (howManyDisplayed == 15)
                    PreferencesService.BalloonHelp = false;
            }
        }

        protected override Type GetContainerControlType() => typeof(TaskpaneContainer);

        public override Color BackColor
        {
            get
            {
                // On Office 16 or later with the dark scheme, the pane uses the theme region's
                // background. Every other case falls back to the base color.
                if (addinModule.HostMajorVersion >= 16)
                {
                    switch (addinModule.OfficeColorScheme)
                    {
                        case OfficeColorScheme.schemeDark:
                            return ThemeStyle.Region.BackColor;

                        default:
                            return base.BackColor;
                    }
                }

                return base.BackColor;
            }
        }

        /// <summary>
        /// When Item is null, no limit is applied. Otherwise diff is the current client size minus
        /// the proposed size, so a positive value means shrinking and a negative one means growing.
        /// </summary>
        private void OnSplitterMove(object sender, ADXSplitterMoveEventArgs e)
        {
            if (Item != null)
            {
                var diff = 0;
                switch (Item.Position)
                {
                    case ADXWordTaskPanePosition.Right:
                    case ADXWordTaskPanePosition.Left:
                        diff = ClientSize.Width - e.NewRegionSize.Width;

                        // Example: with width 300, proposed width 250 and minRegionSize 280, diff
                        // is 50 and 250 < 280, so the move is cancelled. Growing past
                        // maxRegionSize is cancelled in the same way.
                        if (((diff > 0) && e.NewRegionSize.Width < minRegionSize) ||
                            ((diff < 0) && e.NewRegionSize.Width > maxRegionSize))
                            e.Cancel = true;
                        break;
                    case ADXWordTaskPanePosition.Top:
                    case ADXWordTaskPanePosition.Bottom:
                        diff = ClientSize.Height - e.NewRegionSize.Height;

                        if (((diff > 0) && e.NewRegionSize.Height < minRegionSize) ||
                            ((diff < 0) && e.NewRegionSize.Height > maxRegionSize))
                            e.Cancel = true;
                        break;
                }
            }

            // Set on every call, even when the move was cancelled or no limit was checked.
            layoutApplied = true;
        }

        private void OnStyleCreated(object sender, EventArgs e)
        {
            // Other event argument types give null, which LanguageExt converts to None, so
            // ShowCustomStyleBalloon runs only when a created style is present.
            Option<StyleDefinition> createdStyle = (e as StyleCustomizationPreparer.StyleCreatedEventArgs)?.StyleDefinition;
            createdStyle.IfSome(ShowCustomStyleBalloon);
        }

        private void UpdatePoweredByVisibility(object sender, EventArgs e)
        {
            // Acts only when the sender is a PerfectItTaskPane. The powered-by pane's visibility
            // then follows DpiScalingHelper's decision for that pane at the current DPI.
            if (sender is PerfectItTaskPane c)
            {
                EnsurePoweredByPane().Visible = DpiScalingHelper.ShouldDisplayPoweredByImage(c, DPI);
            }
        }

        /// <summary>
        /// Runs the action through InvokeWithHandler with EndWait as the handler,
        /// returning a Failure instead of throwing.
        /// </summary>
        private Either<Failure, Unit> ExecuteSafely(Action action)
        {
            return InvokeWithHandler(action, EndWait);
        }
    }
}
