/*
 * Runs every selected check over the Word document in turn, gathers each check's reported items
 * into one summary message, and moves the error list on after a fix. The nested helper classes
 * wrap MenuService calls that add or change an "always prefer" choice for the current check. On
 * success they keep the returned CustomStyleReturnState; on failure they pass the Failure to the
 * pane's ShowFailureAndContinue. RunAllTestsAsync saves the Word selection, starts from
 * CheckType.Empty and loops with MoveToNextCheck while a check is current, then restores the
 * selection and screen updating. JumpToErrorAsync looks at the current row's texts to choose
 * whether to jump to the next group, step to the next list entry or show the comments link.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using static TorvoTor.Controls.Balloons;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.Services;
using LanguageExt;
using PerfectIt.DataTypes;
using PerfectIt.Models;
using PerfectIt.Properties;
using PerfectIt.Services;
using Application = TorvoTor.PerfectIt.Interop.Word.Application;

namespace PerfectIt;

public partial class PerfectItTaskPane
{
	private sealed partial class PreferenceActions
	{
		/// <summary>
		/// Uses the debug text as the search term and the status text as the replacement. Match
		/// calls exactly one handler, so only a success changes ReturnState.
		/// </summary>
		internal void AddPreference()
		{
			Either<Failure, CustomStyleReturnState> result = MenuService.AddAlwaysPreferChoice(Owner.Model.CurrentCheck.Id, SearchTerm.New(Owner.GetDebugText()), ReplaceTerm.New(Owner.GetStatusText()));
			result.Match(HandleChoiceAdded, HandleChoiceFailure);
		}

		/// <summary>
		/// Assigns ShowAddedMessage to OnCancelled instead of calling it, so the confirmation
		/// appears only when that callback is invoked later.
		/// </summary>
		internal void HandleChoiceAdded(CustomStyleReturnState css)
		{
			ReturnState = css;
			OnCancelled = ShowAddedMessage;
		}

		internal void ShowAddedMessage()
		{
			DialogHelper.ShowBox(Owner, string.Concat(Resources.YouHaveRegisteredBuiltinTermsForCheckingWithASingleAlwaysPreferChoiceRegistered, Owner.documentName, Resources.WithSuggestion, Owner.GetStatusText(), "."), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		internal void HandleChoiceFailure(Failure f)
		{
			Owner.ShowFailureAndContinue(f);
		}

		/// <summary>
		/// ApplyPrefix and ApplySetting follow the AddPreference pattern, and a failed call leaves
		/// ReturnState unchanged.
		/// </summary>
		internal void ApplyPrefix()
		{
			Either<Failure, CustomStyleReturnState> result = MenuService.ModifyAlwaysPreferPrefix(Owner.Model.CurrentCheck.Id, Owner.GetStatusText());
			result.Match(HandlePrefixApplied, HandlePrefixFailure);
		}

		internal void HandlePrefixApplied(CustomStyleReturnState css)
		{
			ReturnState = css;
		}

		internal void HandlePrefixFailure(Failure f)
		{
			Owner.ShowFailureAndContinue(f);
		}

		internal void ApplySetting()
		{
			Either<Failure, CustomStyleReturnState> result = MenuService.ModifyAlwaysPreferSetting(Owner.Model.CurrentCheck.Id, Owner.GetStatusText());
			result.Match(HandleSettingApplied, HandleSettingFailure);
		}

		internal void HandleSettingApplied(CustomStyleReturnState css)
		{
			ReturnState = css;
		}

		internal void HandleSettingFailure(Failure f)
		{
			Owner.ShowFailureAndContinue(f);
		}
	}

	/// <summary>
	/// Holds the pane and a completion callback so that HandleException can be passed on as a
	/// delegate; it hands OnComplete to the error form.
	/// </summary>
	private sealed class DispatchErrorContext<T>
	{
		public PerfectItTaskPane Pane;

		public Action OnComplete;

		internal void HandleException(Exception exception)
		{
			Pane.ShowErrorFormWithException(exception, Pane, true, OnComplete);
		}
	}

	/// <summary>
	/// Same shape as PreferenceActions, but the status text is the search term and the debug text
	/// is the replacement, prefix and setting value.
	/// </summary>
	private sealed class StyleEditContext
	{
		public CustomizationMenuService MenuService;

		public PerfectItTaskPane Pane;

		public CustomStyleReturnState ReturnState;

		public Action OnPreferenceAdded;

		internal void AddPreference()
		{
			Either<Failure, CustomStyleReturnState> result = MenuService.AddAlwaysPreferChoice(Pane.Model.CurrentCheck.Id, SearchTerm.New(Pane.GetStatusText()), ReplaceTerm.New(Pane.GetDebugText()));
			result.Match(HandleChoiceAdded, HandleChoiceFailure);
		}

		internal void HandleChoiceAdded(CustomStyleReturnState css)
		{
			ReturnState = css;
			// Whoever holds this context invokes OnPreferenceAdded to show the confirmation.
			OnPreferenceAdded = ShowAddedMessage;
		}

		internal void ShowAddedMessage()
		{
			DialogHelper.ShowBox(Pane, string.Concat(Resources.YouHaveRegisteredBuiltinTermsForCheckingWithASingleAlwaysPreferChoiceRegistered, Pane.documentName, Resources.WithSuggestion, Pane.GetDebugText(), "."), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		internal void HandleChoiceFailure(Failure f)
		{
			Pane.ShowFailureAndContinue(f);
		}

		internal void ApplyPrefix()
		{
			Either<Failure, CustomStyleReturnState> result = MenuService.ModifyAlwaysPreferPrefix(Pane.Model.CurrentCheck.Id, Pane.GetDebugText());
			result.Match(HandlePrefixApplied, HandlePrefixFailure);
		}

		internal void HandlePrefixApplied(CustomStyleReturnState css)
		{
			ReturnState = css;
		}

		internal void HandlePrefixFailure(Failure f)
		{
			Pane.ShowFailureAndContinue(f);
		}

		internal void ApplySetting()
		{
			Either<Failure, CustomStyleReturnState> result = MenuService.ModifyAlwaysPreferSetting(Pane.Model.CurrentCheck.Id, Pane.GetDebugText());
			result.Match(HandleSettingApplied, HandleSettingFailure);
		}

		internal void HandleSettingApplied(CustomStyleReturnState css)
		{
			ReturnState = css;
		}

		internal void HandleSettingFailure(Failure f)
		{
			Pane.ShowFailureAndContinue(f);
		}
	}

	private async Task RunAllTestsAsync()
	{
		if (!CheckPreconditions())
		{
			return;
		}
		// A document over 9000 words asks first, so 9500 words prompts; Cancel restores screen
		// updating and returns before any check runs.
		if (Model.docTesting.ComputeStatistics(WdStatistic.wdStatisticWords) > 9000 && DialogResult.Cancel == DialogHelper.ShowBox(this, "This document contains more than 10,000 words.\n" + Resources.BigDocMessage + "\n", "Large Document", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
		{
			wordApplication.ScreenUpdating = true;
			return;
		}
		// Keeps the user's selection bounds so they can be put back after the checks have moved
		// the selection.
		Range originalSelection = Model.docTesting.Range();
		originalSelection.SetRange(wordApplication.Selection.Start, wordApplication.Selection.End);
		StringBuilder stringBuilder = new StringBuilder();
		Model.cycleAllTests = true;
		Model.CurrentCheck = CheckType.Empty;
		await LoadAsync();
		// The run ends only when the current check becomes Empty again, so MoveToNextCheck must
		// eventually set Model.CurrentCheck back to Empty.
		while (Model.CurrentCheck != CheckType.Empty)
		{
			Model.cycleAllTests = true;
			// Checks that are not selected, or that DoWeNeedToRunCheck rejects, are skipped but
			// still stepped past by MoveToNextCheck.
			if (Model.SelectedChecks.Contains(Model.CurrentCheck) && CheckTypeExtensions.DoWeNeedToRunCheck(Model.CurrentCheck, Model.CurrentGatherData, Model.cycleAllTests))
			{
				Model.CurrentGatherData.DocumentText = documentText;
				// Falls back to StyleDefinition.Empty when the current style is not found.
				StyleDefinition tmpStyle = StyleService.GetStyle(Model.CurrentStyle).IfNone(StyleDefinition.Empty);
				// Bind runs only after a successful check and then prepares the CSV export. Map
				// drops that string so both outcomes share the type Either<Failure, Unit>. Each
				// reported item is indented by four spaces.
				Either<Failure, Unit> result = (await CheckRunnerService.RunCheck(ErrorInfo, ShowProgress, ProgressUpdateService.TrackProgress, Logger, SpellingService, GetGatherInfo(), Model.CurrentGatherData, Model.Sections, Model.CommonCheckData.ToTestData(lastFileName, Model.CurrentCheck), tmpStyle, Model.docTesting, Model.docRange, currentPage, Settings.Default.MultiDoc, EnsureMultiCheckPane().testTypeLabel.Text, multiDocSettings, delegate(TestData td)
				{
					GetReportedTestItems(stringBuilder, "    ", td);
				}, LicenseModel)).Bind((ValueTuple<GatherData, SectionsData, TestData> run) =>
				{
					// Outside a multi-document run the check hands its results back instead of
					// writing them, so they are reported here.
					if (!Settings.Default.MultiDoc)
						GetReportedTestItems(stringBuilder, "    ", run.Item3);
					return StyleService.PrepareStyleExportAsCsv(Model.CurrentCheck);
				}).Map((string _) => default(Unit));
				if (result.IsLeft)
				{
					// Because result is Left here, IfRight returns the stored failure; the
					// fallback failure would apply only to a Right.
					Failure value2 = result.IfRight(Failure.New("Failed attempting to extract CSV"));
					// A cancelled failure ends the whole run at once, restoring the selection and
					// screen updating but skipping the results report below.
					if (value2.FailureType == FailureType.Cancelled)
					{
						wordApplication.Selection.SetRange(originalSelection.Start, originalSelection.End);
						wordApplication.ScreenUpdating = true;
						uiDispatcher.Invoke(new Action(ConfirmOpenLink));
						return;
					}
					// Other failures show the logger text, and the loop goes on with the next
					// check.
					ShowErrorFormAndContinue(Logger.ToText(), showContinue: true, delegate
					{
					});
				}
			}
			MoveToNextCheck();
		}
		// Upper-cases the document name and removes the testing and modified markers so the report
		// header uses the plain name.
		string text = Model.docTesting.Name.ToUpper();
		text = text.Replace(Resources._TESTING, string.Empty).Replace(Resources._MODIFIED, string.Empty).Replace(Resources.TESTING_, string.Empty)
			.Replace(Resources.MODIFIED_, string.Empty)
			.Replace(Resources.TESTING, string.Empty)
			.Replace(Resources.MODIFIED, string.Empty);
		wordApplication.Selection.SetRange(originalSelection.Start, originalSelection.End);
		wordApplication.ScreenUpdating = true;
		if (stringBuilder.Length > 0)
		{
			// Bare carriage returns become CRLF, so "a\rb" becomes "a\r\nb". The header is then
			// put in front, and the last pass turns each remaining pair of line feeds into one.
			stringBuilder = stringBuilder.Replace("\r", "\r\n").Insert(0, Environment.NewLine + Environment.NewLine + text + " results:" + Environment.NewLine + Environment.NewLine).Replace("\n\n", "\n");
			// The message is shown through uiDispatcher, and only when at least one item was
			// reported.
			uiDispatcher.Invoke(delegate
			{
				MessageBoxDisplayService.DisplayMessage(Application.AppName, stringBuilder.ToString());
			});
		}
	}

	private async Task JumpToErrorAsync(MyListBoxProperties properties, ListBox listBox, FixButtonAction fixButtonAction)
	{
		// Both flags start true and are only ever cleared together, so they always hold the same
		// value.
		bool allClear = true;
		bool canJumpError = true;
		// The loop runs through the last column index, so every column is examined.
		for (int columnIndex = 0; columnIndex <= properties.arrListBoxCurrentText.GetUpperBound(1); columnIndex++)
		{
			if (!string.IsNullOrEmpty(properties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, columnIndex]))
			{
				string currentText = properties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, columnIndex];
				// A non-empty cell other than ciy, ciz or cja marks the row as still having an
				// open item and stops the scan; empty cells are skipped.
				if (currentText != ciy && currentText != ciz && currentText != cja)
				{
					allClear = false;
					canJumpError = false;
				}
			}
			if (!allClear)
			{
				break;
			}
		}
		// The branches are tried in order: jump to the next group, else step the selection after a
		// Fix, else show the comments link when the row is clear.
		if (PreferencesService.JumpError && canJumpError)
		{
			await InvokeSafelyAsync(ShowNextGroupAsync);
		}
		else if (PreferencesService.JumpLocation && fixButtonAction == FixButtonAction.Fix)
		{
			int selectedIndex = listBox.SelectedIndex;
			// Moves only when a next entry exists: with 4 items, index 2 moves to 3, while the
			// last entry stays selected.
			if (listBox.Items.Count > selectedIndex + 1)
			{
				string nextText = properties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, selectedIndex + 1];
				if (nextText != ciy && nextText != ciz && nextText != cja)
				{
					listBox.SelectedIndex = selectedIndex + 1;
				}
			}
		}
		else if (allClear)
		{
			EnsureErrorNavigationPane().ShowCommentsLink();
			ShowBalloonHelp(default(BalloonPurpose));
		}
	}
}
