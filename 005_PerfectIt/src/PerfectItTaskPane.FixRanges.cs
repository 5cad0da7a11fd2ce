/*
 * Applies, or takes back, the suggested correction for one result line or for every line of the
 * check now shown in a Word document. FixRangesAsync reads the listbox and parallel arrays of
 * ranges, suggestions, pre-fix texts and line texts, all indexed as [PointInFunctionOnScreen,
 * row]. It trims control characters from each range, then picks a strategy from the check type:
 * replacing text through a Ranges helper, asking for a term or definition in an InputBox,
 * inserting a definition, or toggling italics and superscript. A fixed line is replaced in the
 * listbox with the LANG26 text in green, while Undo writes back the text saved in arrOldText2D
 * during the fix and returns the line to amber. isCheckingStarted is held true for the call, Fix
 * All adds failed lines to selectedCheckCount, and JumpToErrorAsync runs at the end.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using TorvoTor.Controls.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.PerfectIt.ConnectorUI.Commands;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Abbreviations;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;
using TorvoTor.PerfectIt.Core.Gather;
using TorvoTor.PerfectIt.Core.Gather.DataTypes;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.StyleSheetEditor;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.Services;
using TorvoTor.PerfectIt.UI.Winforms.DataTypes;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;
using LanguageExt;
using NLog;
using PerfectIt.DataTypes;
using PerfectIt.Helpers;
using PerfectIt.Models;
using PerfectIt.Properties;
using Interop = TorvoTor.PerfectIt.Interop;
using SearchDirection = PerfectIt.DataTypes.SearchDirection;

namespace PerfectIt;

public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
{
    /// <summary>
    /// Word's object model reports and accepts -1 for True and 0 for False on font flags, so these
    /// constants are compared against Range.Italic and written back to Range.Italic and
    /// Font.Superscript in both the fix and the undo paths.
    /// </summary>
    private const int WordFontTrue = -1;
    private const int WordFontFalse = 0;

    /// <summary>
    /// Takes a range on the document and "fixes" it in line with a particular
    /// message (held in the checkbox in the relevant line of the listbox).
    /// </summary>
    public async Task FixRangesAsync(FixButtonAction action = FixButtonAction.Fix)
    {
        // Set for the whole run and cleared only at the very end, after JumpToErrorAsync has
        // finished, so it spans both the edits and the jump.
        this.isCheckingStarted = true;
        
        (ListBox listbox, Interop.Word.Range[,] arrRange2D, string[,] strA, string[,] arrOldText2D, MyListBoxProperties listboxProperties) =
            this.GetCurrentListBoxData();

        // One Ranges helper serves the whole call, built over docTesting. Every text replacement
        // below goes through its ReplaceFunction with objRange passed by ref, so the helper may
        // hand back a different range, which later steps such as the unchanged-text test then
        // read.
        Ranges objRangeFunctions = new(this.FeaturesService, this.SpellingService, this.Logger, this.StyleService, this.wordApplication, this.currentPage, this.Model.docTesting);
        
        // Captured before RefreshListBoxResults runs; for Fix and Undo this is the only row
        // handled.
        int intLineSelected = listbox.SelectedIndex;

        this.RefreshListBoxResults(listbox, arrOldText2D, arrRange2D, listboxProperties);

        int intCheckItemLoop = intLineSelected;
        int intCheckItemLoopMax = intCheckItemLoop + 1;

        if (action == FixButtonAction.FixAll)
        {
            // Loop through all items
            intCheckItemLoop = 0;
            // Fix All widens the window to every listbox line, so a list of 10 lines gives rows 0
            // to 9.
            intCheckItemLoopMax = listbox.Items.Count;

            // But, if we're dealing with the checks below, we need to start 
            // from the second item
            if ((this.Model.CurrentCheck == CheckTypes.AbbrevDefinedTwice) || (this.Model.CurrentCheck == CheckTypes.AbbrevNotUsed))
            {
                // For these two abbreviation checks row 0 is left out of Fix All, so with 10 lines
                // only rows 1 to 9 are handled.
                intCheckItemLoop = 1;
            }
        }

        for (int intFixItemLoop = intCheckItemLoop; intFixItemLoop < intCheckItemLoopMax; intFixItemLoop++)
        {
            // The shown text of the line decides the path: lines reading LANG09 or LANG11 are not
            // fixed at all and fall to the message at the end of the loop.
            string currentText = listboxProperties.arrListBoxCurrentText[this.Model.PointInFunctionOnScreen, intFixItemLoop];

            if ((currentText != Resources.LANG09) &&
                (currentText != Resources.LANG11))
            {
                if (action == FixButtonAction.FixAll)
                {
                    // Clears Word's undo list on docTesting before each item of a Fix All, so
                    // Word's own undo cannot step back over earlier items of the batch.
                    this.Model.docTesting.UndoClear();
                }

                // blnFixError marks a line whose fix threw or changed nothing; blnIgnore marks a
                // line skipped by the user or by the MultiDoc setting, and it silences the error
                // report further down.
                bool blnFixError = false;

                bool blnIgnore = false;

                Interop.Word.Range objRange = arrRange2D[this.Model.PointInFunctionOnScreen, intFixItemLoop];

                // The property pattern also rules out a null range, so trimming is skipped for
                // missing or empty ranges.
                if (objRange is { Text.Length: > 0 })
                {
                    // Wildcard results keep their exact bounds; the ranges of all other checks
                    // have control characters trimmed from both ends.
                    if (this.Model.CurrentCheck != CheckTypes.Wildcards)
                    {
                        // A range of exactly one space or exactly nine spaces is never trimmed,
                        // and the fix step later refuses to run on it.
                        if ((objRange.Text != " ") && (objRange.Text != "         "))
                        {
                            // Each pass looks at the last character; when its code is below 32 the
                            // end moves back one character. The counter is stepped back too, so it
                            // stays at 0 and the trim repeats until a character of 32 or above is
                            // found or the text runs out. E.g. a range holding "word" then a
                            // paragraph mark and a tab ends as "word".
                            for (int intRangeLoop = 0; intRangeLoop < objRange.Text.Length; intRangeLoop++)
                            {
                                string strTestCharacter = objRange.Text.Substring(objRange.Text.Length - 1, 1);
                            
                                if (strTestCharacter.First().IsBelow32())
                                {
                                    objRange.MoveEnd(Interop.Word.WdUnits.wdCharacter, -1);
                                    intRangeLoop--;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        if ((objRange.Text != " ") && (objRange.Text != "         "))
                        {
                            // Same trim at the start: each leading character below 32 moves the
                            // start forward by one character, stopping at the first character of
                            // 32 or above.
                            for (int intRangeLoop = 0; intRangeLoop < objRange.Text.Length; intRangeLoop++)
                            {
                                string strTestCharacter = objRange.Text.Substring(0, 1);
                            
                                if (strTestCharacter.First().IsBelow32())
                                {
                                    objRange.MoveStart(Interop.Word.WdUnits.wdCharacter, +1);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // The text after trimming is kept so the test after the switch can tell whether
                // the fix changed anything.
                string oldText = objRange.Text;

                if ((action == FixButtonAction.Fix) || (action == FixButtonAction.FixAll))
                {
                    // blnRun stays true unless the trimmed text holds the character with code 5,
                    // is one of the two all-space forms, or is a single character below 32; when
                    // false nothing is edited, and the unchanged text then counts as an error
                    // below.
                    bool blnRun = true;
                    if ((oldText == null) == false)
                    {
                        if (oldText.IndexOf('\x05') > -1)
                        {
                            blnRun = false;
                        }
                        else if ((objRange.Text == " ") || (objRange.Text == "         "))
                        {
                            blnRun = false;
                        }
                        else if (objRange.Text.Length == 1)
                        {
                            if (objRange.Text.First().IsBelow32())
                            {
                                blnRun = false;
                            }
                        }
                    }

                    if (blnRun)
                    {
                        // A line already showing LANG26, the text set after a successful fix, is
                        // not fixed again, and neither is a line showing LANG15.
                        if ((currentText != Resources.LANG15) &&
                            (currentText != Resources.LANG26))
                        {
                            try
                            {
                                // The text before the edit is saved per row; the Undo branch
                                // writes it back into the document.
                                arrOldText2D[this.Model.PointInFunctionOnScreen, intFixItemLoop] = objRange.Text;

                                // The check's Id is cast to WdsCheckTypes to pick the fix
                                // strategy, so the case labels must line up with those Id values.
                                WdsCheckTypes wdsCheckTypeValue = (WdsCheckTypes)this.Model.CurrentCheck.Id;

                                switch (wdsCheckTypeValue)
                                {
                                    // The user is asked for the replacement in a dialog prefilled
                                    // with the current range text. Cancel, or the MultiDoc
                                    // setting, which never shows the dialog, marks the line as
                                    // ignored; OK with unchanged text is also treated as ignored,
                                    // so only a different entry reaches ReplaceFunction.
                                    case WdsCheckTypes.UserTerms:
                                    case WdsCheckTypes.FindAndReplace:
                                    case WdsCheckTypes.NumberOf:
                                        string terminologyForThisLine = string.Empty;
                                        if (!Settings.Default.MultiDoc)

                                        {
                                            using (InputBox frmCustom = new(Resources.LANG364, objRange.Text))
                                            {
                                                frmCustom.StartPosition = FormStartPosition.CenterParent;
                                                if (DialogHelper.IsYesOrOK(frmCustom.ShowDialog()))
                                                {
                                                    terminologyForThisLine = frmCustom.TextInputted;
                                                }
                                                else
                                                {
                                                    if (frmCustom.DialogResult == DialogResult.Cancel)
                                                    {
                                                        blnIgnore = true;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            blnIgnore = true;
                                        }

                                        if (!blnIgnore)
                                        {
                                            if (terminologyForThisLine != objRange.Text)
                                            {
                                                objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, terminologyForThisLine);
                                            }
                                            else
                                            {
                                                blnIgnore = true;
                                            }
                                        }
                                        break;

                                    case WdsCheckTypes.AbbrevDefinedTwice:
                                    case WdsCheckTypes.AbbrevUsedBeforeDefinition:
                                        string strAbbreviation = string.Empty;
                                        string strDefinition = string.Empty;

                                        // The abbreviation comes from column 3 of the results row
                                        // for use-before-definition and from column 1 for
                                        // defined-twice, and the definition from column 4. The row
                                        // is picked by PointInFunctionOnScreen, not by the loop
                                        // index, so every item of a Fix All shares the same
                                        // abbreviation and definition.
                                        if (this.Model.CurrentCheck == CheckTypes.AbbrevUsedBeforeDefinition)
                                        {
                                            strAbbreviation = this.Model.GetCurrentCheckDataModel().arrResultsString[this.Model.PointInFunctionOnScreen, 3];
                                        }
                                        else if (this.Model.CurrentCheck == CheckTypes.AbbrevDefinedTwice)
                                        {
                                            strAbbreviation = this.Model.GetCurrentCheckDataModel().arrResultsString[this.Model.PointInFunctionOnScreen, 1];
                                        }

                                        strDefinition = this.Model.GetCurrentCheckDataModel().arrResultsString[this.Model.PointInFunctionOnScreen, 4];

                                        AbbreviationsBase abbreviationsBase = new(this.Model.CurrentCheck);

                                        bool blnFixWasValid = false;

                                        // CanAcroBeFixed gates the replacement for defined-twice
                                        // every time, and for use-before-definition only when the
                                        // selected line is the last one in the listbox; other
                                        // lines go ahead without the test.
                                        if ((this.Model.CurrentCheck == CheckTypes.AbbrevDefinedTwice) || (listbox.SelectedIndex == listbox.Items.Count - 1))
                                        {
                                            blnFixWasValid = abbreviationsBase.CanAcroBeFixed(objRange.Text, strAbbreviation, strDefinition);
                                        }
                                        else
                                        {
                                            blnFixWasValid = true;
                                        }

                                        if (blnFixWasValid)
                                        {
                                            // string.Copy gives a separate instance of the
                                            // suggested text, which the trailing-character step
                                            // below may shorten while strA keeps its entry.
                                            string strToFix = string.Copy(strA[this.Model.PointInFunctionOnScreen, intFixItemLoop]);

                                            if (this.Model.CurrentCheck == CheckTypes.AbbrevDefinedTwice)
                                            {
                                                // If the suggestion ends with the LANG36 character
                                                // and the document already has that character right
                                                // after the range, the suggestion drops its own copy
                                                // so the result holds one. E.g. with c as that
                                                // character, suggestion "Xc" and document text "Yc"
                                                // where the range covers "Y", the range becomes "X"
                                                // and the following c stays. The end moves out one
                                                // to look and back one, so the replacement covers
                                                // only the original range.
                                                if (strToFix.Substring(strToFix.Length - 1, 1) == Resources.LANG36)
                                                {
                                                    // Double up on this
                                                    objRange.MoveEnd(Interop.Word.WdUnits.wdCharacter, 1);
                                                    if (objRange.Text.Substring(objRange.Text.Length - 1, 1) == Resources.LANG36)
                                                    {
                                                        strToFix = strToFix.Substring(0, strToFix.Length - 1);
                                                    }

                                                    // Put the range back
                                                    objRange.MoveEnd(Interop.Word.WdUnits.wdCharacter, -1);
                                                }
                                            }

                                            objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, strToFix);
                                        }
                                        break;

                                    case WdsCheckTypes.AbbrevNotDefined:
                                        // Ask the user for the definition to insert next to the abbreviation
                                        string strDefinitionToAdd = string.Empty;

                                        // With MultiDoc set no dialog is shown and the definition
                                        // stays empty, so the line is ignored.
                                        if (!Settings.Default.MultiDoc)
                                        {
                                            // The suggested definition from strA prefills the
                                            // dialog when there is one; any dialog result other
                                            // than Yes or OK clears it, which marks the line as
                                            // ignored.
                                            if (!string.IsNullOrEmpty(strA[this.Model.PointInFunctionOnScreen, intFixItemLoop]))
                                            {
                                                strDefinitionToAdd = string.Copy(strA[this.Model.PointInFunctionOnScreen, intFixItemLoop]);
                                            }

                                            using (InputBox frmDefinition = new(StringResources.GetString(564440166), strDefinitionToAdd))
                                            {
                                                frmDefinition.StartPosition = FormStartPosition.CenterParent;
                                                if (DialogHelper.IsYesOrOK(frmDefinition.ShowDialog()))
                                                {
                                                    strDefinitionToAdd = frmDefinition.TextInputted;
                                                }
                                                else
                                                {
                                                    strDefinitionToAdd = string.Empty;
                                                }
                                            }
                                        }

                                        if (strDefinitionToAdd != string.Empty)
                                        {
                                            bool blnDefinitionFirst = true;

                                            // Scans the style settings rows; the first row whose
                                            // name column equals resource 564440121 and whose
                                            // value column differs from resource 564406882
                                            // switches to placing the abbreviation first. With no
                                            // style results, or no such row, the definition goes
                                            // first.
                                            if (this.Model.GetCurrentCheckDataModel().StyleResults != null)
                                            {
                                                for (int intSettingLoop = 0; intSettingLoop <= this.Model.GetCurrentCheckDataModel().StyleResults.Settings.GetUpperBound(0); intSettingLoop++)
                                                {
                                                    if (!string.IsNullOrEmpty(this.Model.GetCurrentCheckDataModel().StyleResults.Settings[intSettingLoop, 0]))
                                                    {
                                                        if (this.Model.GetCurrentCheckDataModel().StyleResults.Settings[intSettingLoop, 0] == StringResources.GetString(564440121))
                                                        {
                                                            if (this.Model.GetCurrentCheckDataModel().StyleResults.Settings[intSettingLoop, 1] != StringResources.GetString(564406882))
                                                            {
                                                                blnDefinitionFirst = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Let P be resource 564440097 and Q resource
                                            // 564412874. For a range "ABC" and definition "Def",
                                            // abbreviation-first appends P "Def" Q to give "ABC" P
                                            // "Def" Q, while definition-first builds "Def" P "ABC"
                                            // Q around the range.
                                            if (!blnDefinitionFirst)
                                            {
                                                objRange.InsertAfter(StringResources.GetString(564440097) + strDefinitionToAdd + StringResources.GetString(564412874));
                                            }
                                            else
                                            {
                                                objRange.InsertBefore(strDefinitionToAdd + StringResources.GetString(564440097));
                                                objRange.InsertAfter(StringResources.GetString(564412874));
                                            }

                                            // Word's InsertBefore and InsertAfter widen the range
                                            // to take in the new text, so Select highlights the
                                            // abbreviation together with its inserted definition.
                                            objRange.Select();
                                        }
                                        else
                                        {
                                            blnIgnore = true;
                                        }
                                        break;

                                    case WdsCheckTypes.BulletedLists:
                                    case WdsCheckTypes.ItalicCitationsOfCaseLaw:
                                    case WdsCheckTypes.HeadingCapitalisation:
                                    case WdsCheckTypes.TableCapitalisation:
                                    case WdsCheckTypes.ListPunctuation:
                                        // Same one-copy rule for the LANG36 character as in the
                                        // abbreviation case. An empty suggestion makes Substring
                                        // throw, which the catch below turns into a fix error.
                                        string strLine = strA[this.Model.PointInFunctionOnScreen, intFixItemLoop];

                                        if (strLine.Substring(strLine.Length - 1, 1) == Resources.LANG36)
                                        {
                                            // Double up on this
                                            objRange.MoveEnd(Interop.Word.WdUnits.wdCharacter, 1);
                                            if (objRange.Text.Substring(objRange.Text.Length - 1, 1) == Resources.LANG36)
                                            {
                                                strLine = strLine.Substring(0, strLine.Length - 1);
                                            }

                                            // Put the range back
                                            objRange.MoveEnd(Interop.Word.WdUnits.wdCharacter, -1);
                                        }

                                        objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, strLine);
                                        break;

                                    case WdsCheckTypes.StylePoints:
                                        string inputText = strA[this.Model.PointInFunctionOnScreen, intFixItemLoop];

                                        bool blnFixWillGoAhead = true;

                                        // Column 2 of the results row gives the style kind and
                                        // column 3 a further count; both are read by
                                        // PointInFunctionOnScreen, so all items of a Fix All share
                                        // them.
                                        StyleTypes styleType = (StyleTypes)this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 2];

                                        // For ordinals the fix is dropped when the suggestion
                                        // already matches the range: case-insensitively when
                                        // column 3 is 2 or more, exactly otherwise. E.g.
                                        // suggestion "1ST" against range "1st" is skipped when
                                        // column 3 is 2, and replaced when it is 1.
                                        if (styleType == StyleTypes.Ordinals)
                                        {
                                            if (this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 3] >= 2)
                                            {
                                                if (inputText.ToLower() == objRange.Text.ToLower())
                                                {
                                                    blnFixWillGoAhead = false;
                                                }
                                            }
                                            else
                                            {
                                                if (inputText == objRange.Text)
                                                {
                                                    blnFixWillGoAhead = false;
                                                }
                                            }
                                        }
                                        else if (styleType == StyleTypes.Percentages)
                                        {
                                            // If the suggestion starts with the character from
                                            // resource 564419369 and the document has that same
                                            // character right before the range, the suggestion
                                            // loses its leading character so it is not doubled.
                                            // The start moves back one to look and forward one to
                                            // restore the range.
                                            if (inputText.Substring(0, 1) == StringResources.GetString(564419369))
                                            {
                                                objRange.Start = objRange.Start - 1;
                                                if (objRange.Text.Substring(0, 1) == StringResources.GetString(564419369))
                                                {
                                                    inputText = inputText.Substring(1, inputText.Length - 1);
                                                }

                                                objRange.Start = objRange.Start + 1;
                                            }
                                        }

                                        if (blnFixWillGoAhead)
                                        {
                                            objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, inputText);
                                        }

                                        // ApplyRangeSuperscriptFormatting is called with false
                                        // when the replacement was skipped, or for ordinals with
                                        // column 3 at 2 or more; the Undo branch calls it with
                                        // true for that same ordinal case.
                                        if (!blnFixWillGoAhead || ((this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 3] >= 2) && ((StyleTypes)this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 2] == StyleTypes.Ordinals)))
                                        {
                                            this.ApplyRangeSuperscriptFormatting(ref objRange, false);
                                        }
                                        break;

                                    case WdsCheckTypes.SuperscriptNumbers:

                                        // When the range lacks the LANG39 text only the formatting
                                        // is changed; otherwise the text is replaced with the
                                        // suggestion and the whole range is then superscripted.
                                        if (objRange.Text.IndexOf(Resources.LANG39) == -1)
                                        {
                                            this.ApplyCharacterScriptFormatting(ref objRange, false);
                                        }
                                        else
                                        {
                                            // Fix back up to the TRUE character
                                            objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, strA[this.Model.PointInFunctionOnScreen, intFixItemLoop]);
                                            objRange.Font.Superscript = WordFontTrue;
                                        }
                                        break;

                                    case WdsCheckTypes.Italics:
                                        // A toggle: -1 becomes 0, and any other value, a mixed
                                        // result included, becomes -1. The Undo branch runs the
                                        // same toggle, which flips the range back.
                                        int intItalicCheck = objRange.Italic;

                                        if (intItalicCheck == WordFontTrue)
                                        {
                                            objRange.Italic = WordFontFalse;
                                        }
                                        else
                                        {
                                            objRange.Italic = WordFontTrue;
                                        }
                                        break;

                                    default:

                                        // We must provide an alternative for the remainder

                                        string altFix = strA[this.Model.PointInFunctionOnScreen, intFixItemLoop];

                                        // Every check not named in the cases above is fixed by
                                        // plain replacement with the suggested text.
                                        objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, altFix);

                                        // For capitalised phrases the text of the alternative
                                        // radio button is passed with strPhrasesInCaps to
                                        // NotACappedPhrase, and the result is stored back in the
                                        // shared check data.
                                        if (this.Model.CurrentCheck == CheckTypes.CapOfPhrases)
                                        {
                                            this.Model.CommonCheckData.strPhrasesInCaps = TorvoTor.PerfectIt.Core.Helpers.StringExtensions.NotACappedPhrase(this.FixContainer.AlternativeRadioButton.Text, this.Model.CommonCheckData.strPhrasesInCaps);
                                        }

                                        break;
                                }
                            }
                            catch
                            {
                                // Any exception from the switch, from the dialogs or the Word
                                // calls alike, marks the line as a fix error; nothing is logged or
                                // rethrown.
                                blnFixError = true;
                            }
                        }
                    }

                    // Text unchanged after a fix means it failed or did nothing. Italics and
                    // Superscript are exempt because their fixes change only formatting, and a
                    // StylePoints ordinal with column 3 at 2 or more is accepted unchanged,
                    // matching the formatting-only step applied to it above.
                    if ((objRange.Text is not null) && (oldText == objRange.Text))
                    {
                        if ((this.Model.CurrentCheck != CheckTypes.Italics) && (this.Model.CurrentCheck != CheckTypes.Superscript))
                        {
                            // A wildcard line counts as failed only when its suggestion holds no
                            // LANG67 text.
                            if (this.Model.CurrentCheck == CheckTypes.Wildcards)
                            {
                                // See if we're not dealing with a replacement token (which 
                                // as we're in wildcard searches, won't change the text because
                                // it evaluates to nothing) - this covers three different tokens 
                                // we need to work around 24/4/2019
                                if (strA[this.Model.PointInFunctionOnScreen, intFixItemLoop].IndexOf(Resources.LANG67) == -1)
                                {
                                    blnFixError = true;
                                }
                            }
                            else if (this.Model.CurrentCheck == CheckTypes.StylePoints)
                            {
                                // Green ticks ordinals need to be accounted for - 5/8/2019
                                if ((this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 3] >= 2) && ((StyleTypes)this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 2] == StyleTypes.Ordinals))
                                {
                                    // It's all okay
                                }
                                else
                                {
                                    blnFixError = true;
                                }
                            }
                            else
                            {
                                blnFixError = true;
                            }
                        }
                    }

                    // A single Fix shows LANG129 unless MultiDoc is set and turns screen updating
                    // back on; Fix All shows nothing and adds one to selectedCheckCount per failed
                    // line, except lines already showing LANG26. Ignored lines get neither and
                    // keep their current listbox text.
                    if (blnFixError)
                    {
                        if (!blnIgnore)
                        {
                            if (action != FixButtonAction.FixAll)
                            {
                                if (!Settings.Default.MultiDoc)
                                {
                                    DialogHelper.ShowBox(this, Resources.LANG129, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                                    this.wordApplication.ScreenUpdating = true;
                                }
                            }
                            else
                            {
                                // Only add to the error total if it's not a green tick - otherwise green ticks are
                                // counted in the error count when this lets us know when we can just "Fix All" and
                                // not with errors, which in the case of "Fix All" we need to just step over 5/8/2019.
                                if (listboxProperties.arrListBoxCurrentText[this.Model.PointInFunctionOnScreen, intFixItemLoop] != Resources.LANG26)
                                {
                                    this.selectedCheckCount += 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A successful fix replaces this row's line with LANG26 in green, then the
                        // Fix All buttons are refreshed for the current check.
                        this.AddOrReplaceErrorItem(listbox, Resources.LANG26, TrafficLight.Green, ErrorType.Check, AddOrReplace.Replace, listboxProperties, true, intFixItemLoop, null);
                        this.UpdateFixAllButtons(this.Model.CurrentCheck);
                    }
                }
                else
                {
                    // Undo writes back the text saved in arrOldText2D when the line was fixed; any
                    // action other than Fix, FixAll or Undo leaves the line untouched.
                    if (action == FixButtonAction.Undo)
                    {
                        try
                        {
                            if (objRange is { Text.Length: > 0 })
                            {
                                // We also don't want to undo this substitution - when this check preceded
                                // $PAIRS, errors had 6+ characters and it also can be called this intermittently - 
                                // beats me how/why.
                                if (objRange.Text.IndexOf('\x05') == -1)
                                {
                                    if (this.Model.CurrentCheck == CheckTypes.Italics)
                                    {
                                        int intItalicCheck = objRange.Italic;

                                        if (intItalicCheck == WordFontTrue)
                                        {
                                            objRange.Italic = WordFontFalse;
                                        }
                                        else
                                        {
                                            objRange.Italic = WordFontTrue;
                                        }
                                    }
                                    else if (this.Model.CurrentCheck == CheckTypes.StylePoints)
                                    {
                                        // StylePoints restores the saved text and, for ordinals
                                        // with column 3 at 2 or more, calls
                                        // ApplyRangeSuperscriptFormatting with true to mirror the
                                        // fix.
                                        objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, arrOldText2D[this.Model.PointInFunctionOnScreen, intFixItemLoop]);

                                        // Green ticks ordinals need to be accounted for - 5/8/2019
                                        if ((this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 3] >= 2) && ((StyleTypes)this.Model.GetCurrentCheckDataModel().arrResultsCount[this.Model.PointInFunctionOnScreen, 2] == StyleTypes.Ordinals))
                                        {
                                            this.ApplyRangeSuperscriptFormatting(ref objRange, true);
                                        }
                                    }
                                    else if (this.Model.CurrentCheck == CheckTypes.Superscript)
                                    {
                                        // Mirrors the SuperscriptNumbers fix: saved text without
                                        // LANG39 has only its formatting reverted; otherwise the
                                        // saved text is written back and superscript is turned
                                        // off.
                                        if (arrOldText2D[this.Model.PointInFunctionOnScreen, intFixItemLoop].IndexOf(Resources.LANG39) == -1)
                                        {
                                            // This will use the current range to know where to go and stop doing the formatting
                                            this.ApplyCharacterScriptFormatting(ref objRange, true);
                                        }
                                        else
                                        {
                                            // Follows the same pattern as SuperscriptNumbers - as the "true" character
                                            // number we need is more than one character in length
                                            objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, arrOldText2D[this.Model.PointInFunctionOnScreen, intFixItemLoop]);

                                            objRange.Font.Superscript = WordFontFalse;
                                        }
                                    }
                                    else
                                    {
                                        objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, arrOldText2D[this.Model.PointInFunctionOnScreen, intFixItemLoop]);
                                    }

                                    // After an undo the line gets back its original text from
                                    // arrListBoxActualText in amber, and the Fix All buttons are
                                    // refreshed.
                                    this.AddOrReplaceErrorItem(listbox, listboxProperties.arrListBoxActualText[this.Model.PointInFunctionOnScreen, intFixItemLoop], TrafficLight.Amber, ErrorType.Check, AddOrReplace.Replace, listboxProperties, true, intFixItemLoop, null);
                                    this.UpdateFixAllButtons(this.Model.CurrentCheck);
                                }
                            }
                            else
                            {
                                // Undo the change in Word
                                if (objRange != null)
                                {
                                    // A non-null range with empty text, such as one left empty by
                                    // a fix to an empty string, still gets the saved text back and
                                    // its line turned amber again.
                                    objRangeFunctions.ReplaceFunction(this.Model.CurrentCheck, ref objRange, arrOldText2D[this.Model.PointInFunctionOnScreen, intFixItemLoop]);
                                    this.AddOrReplaceErrorItem(listbox, listboxProperties.arrListBoxActualText[this.Model.PointInFunctionOnScreen, intFixItemLoop], TrafficLight.Amber, ErrorType.Check, AddOrReplace.Replace, listboxProperties, true, intFixItemLoop, null);
                                    this.UpdateFixAllButtons(this.Model.CurrentCheck);
                                }
                            }
                        }
                        catch
                        {
                            // A failure anywhere in the undo shows LANG143 unless MultiDoc is set;
                            // the line is left as it was.
                            if (!Settings.Default.MultiDoc)
                            {
                                DialogHelper.ShowBox(this, Resources.LANG143, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                            }
                        }
                    }
                }
            }
            else
            {
                // Lines showing LANG09 or LANG11 produce LANG227 unless MultiDoc is set; in Fix
                // All this message can appear once per such line.
                if (!Settings.Default.MultiDoc)
                {
                    DialogHelper.ShowBox(this, Resources.LANG227, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
        }

        // JumpToErrorAsync runs once after the whole loop, not once per item.
        await this.JumpToErrorAsync(listboxProperties, listbox, action);

        // Cleared only once the jump has completed, so code reading the flag sees the fix and the
        // jump as one run.
        this.isCheckingStarted = false;
    }
}
