/*
 * Advances the task pane to the next group of results for the current check and rebuilds the main,
 * extra, reverse and extra reverse list boxes from that check's data model.
 * Model.PointInFunctionOnScreen is the shared cursor: it is incremented before any list is filled,
 * and it indexes the first dimension of every results array read here. Each list is built in two
 * steps. Range text is first turned into display strings in an "actual text" array, then
 * CopyActualToCurrent runs, and AddOrReplaceErrorItem adds the "current text" entries with a
 * traffic-light colour. After the lists are filled, the method sets up the fix controls, the
 * default selection, the progress bar and the balloon help. When no group is left, it moves to the
 * next check and awaits ProcessChecksAsync, unless a full cycle has reached LastCycledCheckId.
 */
#region Using directives

using System;
using AddinExpress.WD;
using static TorvoTor.Controls.Balloons;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;
using TorvoTor.PerfectIt.Core.Services;
using PerfectIt.Models;
using Word = TorvoTor.PerfectIt.Interop.Word;
using CheckTypes = TorvoTor.PerfectIt.Core.Checks.Configuration.CheckTypes;
using Range = TorvoTor.PerfectIt.Interop.Word.Range;
using Task = System.Threading.Tasks.Task;

#endregion

namespace PerfectIt
{
    public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
    {
        /// <summary>
        /// Check Ids that pick a special text-building branch in the switch below; they are
        /// compared against (int)Model.CurrentCheck.Id, and all other Ids use the default branch.
        /// </summary>
        private const int RawTextCheckId = 29;
        private const int FirstContextFreeCheckId = 37;
        private const int SecondContextFreeCheckId = 38;
        private const int NumberedSentenceCheckId = 52;
        /// <summary>
        /// Only matters when Model.cycleAllTests is set: a check whose Id is 56 or higher then
        /// stops the automatic move to the next check. For example, Id 40 moves on and Id 56 does
        /// not.
        /// </summary>
        private const int LastCycledCheckId = 56;

        #region Methods

        /// <summary>
        /// Moves on to the next set of results of the current check and fills the result lists.
        /// When there is nothing left to show, moves on to the next check.
        /// </summary>
        private async Task DisplayNextFunctionAsync()
        {
            // The returned object is also written to: arrExtraMainMatches is created on it below
            // when it is null, so later reads of the same check data see that array.
            var checkResults = Model.GetCurrentCheckDataModel();

            // Both checkboxes are cleared and hidden each time a group is displayed; nothing in
            // this method shows them again.
            EnsureTaskListContainerPane().PrimaryCheckBox.Checked = false;
            EnsureTaskListContainerPane().SecondaryCheckBox.Checked = false;
            EnsureTaskListContainerPane().PrimaryCheckBox.Hide();
            EnsureTaskListContainerPane().SecondaryCheckBox.Hide();

            // True when the counts are null or empty, and when no group has been shown yet (-1)
            // and no group has a positive count in column 0. In those cases the check is recorded
            // as passed and the pane moves on.
            bool nothingToShow = false;
            if (checkResults.arrResultsCount == null)
            {
                nothingToShow = true;
            }
            else if (!(checkResults.arrResultsCount.Length > 0))
            {
                nothingToShow = true;
            }
            else if (Model.PointInFunctionOnScreen == -1)
            {
                nothingToShow = true;
                // Scans column 0 of every row, and any positive count means there is something to
                // show. For example, with counts {0, 0, 3} in column 0, the third row ends the
                // scan and nothingToShow becomes false.
                for (int startIndex = 0; startIndex <= checkResults.arrResultsCount.GetUpperBound(0); startIndex++)
                {
                    if (checkResults.arrResultsCount[startIndex, 0] > 0)
                    {
                        nothingToShow = false;
                        break;
                    }
                }
            }

            if (nothingToShow)
            {
                // The pass is stored under the check's Id; control then falls to the final branch,
                // which may move to the next check.
                Model.CommonCheckData.arrTestsPassed[(int)Model.CurrentCheck.Id] = true;
            }
            else if (Model.PointInFunctionOnScreen < checkResults.arrResultsCount.GetUpperBound(0))
            {
                // The cursor only advances while it is below the last row index. With three groups
                // (upper bound 2), successive calls move it -1→0, 0→1 and 1→2; the next call takes
                // the final else instead.
                Model.PointInFunctionOnScreen++;
                // Tells the navigation pane the new group position together with the last row
                // index.
                EnsureErrorNavigationPane().SetPosition(Model.PointInFunctionOnScreen, checkResults.arrResultsCount.GetUpperBound(0));
                // Reallocated with the same shape as arrMainMatches, so display text built for
                // earlier groups is discarded and only the current row is filled below.
                mainListBoxProperties.arrListBoxActualText = new string[checkResults.arrMainMatches.GetUpperBound(0) + 1, checkResults.arrMainMatches.GetUpperBound(1) + 1];
                // Only the extra list is cleared here; MainListBox is cleared later, just before
                // it is refilled in the first pass.
                EnsureTaskListContainerPane().ExtraMainListBox.Items.Clear();
                if (checkResults.arrExtraMainMatches == null)
                {
                    // With no extra matches, an array of the same shape with all elements null is
                    // stored, so that later indexing by [row, column] finds an array rather than
                    // null.
                    checkResults.arrExtraMainMatches = new Range[checkResults.arrMainMatches.GetUpperBound(0) + 1, checkResults.arrMainMatches.GetUpperBound(1) + 1];
                }
                extraMainListBoxProperties.arrListBoxActualText = new string[checkResults.arrExtraMainMatches.GetUpperBound(0) + 1, checkResults.arrExtraMainMatches.GetUpperBound(1) + 1];

                // first pass fills the main list, second pass the extra list
                for (int endIndex = 0; endIndex < 2; endIndex++)
                {
                    int pageIndex;
                    if (endIndex == 0)
                    {
                        // Column 0 of arrResultsCount holds how many main items this group has;
                        // column 0 of arrExtraCountResults holds the same for the extra list.
                        pageIndex = checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 0];
                    }
                    else
                    {
                        pageIndex = checkResults.arrExtraCountResults[Model.PointInFunctionOnScreen, 0];
                    }

                    for (int count = 0; count < pageIndex; count++)
                    {
                        // Becomes true only when the slot is inside the array's second dimension,
                        // is not null and has non-empty Text. Only such slots get real display
                        // text.
                        bool isFinished = false;
                        if (endIndex == 0)
                        {
                            // The column bound is checked first because the count can be larger
                            // than the array's second dimension. The cast to object makes this a
                            // plain reference comparison.
                            if (count <= checkResults.arrMainMatches.GetUpperBound(1) && (object)checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count] != null)
                            {
                                if (!string.IsNullOrEmpty(checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count].Text))
                                {
                                    isFinished = true;
                                }
                            }
                        }
                        else
                        {
                            if (count <= checkResults.arrExtraMainMatches.GetUpperBound(1) && (object)checkResults.arrExtraMainMatches[Model.PointInFunctionOnScreen, count] != null)
                            {
                                if (!string.IsNullOrEmpty(checkResults.arrExtraMainMatches[Model.PointInFunctionOnScreen, count].Text))
                                {
                                    isFinished = true;
                                }
                            }
                        }

                        if (isFinished)
                        {
                            Range currentRange;
                            if (endIndex == 0)
                            {
                                currentRange = checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count].Duplicate;
                            }
                            else
                            {
                                currentRange = checkResults.arrExtraMainMatches[Model.PointInFunctionOnScreen, count].Duplicate;
                            }
                            string currentText = string.Empty;
                            int checkId = (int)Model.CurrentCheck.Id;
                            // The check Id decides how the list text is built: as the raw match
                            // text, as context-free text, as numbered-sentence text, or as
                            // sentence context around the match.
                            switch (checkId)
                            {
                                case RawTextCheckId:
                                    // The raw-text check shows the match exactly as it is, with no
                                    // sentence expansion.
                                    currentText = currentRange.Text;
                                    break;
                                case FirstContextFreeCheckId:
                                case SecondContextFreeCheckId:
                                    // GetTextForListbox is given no match text and no surrounding
                                    // text here. Every occurrence of resource string 564407993 is
                                    // then removed from its result.
                                    currentText = TextAdjuster.GetTextForListbox(currentRange.Text, string.Empty, string.Empty);
                                    currentText = currentText.Replace(StringResources.GetString(564407993), string.Empty);
                                    break;
                                case NumberedSentenceCheckId:
                                    if (!string.IsNullOrEmpty(currentRange.Text))
                                    {
                                        // Looks in column 0 of arrResultsString for the item index
                                        // wrapped on both sides in resource string 564424590. For
                                        // count 2 the searched value is that resource, then "2",
                                        // then the resource again. Only when it is absent is the
                                        // range expanded to its sentence.
                                        if (checkResults.arrResultsString[Model.PointInFunctionOnScreen, 0].IndexOf(string.Concat(StringResources.GetString(564424590), Convert.ToString(count), StringResources.GetString(564424590))) == -1)
                                        {
                                            currentRange.Expand(Word.WdUnits.wdSentence);
                                            currentText = TextAdjuster.GetTextForListbox(currentRange.Text, checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count].Text, string.Empty);
                                            currentText = currentText.Replace(StringResources.GetString(564407993), string.Empty);
                                        }
                                        else
                                        {
                                            // A listed index, like an empty range text below, gets
                                            // resource string 564441762 instead of sentence text.
                                            currentText = StringResources.GetString(564441762);
                                        }
                                    }
                                    else
                                    {
                                        currentText = StringResources.GetString(564441762);
                                    }
                                    break;
                                default:
                                    // previousText starts as the match text and Start/End are
                                    // saved, so the range can be restored after it is widened.
                                    string previousText = currentRange.Text;
                                    int matchCount = currentRange.Start;
                                    int fixCount = currentRange.End;
                                    try
                                    {
                                        // Widens the range by two characters on each side to
                                        // capture the nearby text, then restores the saved bounds.
                                        // If the widening throws, the catch only restores the
                                        // bounds, and previousText keeps the plain match text.
                                        currentRange.MoveStart(Word.WdUnits.wdCharacter, -2);
                                        currentRange.MoveEnd(Word.WdUnits.wdCharacter, 2);
                                        previousText = currentRange.Text;
                                        currentRange.SetRange(matchCount, fixCount);
                                    }
                                    catch
                                    {
                                        currentRange.SetRange(matchCount, fixCount);
                                    }
                                    // If expanding to the sentence gives an empty range (Start
                                    // equals End), the original match bounds are restored, so the
                                    // list still has the match to show.
                                    currentRange.Expand(Word.WdUnits.wdSentence);
                                    if (currentRange.End == currentRange.Start)
                                    {
                                        currentRange.SetRange(matchCount, fixCount);
                                    }
                                    if (endIndex == 0)
                                    {
                                        // GetTextForListbox is given the sentence, the stored
                                        // match text and the widened text for the list in this
                                        // pass.
                                        currentText = TextAdjuster.GetTextForListbox(currentRange.Text, checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count].Text, previousText);
                                    }
                                    else
                                    {
                                        currentText = TextAdjuster.GetTextForListbox(currentRange.Text, checkResults.arrExtraMainMatches[Model.PointInFunctionOnScreen, count].Text, previousText);
                                    }
                                    // Only TableTitlesConsistency also removes resource string
                                    // 564407993 in this default branch.
                                    if (Model.CurrentCheck == CheckTypes.TableTitlesConsistency)
                                    {
                                        currentText = currentText.Replace(StringResources.GetString(564407993), string.Empty);
                                    }
                                    break;
                            }

                            if (endIndex == 0)
                            {
                                // The row used is the current cursor and the column is the item
                                // index, so positions line up with arrMainMatches.
                                mainListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, count] = string.Copy(currentText);
                            }
                            else
                            {
                                extraMainListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, count] = string.Copy(currentText);
                            }
                        }
                        else if (Model.CurrentCheck == CheckTypes.Wildcards && endIndex == 0 && count - 1 < pageIndex
                            && count + 1 <= checkResults.arrMainMatches.GetUpperBound(1)
                            && (object)checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count + 1] != null
                            && !string.IsNullOrEmpty(checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count + 1].Text)
                            && !(count > mainListBoxProperties.arrListBoxActualText.GetUpperBound(1)))
                        {
                            mainListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, count] = StringResources.GetString(564441037);
                        }
                        else if (endIndex == 0 && count <= checkResults.arrMainMatches.GetUpperBound(1)
                            && (object)checkResults.arrMainMatches[Model.PointInFunctionOnScreen, count] != null
                            && !(count > mainListBoxProperties.arrListBoxActualText.GetUpperBound(1)))
                        {
                            mainListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, count] = StringResources.GetString(564441037);
                        }
                    }

                    // Runs after both passes, so the second copy also carries the extra-list text
                    // filled in the second pass.
                    mainListBoxProperties.CopyActualToCurrent();
                    extraMainListBoxProperties.CopyActualToCurrent();

                    if (endIndex == 0)
                    {
                        EnsureTaskListContainerPane().MainListBox.Items.Clear();
                        // Each item starts Amber. The checks below can turn it Green, and only the
                        // branches that call AddOrReplaceErrorItem add an item, so slots that
                        // match no branch add nothing to the list.
                        for (int total = 0; total < checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 0]; total++)
                        {
                            TrafficLight light = TrafficLight.Amber;
                            if (total == 0)
                            {
                                // For the two abbreviation checks the first item is always Green.
                                // For Italics it is Green only when column 4 of the counts equals
                                // FirstUseButFirstUseRight.
                                if (Model.CurrentCheck == CheckTypes.AbbrevDefinedTwice || Model.CurrentCheck == CheckTypes.AbbrevNotUsed)
                                {
                                    light = TrafficLight.Green;
                                }
                                else if (Model.CurrentCheck == CheckTypes.Italics)
                                {
                                    if (checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 4] == (int)ItalicsPreferenceTypes.FirstUseButFirstUseRight)
                                    {
                                        light = TrafficLight.Green;
                                    }
                                }
                            }
                            // For TableTitlesMissing, any item whose text differs from resource
                            // string 564441762 is Green, so only items equal to it stay Amber at
                            // this point.
                            if (Model.CurrentCheck == CheckTypes.TableTitlesMissing && !(total > mainListBoxProperties.arrListBoxCurrentText.GetUpperBound(1)))
                            {
                                if (mainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, total] != StringResources.GetString(564441762))
                                {
                                    light = TrafficLight.Green;
                                }
                            }

                            // A real match with text is added with its display text. It is Green
                            // when that text equals resource string 564440968 or 564441037, and
                            // otherwise keeps the colour chosen above.
                            if (total <= checkResults.arrMainMatches.GetUpperBound(1) && total <= mainListBoxProperties.arrListBoxCurrentText.GetUpperBound(1)
                                && (object)checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total] != null
                                && !string.IsNullOrEmpty(checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total].Text))
                            {
                                if (mainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, total] == StringResources.GetString(564440968)
                                    || mainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, total] == StringResources.GetString(564441037))
                                {
                                    light = TrafficLight.Green;
                                }
                                AddOrReplaceErrorItem(EnsureTaskListContainerPane().MainListBox, mainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, total], light, ErrorType.Check, AddOrReplace.Add, mainListBoxProperties, true, 0, null);
                            }
                            else if (Model.CurrentCheck == CheckTypes.Wildcards && total <= mainListBoxProperties.arrListBoxActualText.GetUpperBound(1)
                                && mainListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, total] == StringResources.GetString(564441037))
                            {
                                light = TrafficLight.Green;
                                AddOrReplaceErrorItem(EnsureTaskListContainerPane().MainListBox, StringResources.GetString(564441037), light, ErrorType.Check, AddOrReplace.Add, mainListBoxProperties, false, 0, null);
                            }
                            else if (total <= mainListBoxProperties.arrListBoxActualText.GetUpperBound(1)
                                && mainListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, total] == StringResources.GetString(564441037)
                                && (object)checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total] != null)
                            {
                                light = TrafficLight.Green;
                                AddOrReplaceErrorItem(EnsureTaskListContainerPane().MainListBox, StringResources.GetString(564441037), light, ErrorType.Check, AddOrReplace.Add, mainListBoxProperties, false, 0, null);
                            }
                            else if (total + 1 < checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 0] && !(total + 1 > checkResults.arrMainMatches.GetUpperBound(1)))
                            {
                                if ((object)checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total + 1] != null
                                    && !string.IsNullOrEmpty(checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total + 1].Text)
                                    && (object)checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total] != null
                                    && checkResults.arrReverseRanges != null)
                                {
                                    if (Model.PointInFunctionOnScreen <= checkResults.arrReverseRanges.GetUpperBound(0) && total <= checkResults.arrReverseRanges.GetUpperBound(1)
                                        && (object)checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, total] != null)
                                    {
                                        if (checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total].Start == checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, total].End
                                            && checkResults.arrMainMatches[Model.PointInFunctionOnScreen, total].Start > 0)
                                        {
                                            light = TrafficLight.Green;
                                            if (!string.IsNullOrEmpty(mainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, total]))
                                            {
                                                // Uses the display text when there is any; otherwise
                                                // it falls back to resource string 564441037 with
                                                // the flag false.
                                                AddOrReplaceErrorItem(EnsureTaskListContainerPane().MainListBox, mainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, total], light, ErrorType.Check, AddOrReplace.Add, mainListBoxProperties, true, 0, null);
                                            }
                                            else
                                            {
                                                AddOrReplaceErrorItem(EnsureTaskListContainerPane().MainListBox, StringResources.GetString(564441037), light, ErrorType.Check, AddOrReplace.Add, mainListBoxProperties, false, 0, null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Extra-list items are always Amber, and only slots whose range text is
                        // non-empty are added.
                        for (int lastIndex = 0; lastIndex < checkResults.arrExtraCountResults[Model.PointInFunctionOnScreen, 0]; lastIndex++)
                        {
                            if (!string.IsNullOrEmpty(checkResults.arrExtraMainMatches[Model.PointInFunctionOnScreen, lastIndex].Text))
                            {
                                AddOrReplaceErrorItem(EnsureTaskListContainerPane().ExtraMainListBox, extraMainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, lastIndex], TrafficLight.Amber, ErrorType.Check, AddOrReplace.Add, extraMainListBoxProperties, true, 0, null);
                            }
                        }
                        // Leaves the extra list with no selection after it is filled.
                        EnsureTaskListContainerPane().ExtraMainListBox.SelectedIndex = -1;
                    }
                }

                // The fix controls and the default selection are set up only when the main list
                // got at least one item.
                if (EnsureTaskListContainerPane().MainListBox.Items.Count > 0)
                {
                    FixContainer.Group.Text = Model.CurrentCheck.WorkingAreaTitle;
                    // Passes the check's plural description as the second argument to
                    // issueInfo.With and null for every other argument, then refreshes the detail
                    // controls from the result.
                    issueInfo = issueInfo.With(null, Model.CurrentCheck.Description.Plural, null, null, null);
                    CheckDetailsHolder.PopulateControls(issueInfo);
                    // Entries 1 to 4 of arrObjectsToDisplay are read here. Entry 1 controls the
                    // preferred button, 2 the alternative button, 3 the description, and 4 which
                    // layout the description uses.
                    FixContainer.PreferredRadioButton.Visible = Model.arrObjectsToDisplay[1];
                    FixContainer.AlternativeRadioButton.Visible = Model.arrObjectsToDisplay[2];
                    if (Model.CurrentCheck == CheckTypes.NumCharacters)
                    {
                        // NumCharacters replaces the group title with column 4 of arrResultsString
                        // for the current group.
                        FixContainer.Group.Text = checkResults.arrResultsString[Model.PointInFunctionOnScreen, 4];
                    }
                    FixContainer.DescriptionOfFix.Visible = Model.arrObjectsToDisplay[3];
                    if (FixContainer.DescriptionOfFix.Visible)
                    {
                        if (Model.arrObjectsToDisplay[4])
                        {
                            // With entry 4 set, the description starts at the alternative button's
                            // top and is one preferred-button height plus 10 tall. Otherwise it
                            // starts at the preferred button's top and fills the container height
                            // minus 30.
                            FixContainer.DescriptionOfFix.Top = FixContainer.AlternativeRadioButton.Top;
                            FixContainer.DescriptionOfFix.Height = FixContainer.PreferredRadioButton.Height + 10;
                        }
                        else
                        {
                            FixContainer.DescriptionOfFix.Top = FixContainer.PreferredRadioButton.Top;
                            FixContainer.DescriptionOfFix.Height = FixContainer.Height - 30;
                        }
                        FixContainer.DescriptionOfFix.Text = Model.GetCurrentFixData().arrMainOptionButton[Model.PointInFunctionOnScreen, 0];
                    }
                    SetListItemHeights();
                    MainMatchListboxVisible();
                    if (FixContainer.PreferredRadioButton.Visible)
                    {
                        // Updating is true only while Select runs on the preferred button.
                        FixContainer.Updating = true;
                        FixContainer.PreferredRadioButton.Select();
                        FixContainer.Updating = false;
                    }

                    // A default selection is chosen only when nothing is selected yet.
                    if (EnsureTaskListContainerPane().MainListBox.SelectedIndex == -1)
                    {
                        try
                        {
                            if (Model.CurrentCheck == CheckTypes.AbbrevDefinedTwice || Model.CurrentCheck == CheckTypes.AbbrevNotUsed)
                            {
                                // The abbreviation checks select the second item, index 1.
                                EnsureTaskListContainerPane().MainListBox.SelectedIndex = 1;
                            }
                            else if (Model.CurrentCheck == CheckTypes.TableTitlesMissing)
                            {
                                // For TableTitlesMissing, the first index whose display text
                                // equals resource string 564441762 is selected. If none matches,
                                // nothing is selected.
                                for (int stepIndex = 0; stepIndex < EnsureTaskListContainerPane().MainListBox.Items.Count; stepIndex++)
                                {
                                    if (mainListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, stepIndex] == StringResources.GetString(564441762))
                                    {
                                        EnsureTaskListContainerPane().MainListBox.SelectedIndex = stepIndex;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                EnsureTaskListContainerPane().MainListBox.SelectedIndex = 0;
                            }
                        }
                        catch (Exception)
                        {
                            // If setting the selection throws, index 0 is selected when items
                            // exist; otherwise checks are processed again.
                            if (EnsureTaskListContainerPane().MainListBox.Items.Count > 0)
                            {
                                EnsureTaskListContainerPane().MainListBox.SelectedIndex = 0;
                            }
                            else
                            {
                                await ProcessChecksAsync();
                            }
                        }
                    }
                    else if (Model.CurrentCheck == CheckTypes.Italics)
                    {
                        // For Italics with the FirstUseButFirstUseRight preference, the second
                        // item is selected even when a selection already exists.
                        if (checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 4] == (int)ItalicsPreferenceTypes.FirstUseButFirstUseRight)
                        {
                            EnsureTaskListContainerPane().MainListBox.SelectedIndex = 1;
                        }
                    }
                }

                // Both reverse lists are cleared every time, even when there are no reverse ranges
                // to refill them.
                EnsureTaskListContainerPane().ReverseListBox.Items.Clear();
                EnsureTaskListContainerPane().ExtraReverseListBox.Items.Clear();
                if (checkResults.arrReverseRanges != null)
                {
                    // The reverse arrays are reallocated only when reverse ranges exist, with
                    // shapes taken from arrReverseRanges and arrExtraReverseRanges. Otherwise the
                    // earlier arrays are kept.
                    reverseListBoxProperties.arrListBoxActualText = new string[checkResults.arrReverseRanges.GetUpperBound(0) + 1, checkResults.arrReverseRanges.GetUpperBound(1) + 1];
                    checkListProperties.arrListBoxActualText = new string[checkResults.arrExtraReverseRanges.GetUpperBound(0) + 1, checkResults.arrExtraReverseRanges.GetUpperBound(1) + 1];
                }

                // first pass fills the reverse list, second pass the extra reverse list
                for (int retryCount = 0; retryCount < 2; retryCount++)
                {
                    int lineIndex;
                    if (retryCount == 0)
                    {
                        // Column 1 of the count arrays holds the number of reverse items for this
                        // group, just as column 0 holds the main count.
                        lineIndex = checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 1];
                    }
                    else
                    {
                        lineIndex = checkResults.arrExtraCountResults[Model.PointInFunctionOnScreen, 1];
                    }

                    for (int wordIndex = 0; wordIndex < lineIndex; wordIndex++)
                    {
                        // As with isFinished above, this is true only for a slot whose range has
                        // non-empty Text.
                        bool hasChanged = false;
                        if (retryCount == 0)
                        {
                            if ((object)checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, wordIndex] != null)
                            {
                                if (!string.IsNullOrEmpty(checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, wordIndex].Text))
                                {
                                    hasChanged = true;
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(checkResults.arrExtraReverseRanges[Model.PointInFunctionOnScreen, wordIndex].Text))
                            {
                                hasChanged = true;
                            }
                        }

                        if (hasChanged)
                        {
                            Range nextRange;
                            if (retryCount == 0)
                            {
                                nextRange = checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, wordIndex].Duplicate;
                            }
                            else
                            {
                                nextRange = checkResults.arrExtraReverseRanges[Model.PointInFunctionOnScreen, wordIndex].Duplicate;
                            }
                            string nextText = nextRange.Text;
                            int startPos = nextRange.Start;
                            int endPos = nextRange.End;
                            try
                            {
                                // The same two-character widening used in the default branch: the
                                // widened text becomes the surrounding text, and the saved bounds
                                // are restored whether or not the move throws.
                                nextRange.MoveStart(Word.WdUnits.wdCharacter, -2);
                                nextRange.MoveEnd(Word.WdUnits.wdCharacter, 2);
                                nextText = nextRange.Text;
                                nextRange.SetRange(startPos, endPos);
                            }
                            catch
                            {
                                nextRange.SetRange(startPos, endPos);
                            }
                            nextRange.Expand(Word.WdUnits.wdSentence);
                            string tail = string.Empty;
                            if (retryCount == 0)
                            {
                                // Display text is built from the sentence, the stored reverse
                                // range text and the widened text.
                                tail = TextAdjuster.GetTextForListbox(nextRange.Text, checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, wordIndex].Text, nextText);
                            }
                            else
                            {
                                tail = TextAdjuster.GetTextForListbox(nextRange.Text, checkResults.arrExtraReverseRanges[Model.PointInFunctionOnScreen, wordIndex].Text, nextText);
                            }
                            if (retryCount == 0)
                            {
                                reverseListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, wordIndex] = string.Copy(tail);
                            }
                            else
                            {
                                checkListProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, wordIndex] = string.Copy(tail);
                            }
                        }
                        else if (Model.CurrentCheck == CheckTypes.Wildcards && retryCount == 0 && wordIndex - 1 < lineIndex
                            && wordIndex + 1 <= checkResults.arrReverseRanges.GetUpperBound(1)
                            && (object)checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, wordIndex + 1] != null
                            && !string.IsNullOrEmpty(checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, wordIndex + 1].Text))
                        {
                            reverseListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, wordIndex] = StringResources.GetString(564441037);
                        }
                        else if (retryCount == 0 && (object)checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, wordIndex] != null)
                        {
                            reverseListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, wordIndex] = StringResources.GetString(564441037);
                        }
                    }

                    // The reverse lists are filled only when reverse ranges exist, after copying
                    // the actual text to the current text for both reverse property sets.
                    if (checkResults.arrReverseRanges != null)
                    {
                        reverseListBoxProperties.CopyActualToCurrent();
                        checkListProperties.CopyActualToCurrent();
                        if (retryCount == 0)
                        {
                            for (int tailLength = 0; tailLength < checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 1]; tailLength++)
                            {
                                TrafficLight previousLight = TrafficLight.Amber;
                                if ((object)checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength] != null)
                                {
                                    if (!string.IsNullOrEmpty(checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength].Text))
                                    {
                                        // A reverse item with text is Green only when its display
                                        // text equals resource string 564440968 or 564441037;
                                        // otherwise it stays Amber.
                                        if (reverseListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, tailLength] == StringResources.GetString(564440968)
                                            || reverseListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, tailLength] == StringResources.GetString(564441037))
                                        {
                                            previousLight = TrafficLight.Green;
                                        }
                                        AddOrReplaceErrorItem(EnsureTaskListContainerPane().ReverseListBox, reverseListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, tailLength], previousLight, ErrorType.Check, AddOrReplace.Add, reverseListBoxProperties, true, 0, null);
                                    }
                                    else if (reverseListBoxProperties.arrListBoxActualText[Model.PointInFunctionOnScreen, tailLength] == StringResources.GetString(564441037))
                                    {
                                        previousLight = TrafficLight.Green;
                                        AddOrReplaceErrorItem(EnsureTaskListContainerPane().ReverseListBox, StringResources.GetString(564441037), previousLight, ErrorType.Check, AddOrReplace.Add, mainListBoxProperties, false, 0, null);
                                    }
                                }
                                else if (tailLength + 1 < checkResults.arrResultsCount[Model.PointInFunctionOnScreen, 1])
                                {
                                    if ((object)checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength + 1] != null)
                                    {
                                        if (!string.IsNullOrEmpty(checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength + 1].Text))
                                        {
                                            if ((object)checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength] != null)
                                            {
                                                if (checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength].Start == checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength].End)
                                                {
                                                    if (checkResults.arrReverseRanges[Model.PointInFunctionOnScreen, tailLength].Start > 0)
                                                    {
                                                        previousLight = TrafficLight.Green;
                                                        if (!string.IsNullOrEmpty(reverseListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, tailLength]))
                                                        {
                                                            AddOrReplaceErrorItem(EnsureTaskListContainerPane().ReverseListBox, reverseListBoxProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, tailLength], previousLight, ErrorType.Check, AddOrReplace.Add, reverseListBoxProperties, true, 0, null);
                                                        }
                                                        else
                                                        {
                                                            AddOrReplaceErrorItem(EnsureTaskListContainerPane().ReverseListBox, StringResources.GetString(564441037), previousLight, ErrorType.Check, AddOrReplace.Add, reverseListBoxProperties, false, 0, null);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Extra reverse items are always Amber, and only slots with non-empty
                            // range text are added.
                            for (int itemIndex = 0; itemIndex < checkResults.arrExtraCountResults[Model.PointInFunctionOnScreen, 1]; itemIndex++)
                            {
                                if (!string.IsNullOrEmpty(checkResults.arrExtraReverseRanges[Model.PointInFunctionOnScreen, itemIndex].Text))
                                {
                                    AddOrReplaceErrorItem(EnsureTaskListContainerPane().ExtraReverseListBox, checkListProperties.arrListBoxCurrentText[Model.PointInFunctionOnScreen, itemIndex], TrafficLight.Amber, ErrorType.Check, AddOrReplace.Add, checkListProperties, true, 0, null);
                                }
                            }
                        }
                    }
                }

                // The pane is refreshed only for checks with a positive Id.
                if (Model.CurrentCheck.Id > 0)
                {
                    Refresh();
                }
                // Both reverse lists are left with no selection.
                EnsureTaskListContainerPane().ReverseListBox.SelectedIndex = -1;
                EnsureTaskListContainerPane().ExtraReverseListBox.SelectedIndex = -1;
                // When the preferred button is shown and the alternative is not, the description
                // is replaced with column 0 of arrReverseOptionButton for the current group.
                if (!Model.arrObjectsToDisplay[2] && Model.arrObjectsToDisplay[1])
                {
                    FixContainer.DescriptionOfFix.Text = Model.GetCurrentFixData().arrReverseOptionButton[Model.PointInFunctionOnScreen, 0];
                }
            }
            else
            {
                // The cursor is already at the last group. No pass is recorded here, and the final
                // branch decides whether to move to the next check.
                nothingToShow = true;
            }

            if (!nothingToShow)
            {
                // Progress is worked out from the selected checks, the current check, the cursor
                // and the last row index. It is assigned only when it falls between 0 and the
                // bar's Maximum, so a value of 120 with a Maximum of 100 leaves the bar unchanged.
                int batchSize = Helpers.ProgressHelper.CalculateProgress(Model.SelectedChecks, Model.CurrentCheck, Model.PointInFunctionOnScreen, checkResults.arrResultsCount.GetUpperBound(0));
                if (batchSize >= 0 && !(batchSize > EnsureTaskListContainerPane().ProgressBar.Maximum))
                {
                    EnsureTaskListContainerPane().ProgressBar.Value = batchSize;
                }

                // The Contractions balloon appears only when that check's main list has items and
                // the cursor is at 1, the second group.
                if (Model.CurrentCheck == CheckTypes.Contractions && EnsureTaskListContainerPane().MainListBox.Items.Count > 0 && Model.PointInFunctionOnScreen == 1)
                {
                    ShowBalloonHelp(BalloonPurpose.Contractions);
                }
                else if (checkResults.arrResultsCount[0, 0] > 0)
                {
                    // activeListIndex counts displays in which the first group has a positive main
                    // count. The navigation balloon appears only when the count reaches exactly 3;
                    // on other counts, the abbreviation checks get their own balloon.
                    activeListIndex = activeListIndex + 1;
                    if (activeListIndex == 3)
                    {
                        ShowBalloonHelp(BalloonPurpose.NavigateResults);
                    }
                    else if (Model.CurrentCheck == CheckTypes.AbbrevNotUsed || Model.CurrentCheck == CheckTypes.AbbrevDefinedTwice)
                    {
                        ShowBalloonHelp(BalloonPurpose.Abbreviations);
                    }
                }

                if (Model.arrObjectsToDisplay[2])
                {
                    // progressCount counts displays that show the alternative option. On the third
                    // such display, the PreferOtherOption balloon appears if issueInfo allows it.
                    progressCount = progressCount + 1;
                    if (progressCount == 3)
                    {
                        if (issueInfo.DisplayPreferOtherOptionBalloon)
                        {
                            ShowBalloonHelp(BalloonPurpose.PreferOtherOption);
                        }
                    }
                }
            }
            else if (!Model.cycleAllTests || (int)Model.CurrentCheck.Id < LastCycledCheckId)
            {
                // Reached whenever there was nothing to show. This happens unless all tests are
                // being cycled and the Id has reached LastCycledCheckId. MoveToNextCheck runs
                // before ProcessChecksAsync is awaited.
                MoveToNextCheck();
                await ProcessChecksAsync();
            }
        }

        #endregion
    }
}
