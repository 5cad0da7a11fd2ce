/*
 * Maps task and report types to click handlers, builds the reports list screen, copies the current
 * check's matched text into a FixData for fix building, and starts a full check run.
 * GetTaskHandler and GetReportHandler compare the type against known constants and give a null
 * handler when none matches; PopulateReportList calls GetReportHandler once per available report.
 * GetFixArrays reads the range arrays of the current check data model, copies their text into
 * string arrays, then hands the FixData to Fix several times, switching the arrTextFromRanges slot
 * before each call. reviewTextToolStripMenuItem_Click checks document state, asks about comments,
 * then awaits GenerateList; RunAllTests awaits that method and then records endTime.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.WD;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Reports;
using TorvoTor.PerfectIt.DataTypes.Reports;
using TorvoTor.PerfectIt.DataTypes.Tasks;
using LanguageExt;
using PerfectIt.DataTypes;
using PerfectIt.Models;
using TracerAttributes;
namespace PerfectIt
{
	[TraceOn(TraceTarget.Private)]
	public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
	{
		/// <summary>
		/// Handle additional tasks.
		/// </summary>
		private EventHandler GetTaskHandler(TaskType type)
		{
			// The checks run in order and the first match wins; a type that matches none falls
			// through to a null handler.
			if (type == TaskTypes.AcceptTrackedChanges)
			{
				return AcceptAllRevisions_Click;
			}

			if (type == TaskTypes.ClearDocumentProperties)
			{
				return DeleteDocumentProperties_Click;
			}

			if (type == TaskTypes.RemoveCommentBoxes)
			{
				return DeleteComments_Click;
			}

			if (type == TaskTypes.RemoveSpacesAtEndOfParagraphs)
			{
				// This entry is an inline handler rather than a named method: it calls
				// TwoSpacesToOne(true), refreshes on the UI thread, and sends any exception to the
				// error form with the clicked sender x.
				return (x, m) =>
				{
					try
					{
						TwoSpacesToOne(true);
						RefreshOnUiThread();
					}
					catch (Exception ex)
					{
						// The cursor is reset before the error form opens so the dialog is not
						// shown under a busy cursor; the finally block resets it again on the
						// success path.
						Cursor.Current = Cursors.Default;
						ShowErrorFormWithException(ex, x, true, () => { });
					}
					finally
					{
						Cursor.Current = Cursors.Default;
					}
				};
			}

			if (type == TaskTypes.RemoveSpacesBeforePunctuation)
			{
				return RemoveSpaceBeforePunctuation_Click;
			}

			if (type == TaskTypes.TwoSpacesToOne)
			{
				return TwoSpacesToOne_Click;
			}

			if (type == TaskTypes.UpdateCrossReferences)
			{
				return UpdateFields_Click;
			}

			if (type == TaskTypes.UpdateToc)
			{
				return UpdateTableOfContents_Click;
			}

			return default(EventHandler);
		}

		/// <summary>
		/// Create menu for reports
		/// </summary>
		private void PopulateReportList()
		{
			// Results are stored while CurrentCheck still names the previous check; the next line
			// switches it to Reports.
			StoreCheckResults(Model.GetCurrentCheckData(), Model.GetCurrentFixData());
			Model.CurrentCheck = CheckTypes.Reports;
			// With the results count cleared, GetFixArrays returns its default FixData while the
			// Reports view is current.
			Model.GetCurrentCheckDataModel().arrResultsCount = default;
			Model.PointInFunctionOnScreen = 0;
			EnsureTaskListContainerPane().MainListBox.Items.Clear();

			MakeScreen(CurrentViews.Reports);

			Refresh();

			SetListItemHeights();

			issueInfo = issueInfo.With("Other Reports");

			CheckDetailsHolder.PopulateControls(issueInfo);

			endTime = DateTime.Now;

			listBoxProperties = new MyListBoxProperties();

			var reports = FeaturesService.AvailableReports;
			// One row with one column per report; column i holds the name of the report added as
			// list item i below.
			listBoxProperties.arrListBoxCurrentText = new string[1,reports.Count];
			for (var i = 0; i < reports.Count; i++)
			{
				listBoxProperties.arrListBoxCurrentText[0, i] = reports[i].DisplayName.Value;
			}

			for (var i = 0; i < reports.Count; i++)
			{
				// Each report becomes an amber Report item whose click handler comes from
				// GetReportHandler, so a report type it does not know gets a null handler.
				AddOrReplaceErrorItem(EnsureTaskListContainerPane().MainListBox, reports[i].DisplayName.Value, TrafficLight.Amber, ErrorType.Report, AddOrReplace.Add,
					listBoxProperties, true, 0, GetReportHandler(reports[i]));
			}

			AdditionalTasksListboxVisible();

			// Teardown for the reports screen: progress is reset, the pane is re-enabled, the wait
			// form is hidden through uiDispatcher and Word screen updating is turned back on.
			waitForm.ResetProgress();
			Enabled = true;
			waitForm.InstructionText = string.Empty;

			uiDispatcher.Invoke(waitForm.Hide);
			wordApplication.ScreenUpdating = true;
			//We don't know if the user had pressed something to change the cursor whilst the first form was displayed, so we set
			//back to default to be on the safe side.
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Handle report details.
		/// </summary>
		private EventHandler GetReportHandler(ReportType type)
		{
			if (type == ReportTypes.ChangesReport)
			{
				return ShowLogSummary_Click;
			}

			if (type == ReportTypes.TableOfAbbreviations)
			{
				return GenerateAbbreviationTableClick;
			}

			if (type == ReportTypes.TextInComments)
			{
				return CompileTextInComments_Click;
			}

			return default(EventHandler);
		}

		public FixData GetFixArrays()
		{
			var fix = new Fix(SpellingService, Logger);

			var fixData = new FixData();

			// Null or empty result counts mean there is nothing to fix, so the method returns the
			// default FixData before touching any range arrays.
			if (Model.GetCurrentCheckDataModel().arrResultsCount == null || Model.GetCurrentCheckDataModel().arrResultsCount.Length <= 0) return default(FixData);
			fixData.DraftData.CappedPhrases = Model.CommonCheckData.strPhrasesInCaps;
			fixData.arrCountResults = Model.GetCurrentCheckDataModel().arrResultsCount;
			fixData.arrStringResults = Model.GetCurrentCheckDataModel().arrResultsString;
			fixData.arrCountResultsClassic = Model.GetCurrentCheckDataModel().arrCountResultsClassic;
			fixData.TestType = Model.CurrentCheck;

			// Capitalisation checks also get the whole document text in DraftData.Text.
			if (Model.CurrentCheck == CheckTypes.CapOfHeadings || Model.CurrentCheck == CheckTypes.CapInTbls)
				fixData.DraftData.Text = Model.docRange.Text; // big fix for phrases in caps
			// Sizes come from upper bounds plus one; for example, arrMainMatches with upper bounds
			// 2 and 4 gives 3 by 5 arrays. The extra main arrays use the same main-match size.
			fixData.arrMainTextFromRanges = new string[Model.GetCurrentCheckDataModel().arrMainMatches.GetUpperBound(0) + 1,
				Model.GetCurrentCheckDataModel().arrMainMatches.GetUpperBound(1) + 1];
			fixData.arrExtraMainTextFromRanges = new string[Model.GetCurrentCheckDataModel().arrMainMatches.GetUpperBound(0) + 1,
				Model.GetCurrentCheckDataModel().arrMainMatches.GetUpperBound(1) + 1];
			if (Model.GetCurrentCheckDataModel().arrReverseRanges != null)
			{
				fixData.arrReverseTextFromRanges = new string[Model.GetCurrentCheckDataModel().arrReverseRanges.GetUpperBound(0) + 1,
					Model.GetCurrentCheckDataModel().arrReverseRanges.GetUpperBound(1) + 1];
				fixData.arrExtraReverseTextFromRanges = new string[Model.GetCurrentCheckDataModel().arrReverseRanges.GetUpperBound(0) + 1,
					Model.GetCurrentCheckDataModel().arrReverseRanges.GetUpperBound(1) + 1];
			}

			// For each row i, column 0 of arrResultsCount gives the number of main matches; with
			// arrResultsCount[1,0] = 3, columns 0 to 2 of row 1 are copied. Columns past the
			// bounds of arrMainMatches, null ranges and empty text are skipped and stay null.
			for (var i = 0; i <= Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0); i++)
			{
				for (var j = 0; j < Model.GetCurrentCheckDataModel().arrResultsCount[i, 0]; j++)
				{
					if (j > Model.GetCurrentCheckDataModel().arrMainMatches.GetUpperBound(1)) continue;
					if (Model.GetCurrentCheckDataModel().arrMainMatches[i, j] == null) continue;
					if (string.IsNullOrEmpty(Model.GetCurrentCheckDataModel().arrMainMatches[i, j].Text)) continue;
					fixData.arrMainTextFromRanges[i, j] = string.Copy(Model.GetCurrentCheckDataModel().arrMainMatches[i, j].Text);
					if (Model.CurrentCheck == CheckTypes.Wildcards)
					{
						if (fixData.arrMainTextFromRanges[i, j].Length < 250)
						{
							var tempWildcardFr = new WildcardFR(FeaturesService, SpellingService, Logger, StyleService);
							tempWildcardFr.docTesting = Model.docTesting;
						}
					}
				}
			}

			// Reverse text is copied only when reverse ranges exist, using column 1 of
			// arrResultsCount as the count for each row.
			if (Model.GetCurrentCheckDataModel().arrReverseRanges != null)
			{
				for (var i = 0; i <= Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0); i++)
				{
					for (var j = 0; j < Model.GetCurrentCheckDataModel().arrResultsCount[i, 1]; j++)
					{
						if (Model.GetCurrentCheckDataModel().arrReverseRanges[i, j] == null) continue;
						if (!string.IsNullOrEmpty(Model.GetCurrentCheckDataModel().arrReverseRanges[i, j].Text))
							fixData.arrReverseTextFromRanges[i, j] =
								Model.GetCurrentCheckDataModel().arrReverseRanges[i, j].Text;
					}
				}
			}

			// Extra matches are counted by arrExtraCountResults and written into arrays sized from
			// arrMainMatches.
			for (var i = 0; i <= Model.GetCurrentCheckDataModel().arrExtraCountResults.GetUpperBound(0); i++)
			{
				for (var j = 0; j < Model.GetCurrentCheckDataModel().arrExtraCountResults[i, 0]; j++)
				{
					if (!string.IsNullOrEmpty(Model.GetCurrentCheckDataModel().arrExtraMainMatches[i, j].Text))
						fixData.arrExtraMainTextFromRanges[i, j] =
							Model.GetCurrentCheckDataModel().arrExtraMainMatches[i, j].Text;
				}
			}

			if (Model.GetCurrentCheckDataModel().arrReverseRanges != null)
			{
				for (var i = 0; i <= Model.GetCurrentCheckDataModel().arrExtraCountResults.GetUpperBound(0); i++)
				{
					for (var j = 0; j < Model.GetCurrentCheckDataModel().arrExtraCountResults[i, 1]; j++)
					{
						if (!string.IsNullOrEmpty(Model.GetCurrentCheckDataModel().arrExtraReverseRanges[i, j].Text))
							fixData.arrExtraReverseTextFromRanges[i, j] =
								Model.GetCurrentCheckDataModel().arrExtraReverseRanges[i, j].Text;
					}
				}
			}

			// arrTextFromRanges is the slot set before each BuildFixArray call to choose which
			// text array that call works from, so each assignment must come right before its call.
			fixData.arrTextFromRanges = fixData.arrMainTextFromRanges;
			fixData.oStyle = Model.GetCurrentCheckDataModel().StyleResults;
			fixData.arrMainFixArray = fix.BuildFixArray(fixData);
			fixData.arrMainOptionButton =
				fix.BuildOptionButtonArray(fixData, fixData.arrMainFixArray);
			fixData.arrTextFromRanges = fixData.arrExtraMainTextFromRanges;
			fixData.arrExtraMainFixArray = fix.BuildFixArray(fixData);

			if (Model.GetCurrentCheckDataModel().arrReverseRanges != null)
			{
				fixData.arrTextFromRanges = fixData.arrReverseTextFromRanges;
				// Reverse builds pass 1 as the extra argument to both BuildFixArray and
				// BuildOptionButtonArray.
				fixData.arrReverseFixArray = fix.BuildFixArray(fixData, 1);
				fixData.arrReverseOptionButton =
					fix.BuildOptionButtonArray(fixData, fixData.arrReverseFixArray, 1);
				fixData.arrTextFromRanges = fixData.arrExtraReverseTextFromRanges;
				fixData.arrExtraReverseFixArray = fix.BuildFixArray(fixData, 1);
			}
			else
			{
				// Without reverse ranges, reverse text, fix and option arrays are built from the
				// main text instead of being left unset; the extra reverse fix array is not built
				// on this path.
				fixData.arrTextFromRanges = fixData.arrMainTextFromRanges;
				fixData.arrReverseTextFromRanges = fixData.arrMainTextFromRanges;
				fixData.arrReverseFixArray = fix.BuildFixArray(fixData);
				fixData.arrReverseOptionButton =
					fix.BuildOptionButtonArray(fixData, fixData.arrReverseFixArray);
			}

			// Descriptions for the current test type are stored on the model for display alongside
			// the fixes.
			Model.arrObjectsToDisplay = fix.DescriptionToDisplay(fixData.TestType);

			return fixData;
		}

		public async Task reviewTextToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// An empty document body stops the run unless wdFile is set; then only a No answer
				// to the save prompt stops here, and Yes carries on.
				if (string.IsNullOrEmpty(Model.docFinal.Range().Text))
				{
					if (Model.wdFile)
					{
						// Prompt the user to save the current document file
						var result = MessageBox.Show(
							string.Concat(
								"This document is unsaved. Please save the document as a file in order to use PerfectIt. Would you like to save the file now?"),
							"PerfectIt", MessageBoxButtons.YesNo,
							MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

						// Cancel this sub
						if (result == DialogResult.No)
						{
							return;
						}
					}
					else
					{
						// Cancel this sub
						return;
					}
				}
				// Hide the Go to...View button until we know if the Demo is available
				issueInfo = issueInfo.With(null, null,
					(Option<string>)null); /* Go to...View button is not visible*/

				// The manual issues button on the home tab is hidden for the run.
				var taskPaneControl = (PerfectItControl)Control;
				taskPaneControl.HomeTabMain.btnManualIssues.Visible = false;
				var wdApplication = (AddinExpress.WD.ADXWDApplication) AddinModule.CurrentInstance.Word;

				// Every run starts with all results selected and abbreviations not ignored.
				MainForm.rdoAllResults.Checked = true;
				MainForm.cbzIgnoreAbbrev.Checked = false;

				// The prompt appears only while the setting is false; Yes stores true so later
				// runs skip it, No keeps false, Abort cancels the run, and any other result leaves
				// the setting as it was.
				if (Model.settingsStore.IgnoreTextInComments == false)
				{
					const string titleText = "Ignore Text in Comments";
					const string instructionText = "Ignore text in comments";
					const string contentText = "Do you want PerfectIt to ignore text in comments?";
					var instructionBox = new InstructionBox(contentText, instructionText, titleText, PerfectItIcon);
					var result = (InstructionBox.dlgResult)instructionBox.ShowDialog();

					if (result == InstructionBox.dlgResult.No)
						Model.settingsStore.IgnoreTextInComments = false;
					else if (result == InstructionBox.dlgResult.Yes)
						Model.settingsStore.IgnoreTextInComments = true;
					else if (result == InstructionBox.dlgResult.Abort)
						return; //cancel
				}

				traceLogger.Info("SetUiState Idle");
				SetUiState(UiState.Idle);

				// A non-empty Word selection is collapsed before the list is generated.
				if (wdApplication.Selection != null && wdApplication.Selection.Range.Text.Length > 0)
					wdApplication.Selection.Collapse();

				// When GenerateList reports failure, the method logs and returns with the UI left
				// in the Idle state rather than Listing.
				if (!await GenerateList())
				{
					Debug.Print(string.Concat(e?.ToString(), " perfectit.vb Ln 433"));
					traceLogger.Error($"Generate list returned false");
					return;
				}
				traceLogger.Info("SetUiState Listing");
				SetUiState(UiState.Listing);
			}
			catch (Exception ex)
			{
				traceLogger.Fatal(ex.Message);
				// The exception is logged and rethrown to the caller that awaits the run.
				throw;
			}
		}

		public async Task RunAllTests()
		{
			// The run is awaited, so endTime is set when the check finishes.
			await reviewTextToolStripMenuItem_Click(null, null);

			endTime = DateTime.Now;
		}
	}
}
