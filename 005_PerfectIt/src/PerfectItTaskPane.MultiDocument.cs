/*
 * Runs a batch test over every file in the multi-document settings. For each file it resets the
 * model, opens the document in Word (except in Dynamic mode), runs the path chosen by the test
 * type and appends progress to the detail text. It then rewrites the log file, saves preferences
 * into a directory named by the run's start time, and closes the tested document. Dynamic mode
 * passes each path to CheckRunner2, which adds to one shared result collection and markup writer;
 * the collection is exported as JSON after the loop.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using AddinExpress.WD;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Interop.Word;
using PerfectIt.Helpers;
using PerfectIt.Models;
using PerfectIt.MultiDoc;
using PerfectIt.MultiDoc.Results;
using Word = TorvoTor.PerfectIt.Interop.Word;

namespace PerfectIt
{
	public partial class PerfectItTaskPane : ADXWordTaskPane, global::ITaskPaneHost
	{
		private async Task MultiDocOpenAndCheckFiles(EventArgs e)
		{
			string multidoctestlogfile = FileHelper.FullFilePath("perfectitmultidoctestlog.txt");
			this.wordApplication = new Word.Application(WordAppObj as Microsoft.Office.Interop.Word.Application);
			try
			{
				// Frees the active window before the batch starts; any failure, such as no
				// document being open, is ignored.
				wordApplication.ActiveDocument.Close(WdSaveOptions.wdDoNotSaveChanges);
			}
			catch (Exception) { }
			if (multiDocSettings.TestType == MultiDocTestType.Gather)
			{
				SetDetailText("writing data to Excel");
			}
			EntryCollection results = EntryCollection.CreateEmpty();
			// The timestamp is only minute-precise, so two runs started in the same minute share
			// this directory.
			string dirpath = Path.Combine(FileHelper.FullFilePath(string.Empty), DateTime.Now.ToString("yyMMdd_HHmm"));
			Directory.CreateDirectory(dirpath);
			// Outside Dynamic mode the writer targets a memory stream that is never read, so only
			// Dynamic mode produces gather.xlsx.
			Stream outpstream = new MemoryStream();
			if (multiDocSettings.TestType == MultiDocTestType.Dynamic)
			{
				outpstream = new FileStream(Path.Combine(dirpath, "gather.xlsx"), FileMode.Create, FileAccess.Write);
			}
			MarkupWriter resultWriter = new MarkupWriter(outpstream);

			// A COMException for one file is logged and the loop moves to the next file; any other
			// exception ends the whole run.
			foreach (string s in multiDocSettings.TestFiles())
			{
				try
				{
					MultiDocWriter.Clear();
					Model.ResetDocumentData();
					// The run's start (LoadAsync) takes the active document, the one opened here,
					// as the document under test.
					Model.docTesting = null;
					Model.docRange = null;
					if (multiDocSettings.TestType != MultiDocTestType.Dynamic)
					{
						wordApplication.Documents.Open(s);
						wordApplication.Activate();
						this.wordApplication.ActiveDocument.ActiveWindow.View.ShowParagraphs = true;
					}
					SetDetailText(GetDetailText() + s + "::");
					switch (multiDocSettings.TestType)
					{
						case MultiDocTestType.Fix:
							await ButtonRunCheckClick(e);
							break;
						case MultiDocTestType.Gather:
							SetDetailText(GetDetailText() + "&lt");
							await StartSpellCheck();
							break;
						case MultiDocTestType.Dynamic:
							// The returned collection replaces the one passed in, so results build
							// up across files for the JSON export.
							results = await CheckRunner2.RunAllChecks(this.Model, wordApplication, s, Model.SelectedChecks, results, resultWriter, dirpath, LicenseModel);
							break;
						case MultiDocTestType.Error:
							await this.StartAsync();
							break;
					}

					// Gather mode ends its entry without a line break; every other mode adds one.
					switch (multiDocSettings.TestType)
					{
						case MultiDocTestType.Gather:
							break;
						default:
							SetDetailText(GetDetailText() + "\r\n");
							break;
					}
					// The log is overwritten with the whole detail text after each file, so it
					// always shows progress up to the last finished file.
					var writer = new StreamWriter(multidoctestlogfile);
					using (var file = writer)
					{
						file.WriteLine(GetDetailText());
						file.Close();
					}
					// The file's name without its extension, e.g. "report.v2.docx" gives "report.v2"
					// (in Dynamic mode no document is opened here to take it from).
					var docname = Path.GetFileNameWithoutExtension(s);


					// Text-section preferences are passed as null when the current check has no
					// style results.
					MultiDocWriter.AddPreferences(DefinitionPreferences.FromProSettings(this.PreferencesService, this.Model.GetCurrentCheckDataModel().StyleResults?.TextSectionPreferences))
						.Save(
							docname,
							PreferencesService.CurrentStyle.ToString(),
							VersionHelper.VersionForLogs,
							dirpath);

					// docTesting is null if the run never set it; the resulting exception is
					// ignored.
					try
					{
						// ReSharper disable once PossibleNullReferenceException
						this.Model.docTesting.Close(WdSaveOptions.wdDoNotSaveChanges);
					}
					catch (Exception) { }
				}
				catch (System.Runtime.InteropServices.COMException ex)
				{
					Logger.LogDebug("Opening failed for another doc::: " + s, ex);
				}
			}

			outpstream.Close();
			if (multiDocSettings.TestType == MultiDocTestType.Dynamic)
			{
				JsonExporter.WriteJsonFile(dirpath, results);

			}

		}

		private async Task StartAsync()
		{
			this.Model.CurrentCheck = CheckType.Empty;
			this.Model.cycleAllTests = false;
			await LoadAsync();
			if (this.Model.GetCurrentCheckDataModel().arrResultsCount != null)
			{
				try
				{
					StringBuilder sb = new StringBuilder();
					for (int i = 1; i <= this.Model.CurrentGatherData.arrExpectedParaTypes.GetUpperBound(0); i++)
					{
						if (i <= this.Model.CurrentGatherData.arrParagraphStrings.GetUpperBound(0))
						{
							// Null entries are replaced with an empty string in the model's own
							// array, not only in the output.
							if (this.Model.CurrentGatherData.arrParagraphStrings[i] == null)
								this.Model.CurrentGatherData.arrParagraphStrings[i] = string.Empty;
							else 
							{
								// Only strings containing "&lt" or "&gt" are passed through
								// CleanUpParaText; others are written as they are.
								if (this.Model.CurrentGatherData.arrParagraphStrings[i].IndexOf("&lt") > -1 ||
								    this.Model.CurrentGatherData.arrParagraphStrings[i].IndexOf("&gt") > -1)
								{
									this.Model.CurrentGatherData.arrParagraphStrings[i] = TextAdjuster.CleanUpParaText(this.Model.CurrentGatherData.arrParagraphStrings[i], false);
								}
							}

							// Each line reads "document name::index::expected type::paragraph
							// text". Any exception discards the whole block.
							sb.Append(
								Convert.ToString(this.Model.docTesting.Name
								                 + "::" + i
								                 + "::" + this.Model.CurrentGatherData.arrExpectedParaTypes[i]
								                 + "::" + this.Model.CurrentGatherData.arrParagraphStrings[i] + "\r\n"));
						}
					}

					SetDetailText(GetDetailText() + sb.ToString());
					sb = null;
				}
				catch (Exception) { }
			}
			else
			{
				// With no result counts, the active document is recorded so the batch loop can
				// still close it afterwards.
				this.Model.docTesting = wordApplication.ActiveDocument;
			}

		}

		private async Task SelectCurrentResultAsync()
		{
			// SelectedIndex is negative when nothing is selected, which skips the selection.
			// Buttons and settings are still updated.
			int selectedIndex = EnsureTaskListContainerPane().ReverseListBox.SelectedIndex;
			if (selectedIndex >= 0)
			{
				// The row is the on-screen check position and the column is the list index. Empty
				// slots are skipped.
				if (this.Model.GetCurrentCheckDataModel().arrReverseRanges[this.Model.PointInFunctionOnScreen, selectedIndex] != null)
					this.Model.GetCurrentCheckDataModel().arrReverseRanges[this.Model.PointInFunctionOnScreen, selectedIndex].Select();
			}
			UpdateFixAllButtons(this.Model.CurrentCheck);
			await SaveSettingsAsync();
		}

		private void ShowReport(string reportText)
		{
			// After the report is shown, the current check's regex pattern is cleared, if a check
			// model exists.
			ReportDisplay reportDisplay = new ReportDisplay(reportText, StringResources.GetString(564405376));
			reportDisplay.Show();
			if (this.Model.GetCurrentCheckDataModel() != null)
				this.Model.GetCurrentCheckDataModel().RegexPattern = string.Empty;
		}
	}
}
