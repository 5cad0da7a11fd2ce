/*
 * Stores a finished check's gathered data, sections and test data in the pane's Model. When there
 * is something to show, it builds range arrays and fix arrays and logs any failure, bringing up an
 * error form where needed. It then appends multi-document detail text or, when nothing was found,
 * sets the issue description and progress, and finally shows the first group. The
 * abbreviation-table path runs through GenerateAbbreviationTable_Click: it loads the document and
 * calls GenerateAbbreviationTable, which caches acronym data in Model.CommonCheckData, runs the
 * check off the UI thread and returns its regex pattern as the report text.
 * MoveToNextCheckAndProcessAsync advances to the next check and keeps processing.
 */
using AddinExpress.WD;
using TorvoTor.Controls.Helpers;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Abbreviations;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;
using LanguageExt;
using PerfectIt.Helpers;
using PerfectIt.Models;
using PerfectIt.MultiDoc;
using PerfectIt.Properties;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PerfectIt
{
	public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
	{
		/// <summary>
		/// Writes all three parts of testResults into Model before any UI work; the later steps
		/// read them back through Model.GetCurrentCheckDataModel and Model.GetCurrentCheckData, so
		/// these first statements must run in this order.
		/// </summary>
		private async Task ShowResultsAndUpdateModel((GatherData GatherData, SectionsData Sections, TestData CheckData) testResults)
		{
			Model.CurrentGatherData = testResults.GatherData;
			Model.Sections = testResults.Sections;
			Model.CommonCheckData = testResults.CheckData.ToCommonCheckDataModel();
			// Check data is keyed by the check type's id, so AddOrUpdate replaces any earlier
			// entry for the same check.
			Model.CheckData.AddOrUpdate(testResults.CheckData.TestType.Id, testResults.CheckData.ToCheckDataModel());
			Model.GetCurrentCheckDataModel().UpdateFromTestData(Model.GetCurrentCheckData().ClearResultsIfEmpty());
			// flag records whether the results branch ran; if it stays false, the "nothing found"
			// description and progress are set further down.
			bool flag = false;
			ProgressUpdateService.ResetProgressTracking();
			bool isCommentsOrWildcards = Model.CurrentCheck == CheckTypes.EditorialComments || Model.CurrentCheck == CheckTypes.Wildcards;
			// GetUpperBound(0) is -1 for an empty first dimension, so a count array with one row
			// (bound 0) enters. Editorial comments and wildcards enter even with no counts.
			if (isCommentsOrWildcards || (Model.GetCurrentCheckDataModel().arrResultsCount != null && Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) > -1))
			{
				flag = true;
				Ranges ranges = new Ranges(FeaturesService, SpellingService, Logger, StyleService, wordApplication, currentPage, Model.docTesting)
				{
					blnHitError = false
				};
				// Progress from Ranges goes to the tracker that was reset just above.
				ranges.UpdateForm += ProgressUpdateService.TrackProgress;
				ranges.oPrefs = PreferencesService;
				ranges.oStyle = Model.GetCurrentCheckDataModel().StyleResults;
				// Quote ranges to skip are applied to Sections before GetRangeArrays reads
				// Model.Sections.
				Model.Sections = Model.Sections.UpdateQuoteRanges(Model.QuoteRangesToSkip);
				bool isError = false;
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					CheckType currentCheck = Model.CurrentCheck;
					// The range arrays replace the check data stored earlier under the same check
					// id.
					Model.CheckData.AddOrUpdate(currentCheck.Id, ranges.GetRangeArrays(featuresService, Model.CurrentStyle, currentCheck, Model.CommonCheckData, Model.GetCurrentCheckDataModel(), Model.CurrentGatherData.arrExpectedParaTypes, Model.Sections, Model.blnSelectionSearch, documentName, Model.GetCurrentCheckDataModel().RegexPattern, documentText));
					RecordMultiDocResults();
				}
				catch (Exception ex)
				{
					// A thrown exception is logged as critical and sets isError, which abandons
					// this check below.
					string errorMessage = ErrorInfo(StringResources.GetString(564408846));
					Logger.LogCritical(errorMessage, ex.Message + ex.StackTrace);
					isError = true;
				}
				// A hit error reported by Ranges is only logged at debug level; a thrown
				// exception that set isError still stops the check.
				bool blnHitError = ranges.blnHitError;
				if (blnHitError)
				{
					string errorMessage = ErrorInfo(StringResources.GetString(564438174));
					Logger.LogDebug(errorMessage);
				}
				// The error form resumes with MoveToNextCheckAndProcessAsync, and the return skips
				// fix data, multi-doc text and the listbox reset below.
				if (isError)
				{
					ShowErrorFormAndContinue(Logger.ToText(), true, async delegate
					{
						await MoveToNextCheckAndProcessAsync();
					});
					return;
				}
				// Fix arrays are built whenever a result count array exists, even an empty one.
				bool flag2 = Model.GetCurrentCheckDataModel().arrResultsCount != null;
				if (flag2)
				{
					isError = false;
					try
					{
						Model.GetCurrentCheckDataModel().FixData = GetFixArrays();
						bool flag5 = Model.GetCurrentFixData() != null;
						if (flag5)
						{
							// Adds the fix data's preventDuplicates to the value in
							// CommonCheckData, which was rebuilt from testResults at the start of
							// this method.
							Model.CommonCheckData.preventDuplicates += Model.GetCurrentFixData().preventDuplicates;
						}
					}
					catch (Exception ex)
					{
						string errorMessage = ErrorInfo(StringResources.GetString(564438387));
						Logger.LogCritical(errorMessage, ex.Message + ex.StackTrace);
						isError = true;
					}
					bool flag6 = Model.GetCurrentFixData() != null;
					if (flag6)
					{
						// Unlike the range step, a hit error in the fix data counts as an error
						// and brings up the error form.
						bool fixHitError = Model.GetCurrentFixData().blnHitError;
						if (fixHitError)
						{
							string errorMessage = ErrorInfo(StringResources.GetString(564438372));
							Logger.LogDebug(errorMessage);
							isError = true;
						}
					}
					if (isError)
					{
						// Unlike the range error above, execution carries on after this form, and
						// the form resumes through RefreshOnUiThread.
						ShowErrorFormAndContinue(Logger.ToText(), true, RefreshOnUiThread);
					}
				}
				// In multi-document mode with the Error test type, a document whose result count
				// array is missing or empty gets the same resource string appended to its detail
				// text.
				if (Settings.Default.MultiDoc)
				{
					bool flag7 = multiDocSettings.TestType != MultiDocTestType.Error;
					if (!flag7)
					{
						bool flag8 = Model.GetCurrentCheckDataModel().arrResultsCount != null;
						if (flag8)
						{
							bool flag9 = Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) < 0;
							if (flag9)
							{
								SetDetailText(GetDetailText() + StringResources.GetString(564438329));
							}
						}
						else
						{
							SetDetailText(GetDetailText() + StringResources.GetString(564438329));
						}
					}
				}
			}
			else if (Settings.Default.MultiDoc)
			{
				bool flag10 = multiDocSettings.TestType == MultiDocTestType.Error;
				if (flag10)
				{
					SetDetailText(GetDetailText() + StringResources.GetString(564438329));
				}
			}
			// All four list-box property objects are recreated, so list state from the previous
			// check is dropped before the first group is shown.
			mainListBoxProperties = new MyListBoxProperties();
			extraMainListBoxProperties = new MyListBoxProperties();
			reverseListBoxProperties = new MyListBoxProperties();
			checkListProperties = new MyListBoxProperties();
			if (!flag)
			{
				ProgressUpdateService.TrackProgress(0, 0, 0, 40);
				string text = this.issueInfo.DescriptionOfIssue;
				// If the wait form's first control does not already contain a given resource
				// string, the message is chosen by check type. Otherwise a fixed message is used.
				bool flag11 = ((Control)waitForm).Controls[0].Text.IndexOf(StringResources.GetString(564438320)) == -1;
				if (flag11)
				{
					// For preferred spelling, warning words and confused words, the message
					// depends on whether the style has any find/replace row with a non-empty first
					// column.
					bool flag12 = this.Model.CurrentCheck == CheckTypes.PreferredSpelling || this.Model.CurrentCheck == CheckTypes.WarningWords || this.Model.CurrentCheck == CheckTypes.ConfusedWords;
					if (flag12)
					{
						bool flag13 = false;
						bool flag14 = this.Model.GetCurrentCheckDataModel().StyleResults != null;
						if (flag14)
						{
							bool flag15 = this.Model.GetCurrentCheckDataModel().StyleResults.FindReplace != null;
							if (flag15)
							{
								// Stops at the first row whose column 0 is non-empty. For example,
								// with rows ("", a) and ("colour", b), the loop ends at i = 1 with
								// flag13 true.
								for (int i = 0; i <= this.Model.GetCurrentCheckDataModel().StyleResults.FindReplace.GetUpperBound(0); i++)
								{
									bool flag16 = !string.IsNullOrEmpty(this.Model.GetCurrentCheckDataModel().StyleResults.FindReplace[i, 0]);
									if (flag16)
									{
										flag13 = true;
										break;
									}
								}
							}
							else
							{
								flag13 = false;
							}
						}
						else
						{
							flag13 = false;
						}
						bool flag17 = flag13;
						if (flag17)
						{
							text = StringResources.GetString(564438286);
						}
						else
						{
							text = StringResources.GetString(564438308);
						}
					}
					else
					{
						text = StringResources.GetString(564438286);
					}
				}
				else
				{
					text = StringResources.GetString(564438514);
				}
				// Only the description text is passed. The other With arguments are null or
				// default.
				this.issueInfo = this.issueInfo.With(null, text, default(Option<string>?), default(Option<DetailedExplanationViewModel>?), default(bool?));
				this.CheckDetailsHolder.PopulateControls(this.issueInfo);

				// Progress is computed for the current check with both inner counts at zero.
				int num = ProgressHelper.CalculateProgress(this.Model.SelectedChecks, this.Model.CurrentCheck, 0, 0);
				this.EnsureTaskListContainerPane().ProgressBarCheck.Value = num;
				this.ThrottleDelay(600);
			}
			// Reset to -1 before the first group is shown; MoveToNextCheckAndProcessAsync resets
			// it the same way.
			Model.PointInFunctionOnScreen = -1;
			await InvokeSafelyAsync(ShowFirstGroupAsync);
		}

		/// <summary>
		/// Returns the check's regex pattern as report text. It returns empty when the style has no
		/// results for AbbrevWithoutDefinitions, when the check sets no pattern, or when an
		/// exception shows the failure message.
		/// </summary>
		public async Task<string> GenerateAbbreviationTable()
		{
			Cursor.Current = Cursors.WaitCursor;
			string regexPattern = string.Empty;
			try
			{
				AbbrevTableContext context = new AbbrevTableContext
				{
					Owner = this,
					Gathered = new GatherData { DocumentText = documentText },
					TestInput = new TestData { TestType = CheckTypes.GenerateAbbrevTable, CheckRunType = CheckRunTypes.SingleFile }
				};
				// If None, the method returns empty at once and the wait cursor set above is left
				// in place.
				Option<StyleResults> styleResults = StyleService.GetStyleResultsForCheck(Model.CurrentStyle, CheckTypes.AbbrevWithoutDefinitions);
				if (styleResults.IsSome)
				{
					// The IfNone throw cannot run here, because IsSome was checked first.
					context.TestInput.StyleResults = styleResults.IfNone(() => throw new Exception(StringResources.GetString(564438493)));
				}
				else
				{
					return string.Empty;
				}
				int[,] abbrevCounts = new int[2, 2];
				string[,] acronymList = new string[1, 1];
				AbbreviationsBase abbreviations = new AbbreviationsBase(CheckType.Empty);
				((PerfectItTest)abbreviations).InputText = documentText;
				// docTextForRegex takes lastFileName when it is set, otherwise the document text.
				abbreviations.docTextForRegex = !string.IsNullOrEmpty(lastFileName) ? lastFileName : documentText;
				abbreviations.blnHitError = false;
				((PerfectItTest)abbreviations).StyleData = context.TestInput.StyleResults;
				// The acronym list is computed only when CommonCheckData has none yet; a non-empty
				// cached list is reused.
				if (string.IsNullOrEmpty(Model.CommonCheckData.ListOfAllAcronyms))
				{
					abbreviations.GetInitialList(ref acronymList, ref abbrevCounts, CheckId.GenerateAbbrevTable);
					Model.CommonCheckData.ListOfAllAcronyms = abbreviations.ListOfAllAcronyms;
				}
				// Definitions are recomputed when the cached array is null or has exactly one
				// element.
				if (Model.CommonCheckData.arrAcronymDefinitions == null || Model.CommonCheckData.arrAcronymDefinitions.Length == 1)
				{
					abbreviations.AcronymsSentenceMethod();
					Model.CommonCheckData.arrAcronymDefinitions = abbreviations.arrAcronymMatches;
				}
				context.TestInput.ListOfAllAcronyms = Model.CommonCheckData.ListOfAllAcronyms;
				context.TestInput.arrAcronymDefinitions = Model.CommonCheckData.arrAcronymDefinitions;
				context.TestInput.Sentences = Model.CommonCheckData.Sentences;
				context.Gathered.arrExpectedParaTypes = Model.CurrentGatherData.arrExpectedParaTypes;
				context.Gathered.arrStrFirstWordsSplit = Model.CurrentGatherData.arrStrFirstWordsSplit;
				// The check runs on a thread-pool thread through Task.Run. The Model updates that
				// follow run after it completes.
				TestData testResult = await Task.Run(new Func<TestData>(context.RunCheckTest));
				// CommonCheckData is replaced from the result, so the cached acronym data now
				// comes from testResult.
				Model.CommonCheckData = testResult.ToCommonCheckDataModel();
				Model.GetCurrentCheckDataModel().UpdateFromTestData(context.TestInput);
				waitForm.ResetProgress();
				uiDispatcher.Invoke(new Action(EnableAndHideWait));
				if (!string.IsNullOrEmpty(context.TestInput.RegexPattern))
				{
					regexPattern = context.TestInput.RegexPattern;
				}
				Cursor.Current = Cursors.Default;
			}
			catch (Exception)
			{
				// Any failure shows a message box and hides the wait form. regexPattern is then
				// still empty unless it was set before the failure.
				DialogHelper.ShowBox(this, StringResources.GetString(564442108), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
				uiDispatcher.Invoke(new Action(((Control)waitForm).Hide));
			}
			return regexPattern;
		}

		/// <summary>
		/// async void: exceptions from RefreshAsync are not observed by any caller.
		/// </summary>
		private async void RefreshAfterCheckSelection()
		{
			await RefreshAsync();
		}

		internal async void GenerateAbbreviationTable_Click(object sender, EventArgs e)
		{
			try
			{
				// Check ids of 57 and above are sent to GenerateAbbreviationTableClick instead of
				// building the table here.
				if ((int)Model.CurrentCheck.Id < 57)
				{
					// wordApplication is rebuilt around WordAppObj on every click of this path.
					wordApplication = new TorvoTor.PerfectIt.Interop.Word.Application(WordAppObj as Microsoft.Office.Interop.Word.Application);
					bool canRun = CheckPreconditions();
					if (canRun)
					{
						AbbrevTableResult tableResult = new AbbrevTableResult { owner = this };
						// The autosave flag is set only around LoadAsync and cleared before the
						// table is generated.
						SetAutosaveFlag(true);
						Model.cycleAllTests = false;
						await LoadAsync();
						SetAutosaveFlag(false);
						tableResult.reportText = await GenerateAbbreviationTable();
						if ((int)Model.CurrentCheck.Id < 57)
						{
							uiDispatcher.Invoke(new Action(ResetCurrentCheck));
						}
						// An empty report, from missing style results, a failure or no pattern,
						// shows a message instead of the report.
						if (string.IsNullOrEmpty(tableResult.reportText))
						{
							DialogHelper.ShowBox(this, StringResources.GetString(564442010), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
						}
						else
						{
							uiDispatcher.Invoke(new Action(tableResult.ShowReport));
						}
					}
					// Screen updating is turned back on whether or not the preconditions passed.
					wordApplication.ScreenUpdating = true;
				}
				else
				{
					GenerateAbbreviationTableClick(sender, e);
				}
			}
			catch (Exception ex)
			{
				// On an error, shows the error form with a no-op continuation, clears the autosave
				// flag and tries to restore screen updating. A failure there is swallowed, for
				// example when wordApplication was never assigned.
				ShowErrorFormWithException(ex, sender, true, () => { });
				SetAutosaveFlag(false);
				try
				{
					wordApplication.ScreenUpdating = true;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Updates the fix-all buttons for the check being left and resets the on-screen position.
		/// It then advances and processes the remaining checks; this is the continuation used when
		/// building ranges fails.
		/// </summary>
		private async Task MoveToNextCheckAndProcessAsync()
		{
			UpdateFixAllButtons(Model.CurrentCheck);
			Model.PointInFunctionOnScreen = -1;
			MoveToNextCheck();
			await ProcessChecksAsync();
		}
	}
}
