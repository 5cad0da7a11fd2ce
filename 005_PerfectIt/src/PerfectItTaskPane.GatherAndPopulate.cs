/*
 * Fills the task pane's fix-option area for the issue at Model.PointInFunctionOnScreen, runs a
 * document's test scenarios into a report window, wraps work sent to the UI dispatcher, and
 * prepares the pane for a check chosen by display name. GetDataAndPopulateForm reads the current
 * check's result arrays and fix arrays from Model at the current position and works out a
 * preferred and an alternative option text. It then writes those texts to the radio buttons, the
 * status and debug text, and the menu items. The status and debug text also carry the untruncated
 * option texts from one step to the next, so the order of the Set and Get calls matters.
 * SetupAndShowTaskPaneForCheckTypeAndDisplayChecksTab selects a check, rebuilds the screen, awaits
 * ProcessChecksAsync and only then defaults the preferred option.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using TorvoTor.Controls.WinForms;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.CheckConditional;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.UI.Winforms;
using TorvoTor.PerfectIt.UI.Winforms.Presenters;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;
using TorvoTor.Spelling;
using TorvoTor.Utilities;
using LanguageExt;
using Newtonsoft.Json;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using TextBox = System.Windows.Forms.TextBox;
using Timer = System.Windows.Forms.Timer;
using TorvoTor.PerfectIt.DataTypes.Sections;
using PerfectIt.DataTypes;
using PerfectIt.ExceptionHandling;
using ExceptionHelpers = PerfectIt.ExceptionHandling.ExceptionHelpers;
using PerfectIt.Helpers;
using PerfectIt.Models;

namespace PerfectIt
{
    public partial class PerfectItTaskPane
    {
        /// <summary>
        /// Fills the fix-option area of the pane for the issue at PointInFunctionOnScreen. Nothing
        /// is filled when the MainMatchesList list is empty, and RefreshCheckDetails then runs only in the
        /// non-empty case.
        /// </summary>
        private async Task GetDataAndPopulateForm()
        {
            var isMultiChangeGroup = false;

            // Any items in ExtraMainListBox mean the issue belongs to a group of several changes. That flag is
            // passed into the issue-info view model and makes MultipleChangesLabel visible.
            if (EnsureTaskListContainerPane().ExtraMainListBox.Items.Count > 0)
            {
                isMultiChangeGroup = true;
                EnsureTaskListContainerPane().MultipleChangesLabel.Show();
            }

            if (!EnsureTaskListContainerPane().MainMatchesList.IsEmpty())
            {
                // isBespoke controls three later steps: filling an empty alternative text,
                // skipping the case matching for the spelling-style checks, and showing the
                // bespoke label instead of the alternative radio button.
                var isBespoke =
                    Model.CurrentCheck.IsItBespoke(
                        Model.GetCurrentCheckDataModel().arrResultsCount,
                        Model.PointInFunctionOnScreen);

                // A style that cannot be found falls back to StyleDefinition.Empty, and a Left
                // result falls back to IssueInfoViewModel.Empty, so issueInfo always holds a view
                // model after this line.
                issueInfo = IssueInfoPresenter
                    .BuildViewModel(styleService.GetStyle(Model.CurrentStyle).IfNoneUnsafe(StyleDefinition.Empty),
                        Model.GetCurrentCheckData(), Model.PointInFunctionOnScreen, isMultiChangeGroup)
                    .IfLeft(IssueInfoViewModel.Empty);

                CheckDetailsHolder.PopulateControls(issueInfo);

                // A visible preferred radio button selects the layout that shows preferred and
                // alternative texts. Otherwise only a fix description is shown and the secondary
                // menu items are disabled.
                if (FixContainer.PreferredRadioButton.Visible)
                {
                    var intMainOptionButton = 0;
                    // The selected index in MainMatchesList picks the column of arrMainOptionButton for this
                    // issue. The alternative text always comes from column 0.
                    intMainOptionButton = EnsureTaskListContainerPane().MainMatchesList.SelectedIndex;


                    var arrMainOptionButton = Model.GetCurrentFixData().arrMainOptionButton
                        .ElementAtOrDefault(Model.PointInFunctionOnScreen, intMainOptionButton);
                    var textForOther = Model.GetCurrentFixData().arrReverseOptionButton
                        .ElementAtOrDefault(Model.PointInFunctionOnScreen, 0);

                    // Turning null into empty lets the later Length, Substring, ToLower and Copy
                    // calls run on both texts without a null check.
                    if (arrMainOptionButton == null) arrMainOptionButton = string.Empty;
                    if (textForOther == null) textForOther = string.Empty;

                    if (isBespoke)
                    {
                        // When a bespoke issue has no stored alternative, one is derived here. For
                        // every check except the five excluded below, it is written back to column
                        // 0 of arrReverseOptionButton, so later reads of that cell find it.
                        if (string.IsNullOrEmpty(textForOther))
                        {
                            if (Model.CurrentCheck == CheckTypes.ConfusedWords)
                            {
                                textForOther = Model.GetCurrentCheckDataModel().arrResultsString
                                    .ElementAtOrDefault(Model.PointInFunctionOnScreen, 0);
                                if (!string.IsNullOrEmpty(textForOther))
                                {
                                    // The text is non-empty here, so Length - 1 is a valid index.
                                    // For example, "a;b;" loses its trailing semicolon and then
                                    // becomes "a" and "b" on separate lines.
                                    if (textForOther.Substring(textForOther.Length - 1, 1) == @";")
                                        textForOther = textForOther.Substring(0, textForOther.Length - 1);
                                    textForOther = textForOther.Replace(@";", Environment.NewLine);
                                }
                                else
                                    textForOther = Model.GetCurrentCheckDataModel().arrMainMatches
                                        .ElementAtOrDefault(Model.PointInFunctionOnScreen, 0).Text;

                                Model.GetCurrentFixData().arrReverseOptionButton[Model.PointInFunctionOnScreen, 0] =
                                    textForOther;
                            }
                            else
                            {
                                // For CompoundWords, Italics, StylePoints, Superscript and
                                // CapOfHeadings the alternative stays empty and nothing is stored.
                                // Every other check uses the matched text itself.
                                if (Model.CurrentCheck != CheckTypes.CompoundWords)
                                {
                                    if (Model.CurrentCheck != CheckTypes.Italics)
                                    {
                                        if (Model.CurrentCheck != CheckTypes.StylePoints)
                                        {
                                            if (Model.CurrentCheck != CheckTypes.Superscript)
                                            {
                                                if (Model.CurrentCheck != CheckTypes.CapOfHeadings)
                                                {
                                                    textForOther = Model.GetCurrentCheckDataModel().arrMainMatches
                                                        .ElementAtOrDefault(Model.PointInFunctionOnScreen, 0).Text;
                                                    Model.GetCurrentFixData().arrReverseOptionButton[
                                                        Model.PointInFunctionOnScreen, 0] = textForOther;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        int idInt;
                        idInt = (int)Model.CurrentCheck.Id;
                        // For check id 13, when column 5 of arrResultsCount for this issue equals
                        // 2, the preferred and alternative texts trade places before any later
                        // step uses them.
                        switch (idInt)
                        {
                            case 13:
                                if (Model.GetCurrentCheckDataModel().arrResultsCount[Model.PointInFunctionOnScreen, 5] ==
                                    2)
                                {
                                    var tmpStr = string.Copy(arrMainOptionButton);
                                    arrMainOptionButton = string.Copy(textForOther);
                                    textForOther = string.Copy(tmpStr);

                                    tmpStr = null;
                                }

                                break;
                        }
                    }

                    var intCheckID = 0;
                    intCheckID = (int)Model.CurrentCheck.Id;
                    // Checks with ids 1, 2, 3, 4, 9 and 19 share the case-matching step below. The
                    // search for a better alternative runs only when the current check is
                    // IntlSpelling.
                    switch (intCheckID)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 9:
                        case 19:
                            if (Model.CurrentCheck == CheckTypes.IntlSpelling)
                            {
                                // The search runs only when the two lengths differ and the row has
                                // more than one column. It scans the row's columns in order and
                                // stops at the first empty entry. It takes the first entry whose
                                // length and first character both match the preferred text. For
                                // example, with the preferred text "organise", a candidate
                                // "organize" (8 characters, starting with 'o') is chosen. An empty
                                // preferred text never matches, because every candidate that is
                                // checked is non-empty.
                                if (!(arrMainOptionButton.Length == textForOther.Length))
                                {
                                    if (Model.GetCurrentFixData().arrReverseOptionButton.GetUpperBound(1) > 0)
                                    {
                                        int intLoop;
                                        for (intLoop = 0;
                                            intLoop <= Model.GetCurrentFixData().arrReverseOptionButton.GetUpperBound(1);
                                            intLoop++)
                                            if (!string.IsNullOrEmpty(
                                                Model.GetCurrentFixData().arrReverseOptionButton.ElementAtOrDefault(
                                                    Model.PointInFunctionOnScreen, intLoop)))
                                            {
                                                if (Model.GetCurrentFixData().arrReverseOptionButton
                                                        .ElementAtOrDefault(Model.PointInFunctionOnScreen, intLoop)
                                                        .Length == arrMainOptionButton.Length)
                                                {
                                                    if (Model.GetCurrentFixData().arrReverseOptionButton
                                                            .ElementAtOrDefault(Model.PointInFunctionOnScreen, intLoop)
                                                            .Substring(0, 1) == arrMainOptionButton.Substring(0, 1))
                                                    {
                                                        textForOther = Model.GetCurrentFixData()
                                                            .arrReverseOptionButton.ElementAtOrDefault(
                                                                Model.PointInFunctionOnScreen, intLoop);
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                break;
                                            }
                                    }
                                }
                            }

                            try
                            {
                                // Only non-bespoke issues are case-matched. If the preferred text
                                // is all lowercase, the alternative is lowercased. Otherwise, if
                                // the alternative is all lowercase, the preferred text is
                                // lowercased. For example, "Color" and "colour" become "color" and
                                // "colour".
                                if (!isBespoke)
                                {
                                    if (arrMainOptionButton.ToLower() == arrMainOptionButton)
                                        textForOther = textForOther.ToLower();
                                    else if (textForOther.ToLower() == textForOther)
                                        arrMainOptionButton = arrMainOptionButton.ToLower();
                                }
                            }
                            catch (NullReferenceException ex)
                            {
                                // A NullReferenceException is logged under this method's name and
                                // shown in the error form with an empty continuation. The method
                                // then carries on and sets the texts.
                                var strTmp = ErrorInfo("GetDataAndPopulateForm");
                                Logger.LogCritical(strTmp, ex.Message + ex.StackTrace);
                                ShowErrorFormAndContinue(Logger.ToText(), true,
                                    async () =>
                                    {
                                    });
                                strTmp = null;
                            }

                            break;
                    }

                    // BuildCheckTexts reads the current texts back through GetStatusText and
                    // GetDebugText, so they must be set before the call. Its main and alternative
                    // results then replace the status and debug text.
                    SetStatusText(arrMainOptionButton);
                    SetDebugText(textForOther);

                    (arrMainOptionButton, textForOther, Model.strStyleDescription, var strMainOption,
                        var strAlternativeOption) = BuildCheckTexts(Model.CurrentCheck.Id,
                        Model.GetCurrentCheckDataModel().arrResultsCount,
                        Model.GetCurrentCheckDataModel().arrResultsString, Model.PointInFunctionOnScreen, isBespoke,
                        arrMainOptionButton, textForOther, Model.strStyleDescription, GetStatusText(),
                        GetDebugText());

                    SetStatusText(strMainOption);
                    SetDebugText(strAlternativeOption);

                    // For positive check ids, button labels longer than 45 characters are cut to
                    // 45, trimmed, and given the Ellipses string. A 60-character text keeps its
                    // first 45 characters. The status and debug text keep the full strings because
                    // they were set before this step.
                    if ((int)Model.CurrentCheck.Id > 0)
                    {
                        if (arrMainOptionButton?.Length > 45)
                        {
                            arrMainOptionButton = arrMainOptionButton.Substring(0, 45).Trim() +
                                                  R.CommonStrings.Ellipses;
                        }

                        if (textForOther?.Length > 45)
                        {
                            textForOther = textForOther.Substring(0, 45).Trim() + R.CommonStrings.Ellipses;
                        }
                    }

                    FixContainer.PreferredRadioButton.Text = arrMainOptionButton;
                    FixContainer.AlternativeRadioButton.Text = textForOther;

                    // Bespoke issues hide the alternative radio button and show the alternative
                    // text in the bespoke description label under the default rule group caption.
                    // Otherwise, element 2 of arrObjectsToDisplay decides whether the alternative
                    // radio button is visible.
                    if (isBespoke)
                    {
                        FixContainer.AlternativeRadioButton.Visible = false;
                        FixContainer.labelBespokeDescription.Text = textForOther;
                        FixContainer.Group.Text = R.FormTaskPane.DefaultRuleGroup;
                        FixContainer.labelBespokeDescription.Visible = true;
                        FixContainer.DescriptionOfFix.Visible = false;
                    }
                    else
                    {
                        FixContainer.AlternativeRadioButton.Visible = Model.arrObjectsToDisplay[2];
                        FixContainer.labelBespokeDescription.Visible = false;
                    }

                    // UpdateEditorButtons receives the untruncated texts from the status and debug
                    // text, not the shortened button labels.
                    UpdateEditorButtons(isBespoke, GetStatusText(),
                        GetDebugText());

                    arrMainOptionButton = null;
                    textForOther = null;
                }
                else
                {
                    // No radio buttons for fix options.
                    var intMainOptionButton = 0;
                    // Get Secondary Panel Load form action type.
                    intMainOptionButton = EnsureTaskListContainerPane().MainMatchesList.SelectedIndex;

                    // This is a plain array index, not ElementAtOrDefault, so SelectedIndex must
                    // be a valid column of arrMainOptionButton for this row.
                    var strTrueCaseFixDescription =
                        Model.GetCurrentFixData().arrMainOptionButton[Model.PointInFunctionOnScreen, intMainOptionButton];

                    FixContainer.DescriptionOfFix.Text = strTrueCaseFixDescription;

                    // Both top-menu items show the same no-action message and are disabled,
                    // because this layout offers no secondary fix.
                    var appearanceMessage =
                        R.FormTaskPane.ShowNoActionMessageInContainerSecondaryFix;
                    EnsureTopMenu().fdg.Text = appearanceMessage;
                    EnsureTopMenu().fdh.Text = appearanceMessage;
                    EnsureTopMenu().fdg.Enabled = false;
                    EnsureTopMenu().fdh.Enabled = false;

                    if (Model.CurrentCheck == CheckTypes.AbbrevWithoutDefinitions)
                    {
                        // If the row has no match entry, the null-conditional yields null and the
                        // menu reads Define "". The status text is set to the abbreviation itself.
                        var strTmpAbbreviation = Model.GetCurrentCheckDataModel().arrMainMatches
                            .ElementAtOrDefault(Model.PointInFunctionOnScreen, intMainOptionButton)
                            ?.Text;
                        EnsureTopMenu().menuDefineAbbreviation.Enabled = true;
                        EnsureTopMenu().menuDefineAbbreviation.Text = @"Define """ + strTmpAbbreviation + @"""";
                        SetStatusText(strTmpAbbreviation);
                        strTmpAbbreviation = null;
                    }
                    else
                    {
                        EnsureTopMenu().menuDefineAbbreviation.Enabled = false;
                        EnsureTopMenu().menuDefineAbbreviation.Text = R.CommonStrings.None;
                    }

                    if (Model.CurrentCheck == CheckTypes.EditorialComments)
                    {
                        try
                        {
                            // This clears the third value of issueInfo before searching for a
                            // definition, so an earlier issue's value does not remain when no
                            // definition is found.
                            issueInfo = issueInfo.With(null, null, Option<string>.None, null, null);

                            if (!string.IsNullOrEmpty(Model.GetCurrentCheckDataModel().arrResultsString[
                                Model.PointInFunctionOnScreen, 1]))
                            {
                                if (Model.GetCurrentCheckDataModel().arrResultsString[Model.PointInFunctionOnScreen, 1]
                                        .IndexOf(@";") > -1)
                                {
                                    if (!string.IsNullOrEmpty(Model.GetCurrentCheckDataModel().arrMainMatches[
                                        Model.PointInFunctionOnScreen,
                                        intMainOptionButton].Text))
                                    {
                                        var aliasFromDefinitionsList =
                                            Model.GetCurrentCheckDataModel().arrMainMatches[Model.PointInFunctionOnScreen,
                                                intMainOptionButton].Text;

                                        var matchUpperCase = aliasFromDefinitionsList.ToUpper();
                                        matchUpperCase = matchUpperCase.Trim();

                                        // Column 1 must contain a ';' before it is split on '|'
                                        // into alternating key and value entries. Odd indexes hold
                                        // values and the entry before each one is its key. Keys
                                        // are uppercased and compared with the trimmed, uppercased
                                        // match text. For example, "ABC|one;two|XYZ|three" with
                                        // the match "xyz" yields "three".
                                        var arrDefintions = Model.GetCurrentCheckDataModel()
                                            .arrResultsString[Model.PointInFunctionOnScreen, 1].Split('|');

                                        for (var intTemp = 0; intTemp <= arrDefintions.GetUpperBound(0); intTemp++)
                                        {
                                            if ((intTemp + 1) % 2 == 0)
                                            {
                                                if (!string.IsNullOrEmpty(arrDefintions[intTemp]))
                                                {
                                                    if (!string.IsNullOrEmpty(arrDefintions[intTemp - 1]))
                                                    {
                                                        if (matchUpperCase ==
                                                            arrDefintions[intTemp - 1]
                                                                .ToUpper())
                                                        {
                                                            issueInfo = issueInfo.With(null, null,
                                                                Option<string>.Some(arrDefintions[intTemp]));
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        aliasFromDefinitionsList = null;
                                        matchUpperCase = null;
                                        arrDefintions = null;
                                    }
                                }
                            }

                            // Any exception in this block is swallowed. In that case the controls
                            // keep what the earlier PopulateControls call put there.
                            CheckDetailsHolder.PopulateControls(issueInfo);
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }
                }

                RefreshCheckDetails();
            }
        }

	    /// <summary>
	    /// Runs the framework's test scenarios only when TestScenarios is set. Otherwise the click
	    /// does nothing, including no re-enabling of the pane.
	    /// </summary>
	    private async void HandleSingleDocumentTestClick(object sender, EventArgs e)
	    {
		    if (PerformChecksFramework.TestScenarios != null)
		    {
			    var strReport = new StringBuilder();

			    // Each TestData result is passed on to the multi-document writer as it is
			    // produced.
			    Action<TestData> addResult = (tr) => MultiDocWriter.AddServerTestResult(tr);

			    // Model.Sections is replaced with the scenario's sections before RunCheck, so each
			    // check runs against the sections of its own scenario.
			    Func<(GatherData, SectionsData, TestData), Either<Failure, string>> func = ((GatherData g, SectionsData s, TestData t) o) =>
			    {
				    var (g, s, t) = o;
                    Model.Sections = s;
				    return RunCheck(g, t);
			    };

			    // Report fragments are collected in order and shown together once every scenario
			    // has finished.
			    Func<string, Unit> addString = s =>
			    {
				    strReport = strReport.Append(s);
				    return Unit.Default;
			    };

			    await TestHelpers.RunTestsForDocument(
				    PerformChecksFramework.TestScenarios,
				    addResult,
				    func,
				    addString,
				    R.CommonStrings.WordAutomationChecks);

			    // The report window opens only after the awaited run completes. The pane is then
			    // re-enabled and the wait form hidden if one exists.
			    ReportDisplay testResultsDisplayer = new ReportDisplay(
				    strReport.ToString(),
				    @"Report");
			    testResultsDisplayer.Show();

			    Enabled = true;

			    waitForm?.Hide();
		    }
	    }

        /// <summary>
        /// Pairs onError with this pane in a DispatchErrorContext, whose HandleException is given
        /// to TryDispatcherInvoke together with uiDispatcher. The Either return type gives the
        /// caller either a Failure or the work's result.
        /// </summary>
        private async Task<Either<Failure, T>> TryInvokeOnDispatcher<T>(Func<Task<T>> work, Action onError)
        {
            var errorContext = new DispatchErrorContext<T> { Pane = this, OnComplete = onError };
            return await ExceptionHelpers.TryDispatcherInvoke<T>(errorContext.HandleException, uiDispatcher, work);
        }

        private async Task SetupAndShowTaskPaneForCheckTypeAndDisplayChecksTab(string actionType)
        {
            // An unknown display name falls back to CheckType.Empty, so the switch below always
            // has an id to test.
            var checkType = CheckTypes.GetByDisplayName(actionType).IfNone(CheckType.Empty);
            // This runs before SetCurrentCheck, so UpdateFixAllButtons receives the previously
            // current check, not the new one.
            UpdateFixAllButtons(Model.CurrentCheck);
            SetCurrentCheck(checkType);
            switch ((int)checkType.Id)
            {
                // Checks with ids 23, 25, 27, 29 and 31 start from an empty acronym list and a
                // fresh 1×1 definitions array.
                case 23:
                case 25:
                case 27:
                case 29:
                case 31:
                    Model.CommonCheckData.ListOfAllAcronyms = string.Empty;
                    Model.CommonCheckData.arrAcronymDefinitions = new string[1, 1];
                    break;
            }

            // show our dynamicly built screen
            MakeScreen(CurrentViews.Unknown);
            Refresh();


            // The check that is now current is added to SelectedChecks only once, so repeated
            // calls never duplicate it.
            if (!Model.SelectedChecks.Contains(Model.CurrentCheck))
            {
                Model.SelectedChecks.Add(Model.CurrentCheck);
            }

            // The preferred option is set only after processing finishes, so it ends up checked on
            // the screen that processing produced.
            await ProcessChecksAsync();

            // default the preferred option to active
            FixContainer.PreferredRadioButton.Checked = true;
        }

        private void AddToProgress(int number)
        {
            // waitForm must exist here. Unlike the test-click handler, this call does not guard
            // against null.
            waitForm.AddToProgress(number);
        }
    }
}
