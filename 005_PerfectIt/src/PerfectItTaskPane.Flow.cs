using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanguageExt;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Reports;
using TorvoTor.PerfectIt.DataTypes.Reports;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.StyleSheetEditor.Services;
using PerfectIt.DataTypes;
using PerfectIt.Models;

namespace PerfectIt
{
    /// <summary>
    /// The steps that join the pane's parts into its runs: starting a check, running each check,
    /// showing its results group by group, moving between groups and lists, and fixing.
    /// </summary>
    public partial class PerfectItTaskPane
    {
        private static readonly LoggerAdapter traceLogger = LogManagerAdapter.GetLogger(typeof(PerfectItTaskPane));

        // Texts of the messages CheckPreconditions and ManageStylesClick show around a name.
        private readonly string _orgFile = "The document ";
        private readonly string _strIsProtectedMsg = " is protected and can't be changed. Remove the protection, or allow tracked changes only, and try again.";
        private readonly string _strProtected1 = "The document ";
        private readonly string _strNoDocMsg1 = "The document ";
        private readonly string _strNoDocMsg2 = " has no text to check.";
        private readonly string _strStyle1 = "The style you changed is used by the current check. ";
        private readonly string _strStyle2 = " uses the new settings the next time the check runs.";

        // The list texts of items that need no more action: fixed, undone and left as they are.
        private readonly string ciy = StringResources.GetString(564440968);
        private readonly string ciz = StringResources.GetString(564441019);
        private readonly string cja = StringResources.GetString(564441037);

        /// <summary>The style a never-find entry went into last.</summary>
        private CustomStyleReturnState lastCustomStyleResult;

        /// <summary>What to tell the user once the style has been changed from a never-find entry.</summary>
        private Action OnChangesToRepairWindowComplete;

        private System.Drawing.Icon PerfectItIcon => Icon;

        #region Starting and running checks

        /// <summary>
        /// The start button: checks that the document can be checked (licence reminder, an open,
        /// editable document with text) and then gathers it and runs the selected checks.
        /// </summary>
        private async Task StartCheckAsync()
        {
            wordApplication = new TorvoTor.PerfectIt.Interop.Word.Application(WordAppObj as Microsoft.Office.Interop.Word.Application);
            Model.docTesting = null;
            if (!CheckPreconditions())
            {
                return;
            }

            Model.cycleAllTests = false;
            Model.CurrentCheck = CheckType.Empty;
            await LoadAsync();
        }

        /// <summary>
        /// Gathers the document against the current style. An interactive run then starts the
        /// checks; a run of all checks or an autosave run leaves that to its caller. The task ends
        /// when the gathering and the checks it started have ended.
        /// </summary>
        private Task LoadAsync()
        {
            if (wordApplication == null)
            {
                wordApplication = new TorvoTor.PerfectIt.Interop.Word.Application(WordAppObj as Microsoft.Office.Interop.Word.Application);
            }

            Model.docTesting ??= wordApplication.ActiveDocument;
            Model.docRange ??= Model.docTesting.Range();
            var context = new DialogContext { Owner = this, IsForced = true };
            return context.ApplyStyle();
        }

        /// <summary>
        /// Runs the current check, or moves on when it is not selected.
        /// </summary>
        private Task ProcessChecksAsync() => RunCurrentCheckAsync();

        private Task ProcessCheckResultsAsync((GatherData, SectionsData, TestData) results) => ShowResultsAndUpdateModel(results);

        /// <summary>
        /// A check that could not run: a locked style or a warning is told in a message box and the
        /// run goes on with the next check; any other failure goes to the error form.
        /// </summary>
        private async Task ShowFailureAsync(Failure failure)
        {
            if (failure.FailureType == FailureType.Warning || failure.FailureType == FailureType.UserError)
            {
                DialogHelper.ShowBox(this, failure.Message, FeaturesService.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                await MoveToNextCheckAndProcessAsync();
            }
            else
            {
                await HandleFailureAsync(failure);
            }
        }

        /// <summary>
        /// Once a check's results are stored, shows their first group and ends the wait.
        /// </summary>
        private Task ShowFirstGroupAsync() => ShowFirstGroupAndEndWaitAsync();

        /// <summary>
        /// Shows the next group of results of the current check (moving on to the next check when
        /// none is left) and fills the fix options for it.
        /// </summary>
        private async Task ShowNextGroupAsync()
        {
            await DisplayNextFunctionAsync();
            await GetDataAndPopulateForm();
        }

        /// <summary>Runs the current check again from its start.</summary>
        private Task RefreshAsync() => RerunCurrentCheckAsync();

        /// <summary>Reads the styles again and runs the current check with them.</summary>
        private Task ReloadStylesAsync()
        {
            StyleService.RebuildCache();
            return RefreshAsync();
        }

        private Task ResetCheckAsync()
        {
            ResetToHomeScreen();
            return Task.CompletedTask;
        }

        private Task RunChecksAsync() => RunAllTestsAsync();

        private Task ExecuteCommandAsync(string name) => SetupAndShowTaskPaneForCheckTypeAndDisplayChecksTab(name);

        private Task ExportReportAsync()
        {
            ShowLogSummary_Click(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        /// <summary>Reads the licence again and sets the pane up for it.</summary>
        private Task ApplyLicenseAsync()
        {
            var handler = new LicenseUpdateHandler { TaskPane2 = this };
            PerfectIt.Services.LoadingService.Initialize(StyleService, LicenseRegistration, LicenseModel, false)
                .Map(handler.ApplyLicense)
                .Match(handler.FinishLicenseSetup, ShowFailure);
            return Task.CompletedTask;
        }

        private Task RunCheckTaskAsync() => ProcessChecksAsync();

        /// <summary>
        /// The ribbon's summary: runs every selected check in one pass.
        /// </summary>
        private async Task<bool> GenerateList()
        {
            await RunAllTestsAsync();
            return true;
        }

        private void SetUiState(UiState state)
        {
            // Before a run of all checks (idle) and once its summary is listed, the pane takes
            // clicks again and no wait form stands over it.
            Enabled = true;
            Cursor.Current = Cursors.Default;
            waitForm?.Hide();
        }

        /// <summary>
        /// Adds each item a check reported to the summary of a run of all checks, one line each.
        /// </summary>
        private void GetReportedTestItems(System.Text.StringBuilder report, string indent, TestData testData)
        {
            if (testData?.arrResultsString == null || testData.TestType == null)
            {
                return;
            }

            var name = testData.TestType.DisplayName.Value;
            for (var i = 0; i <= testData.arrResultsString.GetUpperBound(0); i++)
            {
                var item = testData.arrResultsString[i, 0];
                if (!string.IsNullOrEmpty(item))
                {
                    report.Append(indent).Append(name).Append(": ").Append(item).Append("\r");
                }
            }
        }

        #endregion

        #region Moving between lists and groups

        /// <summary>The main list's selection moved: selects that location in the document.</summary>
        private Task SelectMainLocationAsync() => LocationButtonClick();

        /// <summary>The reverse list's selection moved: selects that location in the document.</summary>
        private Task SelectReverseLocationAsync() => SelectCurrentResultAsync();

        /// <summary>The preferred or alternative fix was chosen: shows the list for it.</summary>
        private Task ShowChosenFixListAsync() => PopulateViewFromDocument();

        private Task SaveSettingsAsync()
        {
            PreferencesService.Write();
            return Task.CompletedTask;
        }

        private async void OnNextClickedAsync(object sender, EventArgs e) => await InvokeSafelyAsync(ShowNextGroupAsync);

        private async void OnPreviousClickedAsync(object sender, EventArgs e) => await MovePrevious();

        private async void OnPreferredFixClickedAsync(object sender, EventArgs e) => await InvokeSafelyAsync(ShowChosenFixListAsync);

        private async void OnAlternativeFixClickedAsync(object sender, EventArgs e) => await InvokeSafelyAsync(ShowChosenFixListAsync);

        /// <summary>The current check's Repeat button and the menu's Refresh settings: reads the styles again and runs the check again with them.</summary>
        private async void OnRepeatCheckClickedAsync(object sender, EventArgs e) => await ExecuteSafelyAsync(UpdateClick);

        private async void OnRerunCheckClickedAsync(object sender, EventArgs e) => await ExecuteSafelyAsync(RefreshAsync);

        private async void OnReverseSelectionChangedAsync(object sender, EventArgs e) => await ExecuteSafelyAsync(TaskPaneWordSelectionChanged);

        private async void OnStartCheckClickedAsync(object sender, EventArgs e) => await ExecuteSafelyAsync(StartCheckAsync);

        private async void OnRunAllChecksClickedAsync(object sender, EventArgs e) => await ExecuteSafelyAsync(RunAllTestsAsync);

        private void OnManageStylesClicked(object sender, EventArgs e) => ManageStylesClick(sender, e);

        private async void HandleLinkClickedAsync(object sender, LinkLabelLinkClickedEventArgs e) => await FixAllLinkClicked(sender, e);

        /// <summary>A check chosen in the checks tree: runs it.</summary>
        private async void OnTreeNodeClicked(object sender, EventArgs e)
        {
            if (sender is TreeNode node)
            {
                await ExecuteCommandAsync(node.Text);
            }
        }

        private void EndWait()
        {
            Enabled = true;
            waitForm?.Hide();
        }

        #endregion

        #region Fixing

        /// <summary>Fixes, fixes all or undoes the selected location of the list on top.</summary>
        private Task HandleFixButtonActionAsync(FixButtonAction action, EventArgs e) => FixRangesAsync(action);

        private void ShowMessageBoxForFailure(Seq<Failure> failures) =>
            failures.Iter(failure => DialogHelper.ShowBox(this, failure.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation));

        #endregion

        private sealed partial class DialogContext
        {
            public PerfectItTaskPane Owner;

            /// <summary>Whether the document text is read again before gathering.</summary>
            public bool IsForced;

            public Option<StyleDefinition> StyleOption;

            public StyleDefinition Style => StyleOption.IfNone(StyleDefinition.Empty);
        }

        private sealed partial class PreferenceActions
        {
            public PerfectItTaskPane Owner;

            public CustomizationMenuService MenuService;

            public CustomStyleReturnState ReturnState;

            public Action OnCancelled;
        }

        /// <summary>Choosing the sections of the style to check: the style sheet editor, unless the style is locked.</summary>
        private sealed class StyleActionHolder
        {
            public PerfectItTaskPane Pane;

            public StyleDefinition Style;

            internal void ApplyStyle() => Pane.ApplyZeroUniqueIdTransform(Style, EditorMode.Edit);

            internal void RunCommand() => Pane.ConfirmOpenLink();
        }

        private sealed class DispatchedStyleUpdate
        {
            public PerfectItTaskPane pane;

            public StyleId styleId;

            /// <summary>Makes the style current and shows it selected in the pane and the ribbon.</summary>
            internal void ShowSelectedStyle()
            {
                pane.Model.CurrentStyle = styleId;
                pane.PreferencesService.CurrentStyle = styleId;
                pane.PreferencesService.DefaultStyle = styleId;
                pane.FillListOfStyles();
            }
        }

        private sealed class ReportDisplayHolder
        {
            public string ReportTitle;

            internal void ShowReport() => new ReportDisplay(ReportTitle, ReportTypes.ChangesReport.DisplayName.Value).Show();
        }

        private sealed class AbbreviationContext
        {
            public PerfectItTaskPane Owner;

            public string ReportText;

            internal void ShowReport() => Owner.ShowReport(ReportText);
        }

        private sealed class AbbrevTableContext
        {
            public PerfectItTaskPane Owner;

            public GatherData Gathered;

            public TestData TestInput;

            /// <summary>Runs the abbreviation table over the gathered text and gives back its results.</summary>
            internal TestData RunCheckTest()
            {
                TestInput = CheckRunner.StartTest(Owner.Logger, Owner.SpellingService, Owner.ProgressUpdateService.TrackProgress, Gathered, TestInput);
                return TestInput;
            }
        }

        /// <summary>
        /// Runs a check chosen by name from the checks menu.
        /// </summary>
        private sealed class CheckApplier
        {
            public string DisplayName;

            public PerfectItTaskPane Pane;

            internal Task ApplyCheckAsync() => Pane.SetupAndShowTaskPaneForCheckTypeAndDisplayChecksTab(DisplayName);
        }

        /// <summary>Adds a never-find entry for the issue on screen to the current style.</summary>
        private sealed class CustomizeContext
        {
            public PerfectItTaskPane Owner;

            public CustomizationMenuService MenuService;

            public CustomStyleReturnState ReturnState;

            public Action OnCompleted;

            internal void AddNeverFind(string text) =>
                MenuService.AddNeverFindChoice(Owner.Model.CurrentCheck.Id, SearchTerm.New(text))
                    .Match(state => ReturnState = state, Owner.ShowFailureAndContinue);

            internal void AddNeverFindAndShow()
            {
                AddNeverFind(Owner.GetStatusText());
                OnCompleted = () => DialogHelper.ShowBox(Owner,
                    StringResources.GetString(564438463) + Owner.GetStatusText() + StringResources.GetString(564438438),
                    string.Empty,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }

            internal void AddNeverFindAndSetStyle()
            {
                AddNeverFind(Owner.GetStatusText());
                if (ReturnState != null)
                {
                    MenuService.SetStyle(ReturnState.GetStyle().Id);
                }
            }
        }

        private sealed class CustomStyleClosure
        {
            public CustomizeContext Owner;

            public string ChoiceText;

            public string SecondText;

            internal void AddNeverFindFirst() => Owner.AddNeverFind(ChoiceText);

            internal void AddNeverFindSecond() => Owner.AddNeverFind(SecondText);
        }
    }
}
