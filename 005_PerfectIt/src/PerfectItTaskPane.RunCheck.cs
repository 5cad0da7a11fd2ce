/*
 * Runs one proofreading check from the task pane and then sets up the editor checkboxes for the
 * current check. RunCheck stores the gathered and test data on Model, then skips straight to
 * presenting results for editorial-comment and wildcard checks that have no results. Otherwise it
 * builds a Ranges object, stores its range arrays in Model.CheckData, records multi-document
 * results and builds fix arrays. Exceptions in either phase are logged and returned as a Failure
 * carrying the logger's text. UpdateEditorButtons sets the captions and enabled state of the Fix
 * and Extra text checkboxes from the read-only state and the check's editor mode.
 */
using System.Linq;
using AddinExpress.WD;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;
using TorvoTor.PerfectIt.StyleSheetEditor.Helpers;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.Utilities;
using LanguageExt;
using PerfectIt.Helpers;
using PerfectIt.Models;
using PerfectIt.MultiDoc;
using PerfectIt.Properties;

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        #region | Processing methods |

        /// <summary>
        /// Model must be filled in first, because every later step reads the current check's data
        /// model through Model.GetCurrentCheckDataModel rather than through these parameters.
        /// </summary>
        private Either<TorvoTor.DataTypes.Failure, string> RunCheck(
            GatherData gatherData
            , TestData testData
            )
        {
            Model.CurrentGatherData = gatherData;
            Model.CommonCheckData = testData.ToCommonCheckDataModel();
            Model.GetCurrentCheckDataModel().UpdateFromTestData(testData.ClearResultsIfEmpty());
            // For these two checks an absent or empty result array ends the run early, so no
            // ranges are computed and no fix arrays are built.
            if (Model.CurrentCheck == CheckTypes.EditorialComments ||
                Model.CurrentCheck == CheckTypes.Wildcards)
            {
                if (Model.GetCurrentCheckDataModel().arrResultsCount == null)
                {
                    // In multi-document error mode, "No results" is appended to the detail text so
                    // the report still shows an entry for an empty check.
                    if (Settings.Default.MultiDoc)
                    {
                        if (multiDocSettings.TestType == MultiDocTestType.Error)
                        {
                            SetDetailText(GetDetailText() + "No results");
                        }
                    }
                    return TorvoTor.PerfectIt.Core.Checks.CheckRunner.PresentResults(Logger, Model.CurrentCheck,
                        Model.GetCurrentCheckData(), Model.GetCurrentFixData(), string.Empty);
                }

                // GetUpperBound(0) is -1 when the first dimension has length zero, so a 0-by-n
                // array takes this branch just like a null one.
                if (!(Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) > -1))
                {
                    if (Settings.Default.MultiDoc)
                    {
                        if (multiDocSettings.TestType == MultiDocTestType.Error)
                        {
                            SetDetailText(GetDetailText() + "No results");
                        }
                    }
                    return TorvoTor.PerfectIt.Core.Checks.CheckRunner.PresentResults(Logger, Model.CurrentCheck,
                        Model.GetCurrentCheckData(), Model.GetCurrentFixData(), string.Empty);
                }
            }

            // Records an exception from the range phase; the return is deferred so the hit-error
            // note below is still logged.
            var blnError = false;

            // A new Ranges object is built for every run, and its error flag, progress handler,
            // preferences and style results are set before GetRangeArrays is called.
            var oRanges = new Ranges(FeaturesService, SpellingService, Logger, StyleService, wordApplication, currentPage, Model.docTesting);

            oRanges.blnHitError = false;

            oRanges.UpdateForm +=
                ProgressUpdateService.TrackProgress;

            oRanges.oPrefs = PreferencesService;

            oRanges.oStyle = Model.GetCurrentCheckDataModel().StyleResults;

            // Quote ranges to skip are merged into the sections before those sections are passed
            // to GetRangeArrays.
            Model.Sections = Model.Sections.UpdateQuoteRanges(Model.QuoteRangesToSkip);

            try
            {
                var tmpCheckType = Model.CurrentCheck;
                // The arrays are stored under the check's Id, which replaces any earlier entry for
                // the same check.
                Model.CheckData.AddOrUpdate(tmpCheckType.Id,
                    oRanges.GetRangeArrays(
                        featuresService,
                        Model.CurrentStyle,
                        tmpCheckType,
                        Model.CommonCheckData,
                        Model.GetCurrentCheckDataModel(),
                        Model.CurrentGatherData.arrExpectedParaTypes,
                        Model.Sections,
                        Model.blnSelectionSearch,
                        documentName,
                        Model.GetCurrentCheckDataModel().RegexPattern,
                        documentText
                    ));

                // This runs inside the try block, so an exception while writing multi-document
                // results also fails the run.
                RecordMultiDocResults();
            } catch (System.Exception expCheck)
            {
                var strCheck = ErrorInfo(". . . 001, strErrorName=");
                Logger.LogCritical(strCheck,
                    expCheck.Message + expCheck.StackTrace);
                blnError = true;
            }

            // A hit error in the range phase is only logged at debug level and does not fail the
            // run on its own.
            if (oRanges.blnHitError)
            {
                var strError = ErrorInfo(". . . 001" + "\t" + "atHitError:" + "\t" + "2. RangeArrays returned");
                Logger.LogDebug(strError);
            }

            if (blnError)
            {
                // The failure text is everything the logger has gathered so far, including the
                // critical entry just written.
                return new TorvoTor.DataTypes.Failure(Logger.ToText());
            }

            // Fix arrays are only built when the check produced a result array, even an empty one.
            if (Model.GetCurrentCheckDataModel().arrResultsCount != null)
            {
                
                blnError = false;
                // Clearing FixData first means a throw in GetFixArrays leaves null behind rather
                // than fix data from an earlier run.
                Model.GetCurrentCheckDataModel().FixData = null;

                try
                {
                    Model.GetCurrentCheckDataModel().FixData = GetFixArrays();
                    // Adds the fix data's preventDuplicates onto the shared check data, but only
                    // when fix arrays were produced.
                    if(Model.GetCurrentFixData() != null) Model.CommonCheckData.preventDuplicates += Model.GetCurrentFixData().preventDuplicates;
                }
                catch (System.Exception expCheck)
                {
                    var strCheck = ErrorInfo(". . . 002, strErrorName=");
                    Logger.LogCritical(strCheck,
                        expCheck.Message + expCheck.StackTrace);
                    blnError = true;
                }

                if (Model.GetCurrentFixData() != null)
                {
                    // Unlike the range phase, a hit error while building fix arrays fails the
                    // whole run.
                    if (Model.GetCurrentFixData().blnHitError)
                    {
                        var strError = ErrorInfo(". . . 002" + "\t" + "atHitError:" + "\t" +
                                                 "4. FixArrays returned");
                        Logger.LogDebug(strError);
                        blnError = true;
                    }
                }
                
                if (blnError)
                {
                    return new TorvoTor.DataTypes.Failure(Logger.ToText());
                }
                
            }
            // Both a null result array and one with an empty first dimension count as "No results"
            // here.
            if (Settings.Default.MultiDoc)
            {
                if (multiDocSettings.TestType == MultiDocTestType.Error)
                {
                    if (Model.GetCurrentCheckDataModel().arrResultsCount != null)
                    {
                        if (Model.GetCurrentCheckDataModel().arrResultsCount.GetUpperBound(0) < 0)
                        {
                            SetDetailText(GetDetailText() + "No results");
                        }
                    }
                    else
                    {
                        SetDetailText(GetDetailText() + "No results");
                    }
                }
            }

            return TorvoTor.PerfectIt.Core.Checks.CheckRunner.PresentResults(Logger, Model.CurrentCheck,
                Model.GetCurrentCheckData(), Model.GetCurrentFixData(), string.Empty);
        }

        /// <summary>
        /// Writes one DefinitionTestResult per row of the current result count array, and only when
        /// multi-document mode is on.
        /// </summary>
        private void RecordMultiDocResults()
        {
            int? n = null;
            if (Settings.Default.MultiDoc)
            {
                // n stays null when the array is null; r < n is then false for every r, so the
                // loop body never runs.
                n = Model.GetCurrentCheckDataModel().arrResultsCount?.GetLength(0);//this checks for null

                for (var r = 0; r < n; r++)
                {
                    // The text found comes from column 0 of row r, or is empty when that array has
                    // fewer than r+1 rows. Each count is the number of non-null ranges that
                    // Slice(r) returns, so a row holding two ranges and one null gives 2.
                    var testResults = new MultiDoc.Results.DefinitionTestResult(){
                                                                                     MainTextFound        = Model.GetCurrentCheckDataModel().arrMainMatches?.GetLength(0) > r    ? Model.GetCurrentCheckDataModel().arrMainMatches[r, 0]?.Text : string.Empty,
                                                                                     ReverseTextFound     = Model.GetCurrentCheckDataModel().arrReverseRanges?.GetLength(0) > r  ? Model.GetCurrentCheckDataModel().arrReverseRanges[r, 0]?.Text : string.Empty,

                                                                                     MainLocationsCount        = Model.GetCurrentCheckDataModel().arrMainMatches.Slice(r).Count(range => range != null),
                                                                                     ReverseLocationsCount     = Model.GetCurrentCheckDataModel().arrReverseRanges.Slice(r).Count(range => range != null),
                                                                                     ExtraMainLocationsCount   = Model.GetCurrentCheckDataModel().arrExtraMainMatches.Slice(r).Count(range => range != null),         //Match Extra
                                                                                     ExtraReverseLocationsCount = Model.GetCurrentCheckDataModel().arrExtraReverseRanges.Slice(r).Count(range => range != null)         //Reverse Extra
                                                                                 };
                    
                    // Each row is added under the current check, so a check with three result rows
                    // adds three results.
                    MultiDocWriter.AddClientTestResult(Model.CurrentCheck, testResults);
                }
            }
        }

        #endregion

        /// <summary>
        /// Both extra strings are escaped before use, because they end up inside checkbox captions.
        /// </summary>
        private void UpdateEditorButtons(
            bool blnReadOnly, string 
                strMainExtra, 
                string strReverseExtra)
        {
            strMainExtra = AmpersandEscaper.Escape(strMainExtra);
            strReverseExtra = AmpersandEscaper.Escape(strReverseExtra);

            // A read-only argument or a read-only current style disables all three checkboxes and
            // gives them plain captions.
            if (blnReadOnly || StyleService.IsCurrentStyleReadOnly(Model.CurrentStyle))
            {
                EnsureTopMenu().chkMatchExtra.Text = "Extra text";
                EnsureTopMenu().chkMatchExtra.Enabled = false;

                EnsureTopMenu().chkReverseExtra.Text = "Extra text";
                EnsureTopMenu().chkReverseExtra.Enabled = false;

                EnsureTopMenu().chkFix.Text = "Fix Automatically";
                EnsureTopMenu().chkFix.Enabled = false;
            }
            else
            {
                // The Fix checkbox is only offered for checks in match-only editor mode, and never
                // for editorial comments.
                if (Model.CurrentCheck.TestBespoke(EditorMode.MatchOnly) &&
                    Model.CurrentCheck != CheckTypes.EditorialComments)
                {

                    if (Model.CurrentCheck == CheckTypes.CommonTypos)
                    {
                        // The caption uses the lower-cased result string for the item currently on
                        // screen, taken from column 0; a null or empty value disables Fix.
                        var tmpResultString = Model.GetCurrentCheckDataModel().arrResultsString.ElementAtOrDefault(Model.PointInFunctionOnScreen, 0)?.ToLower();
                        
                        if (!string.IsNullOrEmpty(tmpResultString))
                        {
                            EnsureTopMenu().chkFix.Text = "Fix Automatically (" + tmpResultString + ")";
                            EnsureTopMenu().chkFix.Enabled = true;
                        }
                        else
                        {
                            EnsureTopMenu().chkFix.Text = "Fix Automatically";
                            EnsureTopMenu().chkFix.Enabled = false;
                        }
                    }
                    else
                    {
                        // Checks other than common typos show the main extra text in the Fix
                        // caption instead.
                        EnsureTopMenu().chkFix.Text = "Fix Automatically (" + strMainExtra + ")";
                        EnsureTopMenu().chkFix.Enabled = true;
                    }
                }
                else
                {
                    EnsureTopMenu().chkFix.Text = "Fix Automatically";
                    EnsureTopMenu().chkFix.Enabled = false;
                }

                // Reverse-matching checks show both extra strings in their captions and enable
                // both Extra text checkboxes.
                if (Model.CurrentCheck.TestBespoke(EditorMode.MatchReverse) &&
                    Model.CurrentCheck != CheckTypes.EditorialComments)
                {
                    EnsureTopMenu().chkMatchExtra.Text = "Extra text (" + strMainExtra + ")";
                    EnsureTopMenu().chkReverseExtra.Text = "Extra text (" + strReverseExtra + ")";
                    EnsureTopMenu().chkMatchExtra.Enabled = true;
                    EnsureTopMenu().chkReverseExtra.Enabled = true;
                }
                else if (Model.CurrentCheck.TestBespoke(EditorMode.MatchWildcards) &&
                         Model.CurrentCheck != CheckTypes.EditorialComments &&
                         Model.CurrentCheck != CheckTypes.CapOfHeadings &&
                         Model.CurrentCheck != CheckTypes.OxfordComma)
                {
                    EnsureTopMenu().chkMatchExtra.Text = "Extra text (" + strMainExtra;
                    EnsureTopMenu().chkReverseExtra.Text = "Extra text (" + strReverseExtra;
                    EnsureTopMenu().chkMatchExtra.Enabled = true;
                    EnsureTopMenu().chkReverseExtra.Enabled = true;
                }
                else
                {
                    // Every other check gets plain, disabled Extra text checkboxes.
                    EnsureTopMenu().chkMatchExtra.Text = "Extra text";
                    EnsureTopMenu().chkReverseExtra.Text = "Extra text";
                    EnsureTopMenu().chkMatchExtra.Enabled = false;
                    EnsureTopMenu().chkReverseExtra.Enabled = false;
                }
            }
        }
    }
}
