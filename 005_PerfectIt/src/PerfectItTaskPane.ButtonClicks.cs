/*
 * Event handlers for the PerfectIt Word task pane's buttons and links, plus small helper classes
 * those handlers use. Most handlers hide any detailed explanation or guard against re-entry, then
 * hand off to async pane methods such as ShowNextGroupAsync, ReloadStylesAsync or LoadAsync.
 * Failures are routed to ShowErrorFormWithException, usually with a no-op callback.
 * LicenseUpdateHandler is used in two steps: ApplyLicense copies a license result into the pane
 * and records the trial nag flag, then FinishLicenseSetup reads that flag while building the start
 * screen.
 */
using AddinExpress.WD;
using TorvoTor.Controls;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.Licensing.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;
using LanguageExt;
using PerfectIt.Configuration;
using PerfectIt.DataTypes;
using PerfectIt.ExceptionHandling;
using PerfectIt.Helpers;
using PerfectIt.Licensing;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        private async Task ResetClick()
        {
            CheckDetailsHolder.HideDetailedExplanation();
            // Clears the stored explanation so the issue info matches the details panel that was
            // just hidden.
            issueInfo = issueInfo.With(detailedExplanation: LanguageExt.Option<DetailedExplanationViewModel>.None);
            UpdateFixAllButtons(Model.CurrentCheck);

            // Marks the first balloon tip as already shown before moving on.
            balloons.BalloonsShown[0] = true;

            await ShowNextGroupAsync();
        }

        /// <summary>
        /// Hides the explanation and refreshes the fix-all buttons for the current check, then
        /// reloads the styles.
        /// </summary>
        private async Task UpdateClick()
        {
            CheckDetailsHolder.HideDetailedExplanation();

            UpdateFixAllButtons(Model.CurrentCheck);

            await ReloadStylesAsync();
        }

        //user wants to generate an abbreviation table
        private async void GenerateAbbreviationTableClick(object sender, EventArgs e)
        {
            try
            {
                var abbreviationContext = new AbbreviationContext { Owner = this };
                abbreviationContext.ReportText = await GenerateAbbreviationTable();
                // A null or empty report counts as failure and shows a message box instead of an
                // empty report.
                if (string.IsNullOrEmpty(abbreviationContext.ReportText))
                {
                    DialogHelper.ShowBox(this, "Failed to create Abbreviation Table", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
                else
                {
                    // ShowReport is marshalled through uiDispatcher rather than called directly.
                    uiDispatcher.Invoke(new Action(abbreviationContext.ShowReport));
                }

                RefreshOnUiThread();
            }
            catch (Exception ex)
            {
                // The finally block also resets the cursor, so the default cursor comes back
                // whether or not an exception occurs.
                Cursor.Current = Cursors.Default;
                ShowErrorFormWithException(ex, sender, true, () => { });
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        //user clicks a fix in the FixContainer
        private async void FixethisIssueClick(object sender, EventArgs e)
        {
            // Clicks that arrive while the fix container is updating are dropped, so one refresh
            // does not start a second fix list.
            if (FixContainer.Updating)
            {
                return;
            }
            try
            {
                await ShowChosenFixListAsync();
            }
            catch (Exception ex)
            {
                ShowErrorFormWithException(ex, sender, true, () => { });
            }
        }

        /// <summary>
        /// With no current check (CheckType.Empty), this starts a load that does not cycle all
        /// tests. Otherwise, it clears the passed flags and returns to the home screen.
        /// </summary>
        private async Task IssueClick()
        {
            if (Model.CurrentCheck == CheckType.Empty)
            {
                Model.cycleAllTests = false;
                await LoadAsync();
            }
            else
            {
                //reset all tests to passed as this is a fresh run
                Model.CommonCheckData.arrTestsPassed = new bool[59];
                ResetToHomeScreen();
            }
        }

        private async Task HandleFailureAsync(Failure failure)
        {
            // A cancelled run asks to confirm the link on the UI thread, resumes, and returns
            // home. Other failures show the logger's text with a callback that refreshes the pane.
            if (failure.FailureType == FailureType.Cancelled)
            {
                uiDispatcher.Invoke(new Action(ConfirmOpenLink));
                ResumeAfterError();
                ResetToHomeScreen();
            }
            else
            {
                ShowErrorFormAndContinue(Logger.ToText(), true, new Action(async () => await RefreshAsync()));
            }
        }

        private async Task FixAllLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The context carries the pane and the click arguments into RunFixAllPromptAsync, and
            // errors go through InvokeWithHandlerAsync.
            var linkContext = new CheckRunContext { Pane = this, linkClickArgs = e };
            await InvokeWithHandlerAsync(linkContext.RunFixAllPromptAsync, () => { });
        }


        /// <summary>
        /// HandleError passes the owning pane as the sender and forwards the stored Callback, so a
        /// caller can choose what runs after the error form.
        /// </summary>
        private sealed class ErrorReporter<T>
        {
            public PerfectItTaskPane Owner;
            public Action Callback;

            internal void HandleError(Exception e) => Owner.ShowErrorFormWithException(e, Owner, true, Callback);
        }

        private sealed class LicenseUpdateHandler
        {
            public bool ShowTrialNag;
            public PerfectItTaskPane TaskPane2;

            /// <summary>
            /// Item1 supplies five license fields, Item2 the nag type and Item3 the trial nag flag.
            /// FinishLicenseSetup later reads that flag.
            /// </summary>
            internal LicenseData ApplyLicense(ValueTuple<LicenseDataModel, NagType, bool> licenseResult)
            {
                TaskPane2.LicenseModel.CurrentLicense = licenseResult.Item1.CurrentLicense;
                TaskPane2.LicenseModel.Trial = licenseResult.Item1.Trial;
                TaskPane2.LicenseModel.IsRegistered = licenseResult.Item1.IsRegistered;
                TaskPane2.LicenseModel.TrialValid = licenseResult.Item1.TrialValid;
                TaskPane2.LicenseModel.TrialInstalled = licenseResult.Item1.TrialInstalled;
                ShowTrialNag = licenseResult.Item3;
                TaskPane2.SetNagType(licenseResult.Item2);
                TaskPane2.Logger.LogInfo(StringResources.GetString(564440828));
                FileLoggingSetup.CreateLogFile(TaskPane2.Logger);
                TaskPane2.UpdateTitle(TaskPane2.LicenseModel.IsRegistered, TaskPane2.LicenseModel.CurrentLicense);
                // The multi-check pane is visible only when the user is registered and the
                // MultiDoc setting is on.
                TaskPane2.EnsureMultiCheckPane().Visible = TaskPane2.LicenseModel.IsRegistered && Properties.Settings.Default.MultiDoc;
                // For unregistered users, the trial install state and expiry are also logged and
                // written to the log file.
                if (!TaskPane2.LicenseModel.IsRegistered)
                {
                    TaskPane2.Logger.LogInfo(string.Concat(StringResources.GetString(564440800), TaskPane2.LicenseModel.TrialInstalled.ToString(), StringResources.GetString(564409006)));
                    TaskPane2.Logger.LogInfo(string.Concat(StringResources.GetString(564440781), TaskPane2.LicenseModel.Trial.Expiry.ToString(), StringResources.GetString(564409006)));
                    FileLoggingSetup.CreateLogFile(TaskPane2.Logger);
                }
                TaskPane2.Logger.LogInfo(StringResources.GetString(564409931));
                FileLoggingSetup.CreateLogFile(TaskPane2.Logger);
                TaskPane2.EnsureTopMenu().DocumentNameLabel.Visible = true;
                TaskPane2.EnsureTopMenu().DocumentNameLabel.Text = string.Concat(StringResources.GetString(564396083), TaskPane2.documentName);
                // A null current license is replaced by an empty LicenseData, so callers always
                // get an object.
                return TaskPane2.LicenseModel.CurrentLicense ?? new LicenseData();
            }

            internal void FinishLicenseSetup(LicenseData license)
            {
                FileLoggingSetup.CreateLogFile(TaskPane2.Logger);
                // Checks come from the style still in Model.CurrentStyle, limited to available
                // tests, before that style is replaced with the default below. The user's excluded
                // checks are then removed.
                List<CheckType> checksToInclude = ChecksToIncludeHelper.GetChecksToIncludeFromStyle(TaskPane2.StyleService, TaskPane2.Model.CurrentStyle, TaskPane2.FeaturesService.AvailableTests);
                TaskPane2.Model.SelectedChecks = ChecksToIncludeHelper.RemoveExcludedChecksFrom(checksToInclude, TaskPane2.PreferencesService.SelectedChecks);
                Assembly assembly = Assembly.GetExecutingAssembly();
                AssemblyName assemblyName = assembly.GetName();
                string majorVersion = assemblyName.Version.Major.ToString();
                // The assembly's major version number is parsed into the check count, for example
                // version 5.x gives 5.
                TaskPane2.currentCheckCount = Convert.ToInt32(majorVersion);
                // The location counters are reallocated, so they start at zero: 57 rows with three
                // total columns and two fixed columns.
                TaskPane2.Model.arrCountTotalLocations = new int[57, 3];
                TaskPane2.Model.arrCountFixedLocations = new int[57, 2];
                TaskPane2.balloons = new Balloons();
                TaskPane2.Model.CurrentStyle = SingletonServices.DefaultMyStyle;
                // A registered user or a valid trial gets the full style list and balloon tips.
                // Otherwise, the combo box holds only the default style.
                if (TaskPane2.LicenseModel.IsRegistered || TaskPane2.LicenseModel.TrialValid)
                {
                    TaskPane2.FillListOfStyles(!ShowTrialNag);
                    TaskPane2.ResetBalloonHelpIfLimitReached();
                    TaskPane2.ShowMyStyleBalloonTip();
                }
                else
                {
                    TaskPane2.EnsureStartButtonsPane().StyleComboBox.Items.Add(StyleListItem.New(TaskPane2.Model.CurrentStyle, false));
                    TaskPane2.EnsureStartButtonsPane().StyleComboBox.Text = TaskPane2.Model.CurrentStyle.Name;
                }
                TaskPane2.MakeScreen(CurrentViews.Start);
            }
        }

        private sealed class CommentListing
        {
            public string ReportName;

            /// <summary>
            /// Opens a ReportDisplay titled with ReportName and shows it without blocking.
            /// </summary>
            internal void ShowReport()
            {
                ReportDisplay report = new ReportDisplay(ReportName, StringResources.GetString(564411365));
                report.Show();
            }
        }
    }
}
