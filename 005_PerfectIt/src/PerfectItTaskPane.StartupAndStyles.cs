/*
 * Decides whether a PerfectIt run may start and keeps the task pane's style list in step with the
 * ribbon. CheckPreconditions first shows the licence nag dialog when one is due and rereads the
 * installed licence. It then requires an active Word document that has no protection or only
 * revision protection, and that contains text; in multi-document mode these failures are not shown
 * to the user. ManageStylesClick opens the style editor in a per-monitor DPI context and applies
 * any style picked there. It then rebuilds the lists through FillListOfStyles, which sets
 * Model.CurrentStyle from preferences and fills the task pane combo and the ribbon drop-down from
 * one shared item list.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.WD;
using TorvoTor.Controls.DPIHelpers;
using TorvoTor.Controls.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.StyleSheetEditor;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using LanguageExt;
using PerfectIt.Configuration;
using PerfectIt.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.Models;
using PerfectIt.Properties;
using PerfectIt.Styles;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Returns true only when the licence step neither aborted nor hit an error and the active
        /// document can be checked; each failing path sets status to false and, outside
        /// multi-document mode, tells the user why.
        /// </summary>
        private bool CheckPreconditions()
        {
            var status = true;

            // Nag screen in DPI independent Aware Context
            if (!isBusy && GetNagType() != 0)
            {
                using (var dpiContextBlock = new DpiContextBlock(DpiHelper.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE))
                {
                    // A non-zero GetNagType() means a nag is due, and it is read again here to
                    // choose the dialog's kind.
                    using (var formNag = new NagScreen(GetNagType(), Logger, FeaturesService, StyleService, LicenseActivationService, LicenseRegistration, LicenseModel))
                    {
                        if (formNag.ShowDialog() == DialogResult.Abort) // If license check aborted
                            status = false;

                        // Accepting the dialog sets isBusy, which also keeps the nag from
                        // appearing on later calls while isBusy stays set.
                        if (DialogHelper.IsYesOrOK(formNag.DialogResult))
                            isBusy = true;

                        formNag.DialogResult = DialogResult.None;

                        // When the dialog recorded an error, the licence is not reread; the
                        // logger's text is shown in the error form instead.
                        if (formNag.HitError)
                        {
                            status = false;
                            ShowErrorFormAndContinue(Logger.ToText(), true, () => { });
                        }
                        else
                        {
                            FileLoggingSetup.CreateLogFile(Logger);
                            // The installed licence is read afresh after the dialog; it is marked
                            // registered, and its name goes into the pane title, only when
                            // verification passes.
                            LicenseModel.CurrentLicense = LicenseRegistration.ReadInstalledLicense();

                            if (LicenseModel.CurrentLicense is not null && LicenseRegistration!.VerifyLicense(LicenseModel.CurrentLicense))
                            {
                                Text = documentName + PerfectIt.Helpers.VersionHelper.Beta + @" (" + LicenseModel.CurrentLicense.Name;
                                LicenseModel.IsRegistered = true;
                            }
                        }
                    }
                }
            }

            if (status)
            {
                // Is PerfectIt being used on a non-editable document?
                if (Model.docTesting is null)
                {
                    // A document is fetched from Word only when none is set yet; a COMException
                    // from ActiveDocument leaves docTesting null, which leads to the
                    // protected-document message further down.
                    try
                    {
                        Model.docTesting = wordApplication.ActiveDocument;
                    }
                    catch (COMException)
                    {
                        Model.docTesting = null;
                    }
                }

                if (Model.docTesting is not null)
                {
                    // Only revision-only protection or no protection is accepted; any other
                    // protection type stops the run.
                    if ((Model.docTesting.ProtectionType != WdProtectionType.wdAllowOnlyRevisions) &&
                        (Model.docTesting.ProtectionType != WdProtectionType.wdNoProtection))
                    {
                        status = false;
                        if (!Settings.Default.MultiDoc)
                            DialogHelper.ShowBox((Control)this, _orgFile + documentName + _strIsProtectedMsg, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                    }

                    if (status)
                    {
                        Model.docRange = Model.docTesting.Range();
                        // A Word document range always ends with a final paragraph mark, so a text
                        // length of 0 or 1 means there is nothing to check.
                        if (Model.docRange.Text.Length <= 1)
                        {
                            status = false;
                            if (!Settings.Default.MultiDoc)
                            {
                                DialogHelper.ShowBox((Control)this, _strNoDocMsg1 + documentName + _strNoDocMsg2, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                            }
                        }
                    }
                }
                else
                {
                    status = false;
                    if (!Settings.Default.MultiDoc)
                    {
                        DialogHelper.ShowBox((Control)this, _strProtected1 + documentName + _strIsProtectedMsg, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                }

                if (!status)
                {
                    // In multi-document mode no dialog is shown; the results count for the current
                    // check is cleared instead.
                    if (Settings.Default.MultiDoc)
                    {
                        Model.GetCurrentCheckDataModel().arrResultsCount = null;
                    }
                }
            }

            return status;
        }

        private void OnActivateRequested(object sender, EventArgs e)
        {
            ActivateProduct();
        }

        private void ActivateProduct()
        {
            var result = RibbonFunctions.ActivatePerfectIt(Logger, FeaturesService, StyleService, LicenseRegistration, LicenseActivationService, LicenseModel, Model.CurrentStyle);
            // Match calls OnLicenseChanged with a successful activation result and ShowFailure
            // otherwise.
            result.Match(OnLicenseChanged, ShowFailure);
        }

        private void OnMultiDocSettingsClick(object sender, EventArgs e)
        {
            // Runs ShowMultiDocSettings through InvokeWithHandler, with an empty action as the
            // follow-up.
            InvokeWithHandler(ShowMultiDocSettings, () => { });
        }

        private void OnHideRequested(object sender, EventArgs e)
        {
            // Hiding the pane also resets it, so reopening it shows the start view with no check
            // selected.
            Visible = false;
            ResetToHomeScreen();
        }

        internal void ResetToHomeScreen()
        {
            // Clearing the current check before MakeScreen(Unknown) puts the pane in its start
            // state; focus then moves to the Start button.
            Model.CurrentCheck = CheckType.Empty;
            MakeScreen(CurrentViews.Unknown);
            EnsureStartButtonsPane().btnStart.Focus();
        }

        private void ApplyStartupSettings(object sender, EventArgs e)
        {
            // For selection searches, the ruler, match-case, wildcard and revision settings
            // recorded at startup are written back to Word; any COM failure here is swallowed so
            // startup carries on.
            if (Model.blnSelectionSearch)
            {
                try
                {
                    if (wordApplication != null)
                    {
                        if (PreferencesService.StartedWithRulers)
                            wordApplication.ActiveWindow.DisplayRulers = true;

                        if (wordApplication.Selection != null)
                        {
                            wordApplication.Selection.Find.MatchCase = PreferencesService.StartedSearchMatchCase;
                            wordApplication.Selection.Find.MatchWildcards = PreferencesService.StartedSearchMatchWild;
                            if (PreferencesService.StartedWithRevisions)
                                Model.docTesting.ShowRevisions = true;
                        }
                    }
                }
                catch (COMException)
                {
                }
            }

            try
            {
                // A failure while disabling the ribbon group is ignored, so the file step below
                // still runs.
                SetRibbonGroupEnabled(false);
            }
            catch (Exception)
            {
            }

            try
            {
                // Opening a StreamWriter on the path and writing an empty string truncates the
                // file; fileCleared is set only when blnMustClose is false, and any IO error
                // leaves fileCleared unchanged.
                string strFile = FileHelper.FullFilePath(StringResources.GetString(564401736));
                using (var sw = new StreamWriter(strFile))
                {
                    sw.Write(string.Empty);
                }

                if (!blnMustClose)
                    fileCleared = true;
            }
            catch (Exception)
            {
            }
        }

        public void ManageStylesClick(object sender, EventArgs e)
        {
            var hitError = false;

            // The editor needs the ribbon's style-reload callback, so without a ribbon the click
            // only logs an error.
            if (perfectItRibbon == null)
            {
                Logger.LogError("Couldn't get the ribbon");
            }
            else
            {
                // Styles Editor to run at current DPI setting, otherwise scaling factors kick in, screwing forms size.
                try
                {
                    using (var dpiContextBlock = new DpiContextBlock(DpiHelper.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE))
                    using (var manageStyles = new ManageStyles(
                        StyleService,
                        Logger,
                        FeaturesService,
                        LicenseDataHelpers.GetStyleLocks(LicenseModel.CurrentLicense),
                        () => SingletonServices.Help.BuildingAStyle(),
                        Model.CurrentCheck,
                        Model.CurrentStyle,
                        SingletonServices.DefaultMyStyle,
                        GetShowAutosaveNotification(),
                        GetEnabledUpdater(),
                        PftStyleImportExportService,
                        CsvStyleImportExportService,
                        SingletonServices.StyleCombiners,
                        perfectItRibbon.LoadStylesAndExitIfWordIsClosed,
                        MonitorStyleUpgrade,
                        ApplyPreferredStyle,
                        GuardStyleLocked
                    )
                    {
                        StartPosition = FormStartPosition.CenterScreen
                    })
                    {
                        // Subscribed before ShowDialog, so a style chosen inside the editor
                        // updates Model.CurrentStyle and saves preferences at once, even if the
                        // dialog is later cancelled.
                        manageStyles.CurrentStyleChanged += OnCurrentStyleChanged;

                        manageStyles.StyleSheetEditorLogoBackColor = this.BackColor;

                        if (DialogHelper.IsYesOrOK(manageStyles.ShowDialog(this)))
                        {
                            // see if the style check that is being edited is a built-in one and if so, warn them it will probably change too
                            if (manageStyles.StyleChanged)
                            {
                                // Ids 1 through 56 get the warning; an id of 0 or below, or of 57
                                // and above, does not.
                                if ((int)Model.CurrentCheck.Id > 0 && (int)Model.CurrentCheck.Id < 57)
                                {
                                    DialogHelper.ShowBox((Control)this, _strStyle1 + featuresService.ApplicationName + _strStyle2, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                                }
                            }

                            // Results are stored only when the style has results for the current
                            // check; UpdateStyleOnUiThread then applies the style to the pane.
                            var resultsModel = StyleService.GetStyleResultsForCheck(Model.CurrentStyle, Model.CurrentCheck);
                            resultsModel.IfSome(StoreStyleResults);

                            UpdateStyleOnUiThread(Model.CurrentStyle);
                        }

                        // HitError is read before the form is disposed and acted on only after
                        // FillListOfStyles has run.
                        hitError = manageStyles.HitError;
                    }

                    // Now update the taskpane State
                    FillListOfStyles(false);
                }
                catch (Exception exc)
                {
                    ShowErrorFormWithException(exc, sender, true, () => { });
                    Cursor.Current = Cursors.Default;
                }

                // We have an error.  Put up our User Error screen.
                if (hitError)
                {
                    ShowErrorFormAndContinue(Logger.ToText(), true, () => { });
                }
            }
        }

        private void OnCurrentStyleChanged(object sender, EventArgs e)
        {
            // The as cast yields null for any other EventArgs type; LanguageExt turns that into
            // None, so such events change nothing.
            Option<CurrentStyleChangedEventArgs> styleChangedArgs = e as CurrentStyleChangedEventArgs;
            styleChangedArgs.IfSome(args =>
                    {
                        Model.CurrentStyle = args.CurrentStyle;
                        SavePreferences();
                    });
        }

        private void OnStylesUpdated(object sender, EventArgs e)
        {
            HandleStyleChange(sender);
        }

        /// <summary>
        /// This method exposes the ability to refresh the styles only from the taskpane
        /// </summary>
        /// <param name="restoreFromTextfile">Used if the taskpane wants the default style with exceptions restored</param>
        /// <returns>void</returns>
        public void FillListOfStyles(bool restoreFromTextfile = false)
        {
            // Both queries take the style locks of the current licence with the same flags, and
            // their results differ only in availability.
            var availableStyles = StyleService.GetAvailableStyles(LicenseDataHelpers.GetStyleLocks(LicenseModel.CurrentLicense), false, true);
            var unavailableStyles = StyleService.GetUnavailableStyles(LicenseDataHelpers.GetStyleLocks(LicenseModel.CurrentLicense), false, true);

            // If the preferred default style has an empty text form, the built-in default style is
            // used instead.
            Model.CurrentStyle = !string.IsNullOrEmpty(PreferencesService.DefaultStyle.ToString()) ? PreferencesService.DefaultStyle : SingletonServices.DefaultMyStyle;

            // ApplyCurrentStyle runs synchronously on the UI dispatcher before the combo is
            // rebuilt.
            uiDispatcher.Invoke(ApplyCurrentStyle);
            EnsureStartButtonsPane().cmbStyleSheet.Items.Clear(); // Without which we will get an exception in SetCurrentStyle, because CurrentStyle is not in the Items

            // Available styles come first, flagged false, followed by unavailable ones flagged
            // true; this frozen list feeds both the combo and the ribbon, so their order matches.
            var allItems = availableStyles.Map(e => StyleListItem.New(e, false)).Concat(unavailableStyles.Map(e => StyleListItem.New(e, true))).Freeze();
            var currentStyleItem = AddStyleItems(allItems);

            // Set the one selected at the taskpane
            var selectedItem = currentStyleItem.Match(e => e, () => StyleListItem.New(SingletonServices.DefaultMyStyle, false));
            // When no item's StyleId matched, an item for the default style, flagged false, is
            // shown here and also passed to the ribbon.
            UpdateStyleDropDownText(selectedItem);

            // Set it at the ribbon
            perfectItRibbon?.UpdateStyleDropDown(allItems, selectedItem);
        }

        /// <summary>
        /// Adds each item with non-empty text to the combo in list order and returns the item whose
        /// StyleId equals Model.CurrentStyle; with duplicates the last match wins, and with no
        /// match the result is None.
        /// </summary>
        private Option<StyleListItem> AddStyleItems(Lst<StyleListItem> allItems)
        {
            var currentStyleItem = Option<StyleListItem>.None;

            foreach (var style in allItems)
            {
                // Items with empty text are neither added to the combo nor considered for
                // selection.
                if (string.IsNullOrEmpty(style.ToString()))
                    continue;

                if (StyleUpgradeHelper.Status != StyleUpgradeHelper.StyleServiceStatus.Updating || StyleUpgradeHelper.Status != StyleUpgradeHelper.StyleServiceStatus.Upgrading)
                {
                    EnsureStartButtonsPane().cmbStyleSheet.Items.Add(style);
                }

                // see if this should be the default selection
                if (Model.CurrentStyle == style.StyleId)
                {
                    currentStyleItem = style;
                }
            }

            return currentStyleItem;
        }
    }
}
