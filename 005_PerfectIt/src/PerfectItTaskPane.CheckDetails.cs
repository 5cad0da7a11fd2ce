/*
 * Builds and refreshes the text that the task pane shows for the current check, and shows
 * follow-up messages for style and failure results. BuildCheckTexts takes a pair of option labels
 * and reshapes them for the check's numeric id, using that check's count and text tables at the
 * row for one result. It returns the five strings as a tuple, so callers must use the returned
 * values. RefreshCheckDetails reads the current check data model at Model.PointInFunctionOnScreen,
 * the same row the two selection helpers use to pick stored ranges. Failures go to the error form
 * or a plain message box depending on their type.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Resources;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.Resources;
using TorvoTor.Utilities;
using LanguageExt;
using PerfectIt.Helpers;
using PerfectIt.Models;

namespace PerfectIt
{
    public partial class PerfectItTaskPane
    {
        /// <summary>
        /// Reads counts[index, 0..3] and texts[index, 4] and returns (first, second,
        /// styleDescription, firstOption, secondOption). Any check id not listed below comes back
        /// with all five inputs unchanged.
        /// </summary>
        private static ValueTuple<string, string, string, string, string> BuildCheckTexts(CheckId checkId, int[,] counts, string[,] texts, int index, bool isSingle, string first, string second, string styleDescription, string firstOption, string secondOption)
        {
            switch ((int)checkId)
            {
                case 1:
                case 2:
                case 4:
                case 6:
                case 8:
                case 9:
                case 12:
                case 21:
                case 35:
                    // With two options, both labels get a found-count only when first is shorter
                    // than 30 characters; otherwise both are left unchanged. A single option only
                    // updates second, using column 0. Each appended part ends with a closing
                    // parenthesis.
                    if (!isSingle)
                    {
                        if (first.Length < 30)
                        {
                            // Column 1 is the count for the first label and column 0 the count for
                            // the second, so the variable names here do not match what they hold.
                            string key = PluralizationHelper.GenerateFoundText(counts.ElementAtOrDefault(index, 1));
                            string text = PluralizationHelper.GenerateFoundText(counts.ElementAtOrDefault(index, 0));
                            first = first + " " + key + ")";
                            second = second + " " + text + ")";
                        }
                    }
                    else
                    {
                        string text = PluralizationHelper.GenerateFoundText(counts.ElementAtOrDefault(index, 0));
                        second = second + " " + text + ")";
                    }

                    break;
                case 3:
                    if (!isSingle)
                    {
                        first = first.AppendDashType();
                        second = second.AppendDashType();
                    }
                    else
                    {
                        string text = PluralizationHelper.GenerateFoundText(counts.ElementAtOrDefault(index, 0));
                        // If no dash type is found, the generic dash name is used instead, giving
                        // a label of the form "second" (found-text dash-name).
                        Option<string> option = second.GetDashType();
                        string str = option.IfNone(
                            Strings.Strings.PunctuationSignsDash);
                        second = "\"" + second + "\" (" + text + " " +
                               str + ")";
                    }

                    break;
                case 14:
                    // Only result kinds 10 and 11 in column 2 change first; any other value leaves
                    // it as it is.
                    switch (counts.ElementAtOrDefault(index, 2))
                    {
                        case 10:
                        case 11:
                            // IndexOf equals LastIndexOf when first has zero or one non-breaking
                            // space, since both return -1 when there is none. So "On" is chosen
                            // for at most one, and "Off" for two or more.
                            if (first.IndexOf('\u00A0') == first.LastIndexOf('\u00A0'))
                                first += Strings.Strings.MoreThanOneItemOn;
                            else
                                first += Strings.Strings.MoreThanOneItemOff;
                            break;
                    }

                    break;
                case 13:
                case 19:
                case 44:
                case 45:
                case 46:
                case 47:
                    // With a single option, check 13 keeps its incoming second. In every case the
                    // found-count is then appended with only a space, with no parentheses, unlike
                    // the first group.
                    if (isSingle)
                    {
                        switch ((int)checkId)
                        {
                            case 19:
                                // Column 3 selects the bracket style: 2 gives angle quote
                                // brackets, 1 angle brackets and 3 smart quotes; any other value
                                // keeps second.
                                if (counts.ElementAtOrDefault(index, 3) == 2)
                                    second = Strings.Strings.AngleQuoteBrackets;
                                else if (counts.ElementAtOrDefault(index, 3) == 1)
                                    second = Strings.Strings.AngleBrackets;
                                else if (counts.ElementAtOrDefault(index, 3) == 3)
                                    second = Strings.Strings.SmartQuoteString;
                                break;
                            case 44:
                            case 45:
                                second = Strings.Strings.SpacesQuotes;
                                break;
                            case 46:
                            case 47:
                                second = Strings.Strings.OneTwelvePoints;
                                break;
                        }

                        second = second + " " + PluralizationHelper.GenerateFoundText(counts.ElementAtOrDefault(index, 0));
                    }
                    else
                    {
                        var puncSigns = new PunctuationSigns();
                        // Entries 1 and 2 of the bespoke options give the two option texts, so the
                        // array needs at least three entries.
                        string[] descriptions = puncSigns.BespokeOptions(checkId, 0);
                        string[] stringsMissingHyphenDescriptions =
                            puncSigns
                                .BespokeStyleDescriptions(checkId);
                        switch ((int)checkId)
                        {
                            case 13:
                                // For check 13, spaces are removed from the row's text before it
                                // is appended. For example, description "Hyphen" with text "e
                                // mail" gives "hyphenemail".
                                firstOption = descriptions[1].ToLower() +
                                      texts.ElementAtOrDefault(index, 4)
                                          .Replace(
                                              " ", "");
                                secondOption = descriptions[2].ToLower() +
                                     texts.ElementAtOrDefault(index, 4)
                                         .Replace(
                                             " ", "");
                                break;
                            case 19:
                                firstOption = texts.ElementAtOrDefault(index, 4).ToLower() + " " + descriptions[1].ToLower() +
                                      " ";
                                secondOption = texts.ElementAtOrDefault(index, 4).ToLower() + " " + descriptions[2].ToLower() + " ";
                                break;
                            case 46:
                            case 47:
                                firstOption = descriptions[1].ToLower();
                                secondOption = descriptions[2].ToLower();
                                break;
                            case 44:
                            case 45:
                                firstOption = first.ToLower();
                                secondOption = second.ToLower();
                                break;
                        }

                        // Every matching description overwrites the previous one, so the last
                        // entry contained in firstOption wins. If none matches, the incoming
                        // styleDescription is kept. Every other check in this group clears it
                        // instead.
                        if (checkId == CheckTypes.CompoundWords.Id || checkId == CheckTypes.NumCharacters.Id)
                        {
                            for (int i = 0; i <= stringsMissingHyphenDescriptions.GetUpperBound(0); ++i)
                            {
                                string text = stringsMissingHyphenDescriptions.ElementAtOrDefault(i)?.ToLower();
                                if (firstOption.IndexOf(text) > -1)
                                {
                                    styleDescription = stringsMissingHyphenDescriptions.ElementAtOrDefault(i);
                                }
                            }
                        }
                        else
                            styleDescription = string.Empty;
                    }

                    break;
            }

            return (first, second, styleDescription, firstOption, secondOption);
        }


        private void RefreshCheckDetails()
        {
            // Nothing is refreshed while all tests are being cycled.
            if (!Model.cycleAllTests)
            {
                var toolTipText1 = issueInfo.TooltipText;
                // Removes duplicate entries from the tooltip text, keeping it absent if it was
                // absent.
                toolTipText1 = toolTipText1.Map(str => str.SplitAndRemoveDuplicates().StringListToString());
                if (Model.GetCurrentCheckDataModel().arrResultsCount != null)
                {
                    int firstCount = Model.GetCurrentCheckDataModel().arrResultsCount
                        .ElementAtOrDefault(Model.PointInFunctionOnScreen, 0);
                    int secondCount = Model.GetCurrentCheckDataModel().arrResultsCount
                        .ElementAtOrDefault(Model.PointInFunctionOnScreen, 1);
                    // If either count reaches 500 (for example 500 and 3), the create-issues note
                    // is added. It is appended to an existing tooltip, or becomes the whole
                    // tooltip when there was none.
                    if (firstCount >= 500 || secondCount >= 500)
                    {
                        toolTipText1 = toolTipText1
                            .Match(a => a + Strings.Strings.CreateIssuesInfo, () => Strings.Strings.CreateIssuesInfo);
                    }
                }

                // issueInfo is replaced through With, so the controls must be populated from the
                // new value, not the old one.
                issueInfo = issueInfo.With(tooltipText: toolTipText1);
                CheckDetailsHolder.PopulateControls(issueInfo);
                Refresh();
            }
        }

        /// <summary>
        /// An empty or null first returns second alone. Otherwise the separator is a space when
        /// first ends with a period, for example "Done." and "Next" give "Done. Next"; any other
        /// ending uses the slash string.
        /// </summary>
        private static string JoinSentences(string first, string second)
        {
            string joined;
            if (string.IsNullOrEmpty(first))
            {
                joined = second;
            }
            else
            {
                string str = first.Last() != '.' ? Strings.Strings.Slash : " ";
                joined = first + str + second;
            }

            return joined;
        }


        private void ShowStyleReturnBalloon(CustomStyleReturnState state)
        {
            // The style id is read before the switch so both balloon messages can name the style.
            StyleId id = state.GetStyle().Id;

            const int offsetX = -70;
            // The balloon is placed 70 less than the top menu's width horizontally and offset by
            // -70 vertically. 8000 is passed as the last balloon argument.
            int num = EnsureTopMenu().Width - 70;
            Action action;
            switch (state)
            {
                case NewCustomStyle _:
                    action = () => DialogHelper.ShowBalloon(EnsureTopMenu(),
                        TextResourceExtensions.Format(TextResource.CustomStyleCreatedText, id.Name),
                        TextResource.NewCustomStyleTitle, num, offsetX, 8000);
                    break;
                case ExistingCustomStyle _:
                    action = () => DialogHelper.ShowBalloon(EnsureTopMenu(),
                        TextResourceExtensions.Format(TextResource.ExistingCustomStyleText, id.Name),
                        TextResource.ExistingCustomStyleTitle, num, offsetX, 8000);
                    break;
                // No style change, or any unknown state type, shows nothing.
                case NoStyleChange _:
                    action = () => { };
                    break;
                default:
                    action = () => { };
                    break;
            }

            action();
        }

        private void ShowFailureDialog(Failure failure)
        {
            // User errors go to the error form with a continuation that does nothing. Every other
            // failure type is shown in a message box with an empty caption and no icon.
            if (failure.FailureType == FailureType.UserError)
            {
                ShowErrorFormAndContinue(failure.Message, true, () => { });
            }
            else
            {
                DialogHelper.ShowBox(this, failure.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }

        /// <summary>
        /// Its body is the same as ShowFailureDialog.
        /// </summary>
        private void ShowFailureAndContinue(Failure failure)
        {
            if (failure.FailureType == FailureType.UserError)
            {
                ShowErrorFormAndContinue(failure.Message, true, () => { });
            }
            else
            {
                DialogHelper.ShowBox(this, failure.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
        }


        private void UpdateStyleOnUiThread(StyleId styleId)
        {
            // The pane and the style id are held in an object so its ShowSelectedStyle can run
            // through the UI dispatcher.
            var update = new DispatchedStyleUpdate
            {
                pane = this,
                styleId = styleId
            };
            this.uiDispatcher.Invoke(new Action(update.ShowSelectedStyle));
        }

        private void SelectExtraMainMatch()
        {
            int selectedIndex = EnsureTaskListContainerPane().MainMatchesList.SelectedIndex;
            // A negative index is skipped, as is an empty slot. The row is the current result on
            // screen and the column is the list position.
            if (selectedIndex >= 0 &&
                this.Model.GetCurrentCheckDataModel().arrExtraMainMatches[this.Model.PointInFunctionOnScreen,
                    selectedIndex] != null)
                this.Model.GetCurrentCheckDataModel().arrExtraMainMatches[this.Model.PointInFunctionOnScreen,
                    selectedIndex].Select();
            // The fix-all buttons are updated even when nothing was selected.
            this.UpdateFixAllButtons(this.Model.CurrentCheck);
        }


        private void SelectExtraReverseRange()
        {
            int selectedIndex = EnsureTaskListContainerPane().ReverseRangesList.SelectedIndex;
            // Same pattern as SelectExtraMainMatch, applied to the reverse ranges table and its
            // list.
            if (selectedIndex >= 0 &&
                this.Model.GetCurrentCheckDataModel()
                    .arrExtraReverseRanges[this.Model.PointInFunctionOnScreen, selectedIndex] != null)
                this.Model.GetCurrentCheckDataModel().arrExtraReverseRanges[this.Model.PointInFunctionOnScreen,
                    selectedIndex].Select();
            this.UpdateFixAllButtons(this.Model.CurrentCheck);
        }
    }
}
