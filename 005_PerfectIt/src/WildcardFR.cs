/*
 * Runs the cleanup and custom find-and-replace checks of a style sheet against a Word document
 * through the Word interop layer. FindMatches takes the pattern table in oStyle.FindReplace and
 * reorders rows whose find text contains another row's. It searches each pattern over the document
 * or its story ranges and, outside cleanup, drops overlapping duplicate matches before handing the
 * arrays to Ranges.SlideArraysAlong. RunCleanupList maps each selected cleanup setting to a row
 * index and, for each setting, either fills that row of up to four find/replace tables or edits
 * the document at once through StorySearcher and RunCleanTest; it then calls FindMatches four
 * times over those tables. State is shared through public fields and properties (result arrays,
 * cleanupIndex, blnSelectionSearch, docRange), which callers must set before these methods run.
 */
using PerfectIt.Models;
using PerfectIt.Preferences;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.Logging;
using TorvoTor.Spelling;
using Word = TorvoTor.PerfectIt.Interop.Word;

namespace PerfectIt
{
    public partial class WildcardFR
    {
        /// <summary>
        /// Selects the edit that StorySearcher and RunCleanTest perform on each story.
        /// RunCleanupList passes only the editing members. OnlyCheckChanges, CheckAll,
        /// HighlightChanges and CountChanges route to the revision and bookmark helpers.
        /// RemoveTrailingSpaces is dispatched with blnHitError passed by reference.
        /// </summary>
        public enum CleanupChoice
        {
            ChangeAutoTextToPlainTextInWordFieldsLoop,
            RemoveHyperlinksLoop,
            ChangeHiddenTextToVisible,
            ReplaceFontColourToBlack,
            RemoveBookmarksLoop,
            ChangeAllCapsToUppercaseText,
            RemoveTableShadingLoop,
            RemoveHighlightingLoop,
            ReplaceUnderliningToItalicsLoop,
            RemoveMultipleSpacesLoop,
            RemoveSpaceBeforePunctuationLoop,
            OnlyCheckChanges,
            CheckAll,
            HighlightChanges,
            CountChanges,
            RemoveHiddenText,
            RemoveTrailingSpaces
        }


        /// <summary>
        /// Backing field of HitError. RemoveMultipleSpacesLoop and RemoveSpaceBeforePunctuationLoop
        /// set it when a Word find fails a second time or any other exception escapes their loops,
        /// and it is passed by reference to RemoveTrailingSpaces.
        /// </summary>
        private bool blnHitError;
        /// <summary>
        /// featureService, spellingService and styleService are only handed on to the Ranges helper
        /// that FindMatches builds; loggerService is also written to directly by the search loops
        /// when a find fails.
        /// </summary>
        private readonly IFeaturesService featureService;
        private readonly ISpellingService spellingService;
        private readonly ILoggerService loggerService;
        private readonly IStyleService styleService;


        /// <summary>
        /// Each service is required: a null argument throws ArgumentNullException naming that
        /// parameter before any field is assigned, so a constructed instance holds all four
        /// services.
        /// </summary>
        public WildcardFR(IFeaturesService featuresService, ISpellingService spellingService, ILoggerService logger, IStyleService styleService)
        {
            if (featuresService == null)
            {
                throw new ArgumentNullException(nameof(featuresService));
            }
            if (spellingService == null)
            {
                throw new ArgumentNullException(nameof(spellingService));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            if (styleService == null)
            {
                throw new ArgumentNullException(nameof(styleService));
            }
            this.featureService = featuresService;
            this.spellingService = spellingService;
            this.loggerService = logger;
            this.styleService = styleService;
        }

        /// <summary>
        /// Raised by FindMatches for progress. It is raised once with (0, upper row index, 100)
        /// before the pattern loop, then with (1) at the start of each row, including rows skipped
        /// for an empty pattern.
        /// </summary>
        public event UpdateFormHandler UpdateForm;

        /// <summary>
        /// All parameters default to 0, which lets FindMatches raise the event with a single
        /// argument.
        /// </summary>
        public delegate void UpdateFormHandler(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

        /// <summary>
        /// Exposes blnHitError. The loops write the field directly, so reading this after
        /// RunCleanupList shows whether any search failure was logged; nothing in this class sets
        /// it back to false.
        /// </summary>
        public bool HitError
        {
            get
            {
                return blnHitError;
            }
            set
            {
                blnHitError = value;
            }
        }

        /// <summary>
        /// When true, searches run through WordApp.Selection.Find instead of the range's own Find,
        /// and the found bounds are copied back into the range. FindMatches and StorySearcher clear
        /// it while a footnote or endnote story is processed and restore the saved value
        /// afterwards.
        /// </summary>
        public bool blnSelectionSearch { get; set; }

        /// <summary>
        /// Application whose Selection carries the searches when blnSelectionSearch is true.
        /// </summary>
        public Word.Application WordApp { get; set; }

        /// <summary>
        /// Document that all searches, revision counts, number conversions and accept-all calls act
        /// on.
        /// </summary>
        public Word.Document docTesting { get; set; }

        /// <summary>
        /// Supplies FindReplace, BespokeExists and the Settings rows that RunCleanupList reads.
        /// FindMatches and RunCleanupList assign new tables to FindReplace, so its earlier contents
        /// are not kept across these calls.
        /// </summary>
        public StyleResults oStyle { get; set; }

        /// <summary>
        /// If every entry is zero, FindMatches swaps in a fresh zeroed int[300].
        /// </summary>
        public int[] arrExpected { get; set; }

        public UserPreferences oPrefs { get; set; }

        public SectionsData oSections { get; set; }

        /// <summary>
        /// FindMatches replaces a value of 0 with 14.
        /// </summary>
        public int gbLngWordVer { get; set; }

        /// <summary>
        /// Switches FindMatches between normal mode and cleanup mode (CheckTypes.Cleanup). Cleanup
        /// mode forces the search on, picks the table by searchWild, keeps the result arrays and
        /// skips the overlap and SlideArraysAlong steps. It also makes the range loops widen their
        /// range to docRange.
        /// </summary>
        public CheckType FunctionChooser { get; set; }

        /// <summary>
        /// In cleanup mode, false makes FindMatches search arrFindReplaceStraight instead of
        /// oStyle.FindReplace. Outside cleanup, FindMatches sets it to true.
        /// </summary>
        public bool searchWild { get; set; }

        /// <summary>
        /// Matches per pattern row. The first index is the FindReplace row and the second a slot;
        /// FindMatches allocates 500 slots per row. Slots emptied by the overlap pass are refilled
        /// from later slots of the same row.
        /// </summary>
        public Word.Range[,] arrMainMatches;
        /// <summary>
        /// Per-row descriptions, sized [rows, 9]. Column 1 decides which rows are compared for
        /// overlapping matches, and RunCleanupList writes the setting name into column 0.
        /// </summary>
        public string[,] arrStringResults;
        /// <summary>
        /// Per-row counts, sized [rows, 4]. Column 0 holds the match count that the overlap pass
        /// decrements and cleanup sets to 1; column 3 holds the number of edits a cleanup made.
        /// </summary>
        public int[,] arrCountResults;

        /// <summary>
        /// In cleanup mode the range-based loops reset their range to this span before searching,
        /// so it must be set before RunCleanupList.
        /// </summary>
        public Word.Range docRange { get; set; }

        /// <summary>
        /// Row of the cleanup tables and result arrays that the current setting writes to.
        /// RunCleanupList sets it before calling each setter or loop, and those read it instead of
        /// taking a parameter.
        /// </summary>
        private int cleanupIndex;
        /// <summary>
        /// Plain (non-wildcard) find/replace rows for the third FindMatches pass. Column 0 is the
        /// find text and column 1 the replacement.
        /// </summary>
        public string[,] arrFindReplaceStraight;
        /// <summary>
        /// Second wildcard rows. RunCleanupList assigns this table to oStyle.FindReplace for the
        /// second FindMatches pass.
        /// </summary>
        public string[,] arrSecondFindReplaceWild;
        /// <summary>
        /// Second plain rows, copied into arrFindReplaceStraight before the fourth FindMatches
        /// pass.
        /// </summary>
        public string[,] arrSecondFindReplaceStraight;
        public CleanupChoice cleanFunctions;


        /// <summary>
        /// Searches every non-empty find pattern row and fills arrMainMatches, arrStringResults and
        /// arrCountResults. blnStorySearch picks between one search over docTesting.Range() and one
        /// per story range. allowUserVerify and strTitle pass straight through to SearchLoop.
        /// </summary>
        public void FindMatches(bool allowUserVerify, bool blnStorySearch, string strTitle)
        {
            // The search runs when a bespoke table exists, and always in cleanup mode; an empty
            // table turns it off again below.
            bool flag = oStyle.BespokeExists;
            if (FunctionChooser != null && FunctionChooser == CheckTypes.Cleanup)
            {
                flag = true;
                // Plain pass of cleanup: the plain table replaces oStyle.FindReplace for this call
                // and stays assigned afterwards.
                if (!searchWild)
                {
                    oStyle.FindReplace = arrFindReplaceStraight;
                }
            }
            else
            {
                // Outside cleanup the patterns are treated as wildcard patterns.
                searchWild = true;
            }
            // GetUpperBound(0) is -1 for a table with no rows, so nothing is searched and the
            // result arrays are left as they were.
            if (flag && oStyle.FindReplace.GetUpperBound(0) == -1)
            {
                flag = false;
            }
            if (flag)
            {
                // One Ranges helper serves every SearchLoop call of this run and the final
                // SlideArraysAlong step.
                Ranges ranges = new Ranges(featureService, spellingService, loggerService, styleService, WordApp, gbLngWordVer, docTesting);
                bool flag2 = false;
                // Checks whether any expected count was supplied; with none, a zeroed int[300]
                // replaces arrExpected.
                for (int i = 0; i <= arrExpected.GetUpperBound(0); i++)
                {
                    if (arrExpected[i] != 0)
                    {
                        flag2 = true;
                        break;
                    }
                }
                if (!flag2)
                {
                    arrExpected = new int[300];
                }
                if (gbLngWordVer == 0)
                {
                    gbLngWordVer = 14;
                }
                // Temporary buffer that holds one whole row, every column, during a row swap.
                string[] array = new string[oStyle.FindReplace.GetUpperBound(1) + 1];
                // Reorders rows by containment. Row j is compared with every other row k, and when
                // k's find text contains j's text, the two rows swap every column and num follows
                // j's row to its new index k. Example: row 0 'cat', row 1 'cats', j = 0. At k = 1
                // 'cats' contains 'cat', so row 0 becomes 'cats', row 1 becomes 'cat', and num =
                // 1.
                for (int j = 0; j <= oStyle.FindReplace.GetUpperBound(0); j++)
                {
                    int num = j;
                    if (string.IsNullOrEmpty(oStyle.FindReplace[j, 0]))
                    {
                        continue;
                    }
                    string text = string.Copy(oStyle.FindReplace[j, 0]);
                    for (int k = 0; k <= oStyle.FindReplace.GetUpperBound(0); k++)
                    {
                        int num2 = k;
                        if (string.IsNullOrEmpty(oStyle.FindReplace[k, 0]))
                        {
                            continue;
                        }
                        string text2 = string.Copy(oStyle.FindReplace[k, 0]);
                        // Identical texts are skipped, so duplicate patterns do not swap with each
                        // other.
                        if (!(text == text2) && text2.IndexOf(text) > -1)
                        {
                            int num3 = 0;
                            while (num3 <= array.GetUpperBound(0))
                            {
                                // Null cells become string.Empty after a swap, so an empty find
                                // cell is still skipped by the IsNullOrEmpty checks.
                                array[num3] = string.IsNullOrEmpty(oStyle.FindReplace[num, num3]) ? string.Empty : string.Copy(oStyle.FindReplace[num, num3]);
                                oStyle.FindReplace[num, num3] = (string.IsNullOrEmpty(oStyle.FindReplace[num2, num3]) ? string.Empty : string.Copy(oStyle.FindReplace[num2, num3]));
                                oStyle.FindReplace[num2, num3] = (string.IsNullOrEmpty(array[num3]) ? string.Empty : string.Copy(array[num3]));
                                num3++;
                            }
                            num = k;
                        }
                    }
                }
                // num4 is the result row handed to SearchLoop; num5 is the number of slots per row
                // of arrMainMatches.
                int num4 = 0;
                int num5 = 500;
                int upperBound = oStyle.FindReplace.GetUpperBound(0);
                // In cleanup mode the result arrays are kept, so the counts and names
                // RunCleanupList has already written survive all four passes. Those arrays must
                // already exist with a row per cleanup description.
                if (FunctionChooser == null || FunctionChooser != CheckTypes.Cleanup)
                {
                    arrStringResults = new string[upperBound + 1, 9];
                    arrCountResults = new int[upperBound + 1, 4];
                }
                // arrMainMatches is reallocated on every call that searches, including each
                // cleanup pass, so matches from an earlier pass are not kept.
                arrMainMatches = new Word.Range[upperBound + 1, num5];
                if (UpdateForm != null)
                {
                    UpdateForm(0, upperBound, 100);
                }
                for (int lngLoopC = 0; lngLoopC <= upperBound; lngLoopC++)
                {
                    if (UpdateForm != null)
                    {
                        UpdateForm(1);
                    }
                    if (string.IsNullOrEmpty(oStyle.FindReplace[lngLoopC, 0]))
                    {
                        continue;
                    }
                    string strFind = oStyle.FindReplace[lngLoopC, 0];
                    // Formatting markers are split off the pattern: PatternFormats keeps them for
                    // SearchLoop, and PatternWithoutFormatting leaves the bare text to search.
                    string[,] formatPatterns = SearchFunctions.PatternFormats(strFind);
                    strFind = SearchFunctions.PatternWithoutFormatting(strFind);
                    string text3 = string.Copy(strFind);
                    string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    // When the culture's list separator is not a comma, commas inside ROW-...>
                    // groups are rewritten by ChangeListSeparator. Example: with ';', 'ROW-1,2>'
                    // becomes 'ROW-1;2>'.
                    if (listSeparator != ",")
                    {
                        text3 = new Regex("ROW-([0-9]+,?)*>").Replace(text3, ChangeListSeparator);
                    }
                    // Without story search, one search covers docTesting.Range(), which is the
                    // main text story.
                    if (!blnStorySearch)
                    {
                        Word.Range storyRng = docTesting.Range();
                        this.SearchLoop(ranges, text3, num4, lngLoopC, formatPatterns, allowUserVerify, num5, strTitle, storyRng);
                    }
                    else
                    {
                        // Story search covers only the main text, footnote and endnote stories;
                        // headers, text boxes and other stories are skipped.
                        foreach (Word.Range storyRange in docTesting.StoryRanges)
                        {
                            bool search = false;
                            bool blnSelectionSearchOld = blnSelectionSearch;
                            if ((int)storyRange.StoryType == (int)WdStoryType.wdMainTextStory)
                            {
                                search = true;
                            }
                            else if ((int)storyRange.StoryType == (int)WdStoryType.wdFootnotesStory || (int)storyRange.StoryType == (int)WdStoryType.wdEndnotesStory)
                            {
                                // Footnote and endnote stories are searched with the range's own
                                // Find rather than the Selection; the saved value is restored
                                // after each story.
                                blnSelectionSearch = false;
                                search = true;
                            }
                            else
                            {
                                search = false;
                            }
                            if (search)
                            {
                                SearchLoop(ranges, text3, num4, lngLoopC, formatPatterns, allowUserVerify, num5, strTitle, storyRange);
                                while (storyRange.NextStoryRange != null)
                                {
                                    SearchLoop(ranges, text3, num4, lngLoopC, formatPatterns, allowUserVerify, num5, strTitle, storyRange);
                                }
                            }
                            blnSelectionSearch = blnSelectionSearchOld;
                        }
                    }
                    // Outside cleanup each pattern gets its own result row. In cleanup num4 stays
                    // 0, so SearchLoop receives result row 0 for every pattern.
                    if (FunctionChooser == null || FunctionChooser != CheckTypes.Cleanup)
                    {
                        num4++;
                    }
                }
                // Overlap pass: runs only outside cleanup, and only when at least one row recorded
                // a match in column 0.
                if (arrCountResults != null && (FunctionChooser == null || FunctionChooser != CheckTypes.Cleanup))
                {
                    bool flag3 = false;
                    for (int l = 0; l <= arrCountResults.GetUpperBound(0); l++)
                    {
                        if (arrCountResults[l, 0] > 0)
                        {
                            flag3 = true;
                            break;
                        }
                    }
                    if (flag3)
                    {
                        // Rows with no name in column 0 are not compared.
                        for (int m = 0; m <= arrStringResults.GetUpperBound(0); m++)
                        {
                            if (arrStringResults[m, 0] == null)
                            {
                                continue;
                            }
                            // Only rows with the same column-1 text are compared, visiting each
                            // pair once as m < n.
                            for (int n = m + 1; n <= arrStringResults.GetUpperBound(0); n++)
                            {
                                if (!(arrStringResults[m, 1] == arrStringResults[n, 1]))
                                {
                                    continue;
                                }
                                bool flag4 = false;
                                int num6 = n;
                                // Every slot of row m is compared with every slot of row n; two
                                // matches count as overlapping when they share a start or an end.
                                for (int num7 = 0; num7 <= arrMainMatches.GetUpperBound(1); num7++)
                                {
                                    for (int num8 = 0; num8 <= arrMainMatches.GetUpperBound(1); num8++)
                                    {
                                        if (arrMainMatches[n, num8] != null && arrMainMatches[m, num7] != null && (arrMainMatches[m, num7].Start == arrMainMatches[n, num8].Start || arrMainMatches[m, num7].End == arrMainMatches[n, num8].End))
                                        {
                                            // Row n's match is dropped unless its text is longer,
                                            // in which case row m's match goes, so the longer
                                            // match is kept. Example: m at 10–13 (3 characters)
                                            // and n at 10–14 (4 characters) share start 10.
                                            // Because n is longer, m's slot is nulled and
                                            // arrCountResults[m, 0] drops by one.
                                            num6 = n;
                                            int num9 = num8;
                                            if (arrMainMatches[n, num8].Text.Length > arrMainMatches[m, num7].Text.Length)
                                            {
                                                num6 = m;
                                                num9 = num7;
                                            }
                                            arrMainMatches[num6, num9] = null;
                                            arrCountResults[num6, 0]--;
                                            // flag4 is set when the freed slot sits next to a
                                            // filled one: the slot before it, or, for slot 0 of a
                                            // row above 0, the slot after it. It triggers the
                                            // compaction below.
                                            if (!flag4 && num9 > 0 && arrMainMatches[num6, num9 - 1] != null)
                                            {
                                                flag4 = true;
                                            }
                                            else if (!flag4 && num9 == 0 && num6 > 0 && arrMainMatches[num6, num9 + 1] != null)
                                            {
                                                flag4 = true;
                                            }
                                        }
                                    }
                                }
                                if (!flag4)
                                {
                                    continue;
                                }
                                // Compacts the row last touched (num6): each empty slot takes a
                                // Duplicate of the next filled slot, which is then emptied, so
                                // filled slots move to the front in order. Example: slots [A,
                                // null, B] become [A, B, null].
                                for (int num13 = 0; num13 <= arrMainMatches.GetUpperBound(1); num13++)
                                {
                                    if (arrMainMatches[num6, num13] != null)
                                    {
                                        continue;
                                    }
                                    for (int num14 = num13 + 1; num14 <= arrMainMatches.GetUpperBound(1); num14++)
                                    {
                                        if (arrMainMatches[num6, num14] != null)
                                        {
                                            arrMainMatches[num6, num13] = arrMainMatches[num6, num14].Duplicate;
                                            arrMainMatches[num6, num14] = null;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                int iLocations2 = 0;
                bool rngCollapseFromRight = false;
                // Only a real check, with Id not 0 and not cleanup, has its arrays passed to
                // SlideArraysAlong. The extra and reverse arrays are sent as 1x1 arrays, and only
                // the three main arrays are read back.
                if (FunctionChooser != null && FunctionChooser.Id != CheckId.New(0) && FunctionChooser != CheckTypes.Cleanup)
                {
                    CheckDataModel checkDataModel = new CheckDataModel();
                    checkDataModel.TestType = FunctionChooser;
                    checkDataModel.arrResultsCount = arrCountResults;
                    checkDataModel.arrResultsString = arrStringResults;
                    checkDataModel.arrExtraCountResults = new int[1, 1];
                    checkDataModel.arrMainMatches = arrMainMatches;
                    checkDataModel.arrReverseRanges = new Word.Range[1, 1];
                    checkDataModel.arrExtraMainMatches = new Word.Range[1, 1];
                    checkDataModel.arrExtraReverseRanges = new Word.Range[1, 1];
                    CheckDataModel checkDataModel2 = checkDataModel;
                    checkDataModel2 = ranges.SlideArraysAlong(checkDataModel2, ref iLocations2, rngCollapseFromRight);
                    arrCountResults = checkDataModel2.arrResultsCount;
                    arrStringResults = checkDataModel2.arrResultsString;
                    arrMainMatches = checkDataModel2.arrMainMatches;
                }
            }
        }

        /// <summary>
        /// Regex evaluator for FindMatches that replaces every comma in the matched ROW- group with
        /// the current culture's list separator.
        /// </summary>
        private static string ChangeListSeparator(System.Text.RegularExpressions.Match match)
        {
            string value = match.ToString();
            string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            value = value.Replace(",", listSeparator);
            return value;
        }

        /// <summary>
        /// Applies a '¦'-separated format spec to a range. The first non-empty token resets bold,
        /// italic, underline, all caps, small caps, highlight, subscript, superscript and both
        /// strike-throughs to off before any token is applied. A spec with only empty tokens
        /// changes nothing.
        /// </summary>
        public void ChangeRange(Word.Range fontRange, string formatPattern)
        {
            // Empty tokens, such as the one after a trailing '¦', are skipped.
            string[] array = formatPattern.Split('¦');
            bool flag = false;
            for (int num = 0; num <= array.GetUpperBound(0); num++)
            {
                if (string.IsNullOrEmpty(array[num]))
                {
                    continue;
                }
                if (!flag)
                {
                    fontRange.Font.Bold = 0;
                    fontRange.Font.Italic = 0;
                    fontRange.Font.Underline = WdUnderline.wdUnderlineNone;
                    fontRange.Font.AllCaps = 0;
                    fontRange.Font.SmallCaps = 0;
                    fontRange.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                    fontRange.Font.Subscript = 0;
                    fontRange.Font.Superscript = 0;
                    fontRange.Font.DoubleStrikeThrough = 0;
                    fontRange.Font.StrikeThrough = 0;
                    flag = true;
                }
                string text = array[num];
                // Word interop takes -1 for true and 0 for false in these font properties. Each
                // named token sets one property, highlight or built-in style; 'point' sets
                // nothing.
                switch (text)
                {
                    case "point":
                        break;
                    case "Underline":
                        fontRange.Font.Bold = -1;
                        break;
                    case "normalp":
                        fontRange.Font.Italic = -1;
                        break;
                    case "highlight":
                        fontRange.Font.Underline = WdUnderline.wdUnderlineSingle;
                        break;
                    case "Italic":
                        fontRange.Font.DoubleStrikeThrough = -1;
                        break;
                    case "Bold":
                        fontRange.Font.StrikeThrough = -1;
                        break;
                    case "smallcaps":
                        fontRange.Font.Superscript = -1;
                        break;
                    case "doublestrike":
                        fontRange.Font.Subscript = -1;
                        break;
                    case "uppercase":
                        fontRange.Font.SmallCaps = -1;
                        break;
                    case "superscript":
                        fontRange.Font.AllCaps = -1;
                        break;
                    case "strike":
                        fontRange.HighlightColorIndex = WdColorIndex.wdYellow;
                        break;
                    case "normal":
                        fontRange.PredefinedStyle = WdBuiltinStyle.wdStyleNormal;
                        break;
                    case "heading1":
                        fontRange.PredefinedStyle = WdBuiltinStyle.wdStyleHeading1;
                        break;
                    case "heading2":
                        fontRange.PredefinedStyle = WdBuiltinStyle.wdStyleHeading2;
                        break;
                    case "heading3":
                        fontRange.PredefinedStyle = WdBuiltinStyle.wdStyleHeading3;
                        break;
                    case "heading4":
                        fontRange.PredefinedStyle = WdBuiltinStyle.wdStyleHeading4;
                        break;
                    default:
                        // Other tokens are read by prefix. 'list:' applies the rest as a style
                        // name. 'fontsize' plus digits sets the size, so 'fontsize12' gives 12.
                        // Any other 'font' token sets the font name to the text after 'font'.
                        if (array[num].Substring(0, 5) == "list:")
                        {
                            fontRange.PredefinedStyle = array[num].Substring(5, array[num].Length - 5);
                        }
                        else if (array[num].Substring(0, 4) == "font")
                        {
                            if (array[num].Length <= 8 || array[num].Substring(0, 8) != "fontsize")
                            {
                                string name = array[num].Substring(4, array[num].Length - 4);
                                fontRange.Font.Name = name;
                            }
                            else
                            {
                                int num3 = Convert.ToInt32(array[num].Substring(8, array[num].Length - 8));
                                fontRange.Font.Size = num3;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds format-marked text for a fix pattern that contains 'file:' and no '¦'; any other
        /// pattern, or null, returns string.Empty. Each GetCurrentFormat row contributes column 1 +
        /// column 0 + column 1, wrapping its text in its format marker.
        /// </summary>
        public string GetWildVersion(string strFixPattern, Word.Range rng)
        {
            string text = string.Empty;
            if (!string.IsNullOrEmpty(strFixPattern) && strFixPattern.IndexOf("file:") > -1 && strFixPattern.IndexOf("¦") == -1)
            {
                string[,] currentFormat = GetCurrentFormat(rng);
                bool flag = false;
                bool flag2 = false;
                for (int i = 0; i <= currentFormat.GetUpperBound(0); i++)
                {
                    if (!string.IsNullOrEmpty(currentFormat[i, 0]))
                    {
                        if (!string.IsNullOrEmpty(currentFormat[i, 1]))
                        {
                            flag2 = true;
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                }
                // When some rows carry a format marker and others do not, the bare rows get
                // 'point10' so every piece is wrapped. Example: rows ('ab', '') and ('cd', 'X')
                // give 'point10abpoint10XcdX'.
                if (flag && flag2)
                {
                    for (int j = 0; j <= currentFormat.GetUpperBound(0); j++)
                    {
                        if (!string.IsNullOrEmpty(currentFormat[j, 0]) && string.IsNullOrEmpty(currentFormat[j, 1]))
                        {
                            currentFormat[j, 1] = "point10";
                        }
                    }
                }
                text = string.Empty;
                for (int k = 0; k <= currentFormat.GetUpperBound(0); k++)
                {
                    text = text + currentFormat[k, 1] + currentFormat[k, 0] + currentFormat[k, 1];
                }
            }
            string result = text;
            return result;
        }

        /// <summary>
        /// Builds the text used to restore rng from its GetCurrentFormat pieces, each wrapped in
        /// its format marker; row 0 gets 'point10' when no row has a marker. If strFixWord holds a
        /// \|x...\ code, the whole string is also wrapped in tokens for the range's style, font and
        /// size.
        /// </summary>
        public string GetUndoText(Word.Range rng, string strFixWord)
        {
            string[,] currentFormat = this.GetCurrentFormat(rng);
            bool flag = false;
            for (int i = 0; i <= currentFormat.GetUpperBound(0); i++)
            {
                if (!string.IsNullOrEmpty(currentFormat[i, 1]))
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                currentFormat[0, 1] = "point10";
            }
            string text = string.Empty;
            for (int j = 0; j <= currentFormat.GetUpperBound(0); j++)
            {
                text = text + currentFormat[j, 1] + currentFormat[j, 0] + currentFormat[j, 1];
            }
            // Matches a backslash, '|x', an optional format word and a closing backslash, ignoring
            // case, such as '\|xitalic\' or '\|x\'.
            string pattern = "\\|(x)" + "(bold|plain|italic|strike|doublestrike|smallcaps|allcaps|superscript|subscript|underline|highlight)?";
            Regex regex = new Regex("\\\\{1}" + pattern + "\\\\{1}", RegexOptions.IgnoreCase);
            MatchCollection matchCollection = regex.Matches(strFixWord);
            if (matchCollection.Count > 0)
            {
                Word.Style style = rng.Style;
                string nameLocal = style.NameLocal;
                string text2 = string.Empty;
                // The style token is picked by substring of the local style name. 'Bold' is tested
                // first, then 'hrd1'/'h1' through 'hrd4'/'h4'; any other name becomes a 'list:'
                // token.
                if (nameLocal.IndexOf("Bold") > -1)
                {
                    text2 = "boldbold";
                }
                else if (nameLocal.IndexOf("hrd1") > -1 || nameLocal.IndexOf("h1") > -1)
                {
                    text2 = "heading1";
                }
                else if (nameLocal.IndexOf("hrd2") > -1 || nameLocal.IndexOf("h2") > -1)
                {
                    text2 = "heading2";
                }
                else if (nameLocal.IndexOf("hrd3") > -1 || nameLocal.IndexOf("h3") > -1)
                {
                    text2 = "heading3";
                }
                else if (nameLocal.IndexOf("hrd4") > -1 || nameLocal.IndexOf("h4") > -1)
                {
                    text2 = "heading4";
                }
                else
                {
                    text2 = "list:" + nameLocal + "¦";
                }
                // The size is appended with default number formatting, so 11 gives 'fontsize11'.
                string text3 = "font:" + rng.Font.Name + "¦";
                string text4 = "fontsize" + rng.Font.Size + "¦";
                // The same tokens go on both sides of the text. Example: style 'Body', font F at
                // 11 points gives 'list:Body¦font:F¦fontsize11¦' + text +
                // 'list:Body¦font:F¦fontsize11¦'.
                text = text2 + text3 + text4 + text + text2 + text3 + text4;
            }
            string result = text;
            return result;
        }

        /// <summary>
        /// Counts how often character occurs in text.
        /// </summary>
        private int CountCharacter(string text, char character)
        {
            return text.Count(c => c == character);
        }

        /// <summary>
        /// Runs every selected cleanup. Each Settings row either fills row cleanupIndex of the
        /// find/replace tables or edits the document at once; four FindMatches passes then apply
        /// the tables. arrCountResults and arrStringResults must already be allocated with a row
        /// for each description.
        /// </summary>
        public void RunCleanupList(string strTitle)
        {
            PunctuationSigns punctuationSigns = new PunctuationSigns();
            // The descriptions of check 60 fix the row order: a setting's row index is the
            // position of its description in this array.
            string[] array = punctuationSigns.BespokeStyleDescriptions((CheckId)60);
            // Each of the four tables gets one row per description and five columns. Rows a
            // setting does not fill stay null, and FindMatches skips them.
            oStyle.FindReplace = new string[array.GetUpperBound(0) + 1, 5];
            arrFindReplaceStraight = new string[array.GetUpperBound(0) + 1, 5];
            arrSecondFindReplaceWild = new string[array.GetUpperBound(0) + 1, 5];
            arrSecondFindReplaceStraight = new string[array.GetUpperBound(0) + 1, 5];
            // Passed to FindMatches as blnStorySearch. RemoveSpaceAfterBeforeParagraph (index 12)
            // turns it off, which limits all four passes to docTesting.Range().
            bool flag = true;
            // Each Settings row is one selected cleanup, with its description text in column 0.
            for (int i = 0; i <= oStyle.Settings.GetUpperBound(0); i++)
            {
                // Rows with no name are skipped, and so are rows whose column 1 equals the literal
                // compared here.
                if (string.IsNullOrEmpty(oStyle.Settings[i, 0]) || !(oStyle.Settings[i, 1] != "ElphimcesX"))
                {
                    continue;
                }
                // When no description matches, cleanupIndex stays 0.
                cleanupIndex = 0;
                for (int j = 0; j <= array.GetUpperBound(0); j++)
                {
                    if (oStyle.Settings[i, 0] == array[j])
                    {
                        cleanupIndex = j;
                        break;
                    }
                }
                int iLocations = 0;
                // Setters only write table rows for the later FindMatches passes. The
                // StorySearcher and document-level cases edit the document now, before any pass
                // runs.
                switch (cleanupIndex)
                {
                    case 0:
                        RemoveBlankParagraphs();
                        break;
                    case 1:
                        RemoveSectionBreaks();
                        break;
                    case 2:
                        StorySearcher(CleanupChoice.RemoveHyperlinksLoop, ref iLocations);
                        break;
                    case 3:
                        RemoveAutoNumbering();
                        break;
                    case 4:
                        RemoveColumnBreaks();
                        break;
                    case 5:
                        RemoveOptionalHyphens();
                        break;
                    case 6:
                        StorySearcher(CleanupChoice.RemoveTableShadingLoop, ref iLocations);
                        break;
                    case 7:
                        StorySearcher(CleanupChoice.RemoveBookmarksLoop, ref iLocations);
                        break;
                    case 8:
                        RemoveSoftHyphens();
                        break;
                    case 9:
                        StorySearcher(CleanupChoice.RemoveMultipleSpacesLoop, ref iLocations);
                        // The two space loops report their count through iLocations, which is
                        // copied into column 3; the other loops add to column 3 themselves.
                        arrCountResults[cleanupIndex, 3] = iLocations;
                        break;
                    case 10:
                        RemovePageBreaks();
                        break;
                    case 11:
                        RemoveSpaceAfterOpeningQuotes();
                        break;
                    case 12:
                        // Also runs the setter for this index, which is the only one that fills
                        // all four tables.
                        flag = false;
                        RemoveSpaceAfterBeforeParagraph();
                        break;
                    case 13:
                        RemoveSpaceBetweenNumberAndPercent();
                        break;
                    case 14:
                        StorySearcher(CleanupChoice.RemoveSpaceBeforePunctuationLoop, ref iLocations);
                        arrCountResults[cleanupIndex, 3] = iLocations;
                        break;
                    case 15:
                        RemoveSpaceBeforeClosingQuotes();
                        break;
                    case 16:
                        RemoveSpaceAfterOpeningParenthesis();
                        break;
                    case 17:
                        StorySearcher(CleanupChoice.ChangeHiddenTextToVisible, ref iLocations);
                        break;
                    case 18:
                        ReplaceNonBreakingSpacesWithSpace();
                        break;
                    case 19:
                        ReplaceNonBreakingHyphensWithHyphen();
                        break;
                    case 20:
                        ReplaceTabToSpace();
                        break;
                    case 21:
                        StorySearcher(CleanupChoice.ChangeAllCapsToUppercaseText, ref iLocations);
                        break;
                    case 22:
                        ReplaceManualLineBreaksToSpaces();
                        break;
                    case 23:
                        StorySearcher(CleanupChoice.ChangeAutoTextToPlainTextInWordFieldsLoop, ref iLocations);
                        break;
                    case 24:
                        StorySearcher(CleanupChoice.ReplaceFontColourToBlack, ref iLocations);
                        break;
                    case 25:
                        ReplaceRangeSeparatorToEndash();
                        break;
                    case 26:
                        ReplaceDoubleSpaceHyphenToDash();
                        break;
                    case 27:
                        ChangeAutomaticListNumberingToText();
                        break;
                    case 28:
                        StorySearcher(CleanupChoice.ReplaceUnderliningToItalicsLoop, ref iLocations);
                        break;
                    case 29:
                        AutoFormatSmartQuotes();
                        break;
                    case 30:
                        AcceptTrackedRevisions();
                        break;
                    case 31:
                        StorySearcher(CleanupChoice.RemoveHighlightingLoop, ref iLocations);
                        break;
                    case 32:
                        StorySearcher(CleanupChoice.RemoveHiddenText, ref iLocations);
                        break;
                }
                // Every processed setting is marked with count 1 and its name copied to column 0,
                // whether or not it changed anything.
                arrCountResults[cleanupIndex, 0] = 1;
                arrStringResults[cleanupIndex, 0] = string.Copy(oStyle.Settings[i, 0]);
            }
            // Four passes run in fixed order: the wildcard rows; the second wildcard rows,
            // assigned to oStyle.FindReplace; the plain rows, which FindMatches swaps in because
            // searchWild is false; and the second plain rows, copied into arrFindReplaceStraight
            // first. Each later pass depends on the assignment just before it.
            FunctionChooser = CheckTypes.Cleanup;
            searchWild = true;
            FindMatches(false, flag, strTitle);
            oStyle.FindReplace = arrSecondFindReplaceWild;
            FindMatches(false, flag, strTitle);
            searchWild = false;
            FindMatches(false, flag, strTitle);
            arrFindReplaceStraight = arrSecondFindReplaceStraight;
            FindMatches(false, flag, strTitle);
        }


        /// <summary>
        /// Fills row cleanupIndex with a wildcard pattern whose replacement is the token
        /// 'paraMark', and a plain pair that turns two paragraph marks (^13^13) into one.
        /// </summary>
        public void RemoveBlankParagraphs()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "\\/[^lk]|(^s)";
            oStyle.FindReplace[cleanupIndex, 1] = "paraMark";
            arrFindReplaceStraight[cleanupIndex, 0] = "^13^13";
            arrFindReplaceStraight[cleanupIndex, 1] = "^13";
        }


        /// <summary>
        /// Only the plain table gets a row here: each ^b match is replaced with nothing.
        /// </summary>
        public void RemoveSectionBreaks()
        {
            arrFindReplaceStraight[cleanupIndex, 0] = "^b";
            arrFindReplaceStraight[cleanupIndex, 1] = string.Empty;
        }


        /// <summary>
        /// Converts list numbering to text in the whole document. Column 3 grows by the number of
        /// revisions the conversion adds; if it adds none, column 3 is unchanged.
        /// </summary>
        public void RemoveAutoNumbering()
        {
            int num = 0;
            num = docTesting.Revisions.Count;
            docTesting.ConvertNumbersToText();
            if (docTesting.Revisions.Count > num)
            {
                arrCountResults[cleanupIndex, 3] += docTesting.Revisions.Count - num;
            }
        }


        /// <summary>
        /// A wildcard row with an empty replacement, plus a plain row that deletes each ^n match.
        /// </summary>
        public void RemoveColumnBreaks()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "(\\/[^m]|(^s))c(\\/[^m]|($))";
            oStyle.FindReplace[cleanupIndex, 1] = string.Empty;
            arrFindReplaceStraight[cleanupIndex, 0] = "^n";
            arrFindReplaceStraight[cleanupIndex, 1] = string.Empty;
        }


        /// <summary>
        /// Both tables get a row with an empty replacement: wildcard ^q and plain ^^.
        /// </summary>
        public void RemoveOptionalHyphens()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "^q";
            oStyle.FindReplace[cleanupIndex, 1] = string.Empty;
            arrFindReplaceStraight[cleanupIndex, 0] = "^^";
            arrFindReplaceStraight[cleanupIndex, 1] = string.Empty;
        }


        /// <summary>
        /// Wildcard row only; the plain tables keep null in this row.
        /// </summary>
        public void RemoveSoftHyphens()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "\\/[^k]-\\/[^s]";
            oStyle.FindReplace[cleanupIndex, 1] = string.Empty;
        }


        /// <summary>
        /// Plain row only: each ^m match is deleted.
        /// </summary>
        public void RemovePageBreaks()
        {
            arrFindReplaceStraight[cleanupIndex, 0] = "^m";
            arrFindReplaceStraight[cleanupIndex, 1] = string.Empty;
        }


        /// <summary>
        /// Both rows keep group 1 and drop the spaces after it. The wildcard form removes a run of
        /// spaces, the plain form a single space.
        /// </summary>
        public void RemoveSpaceAfterOpeningQuotes()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "(^39|^34)([ ]{1,})";
            oStyle.FindReplace[cleanupIndex, 1] = "$1";
            arrFindReplaceStraight[cleanupIndex, 0] = "(^39|^34)( )";
            arrFindReplaceStraight[cleanupIndex, 1] = "$1";
        }


        /// <summary>
        /// The only setter that fills all four tables. The second wildcard row is searched in the
        /// second FindMatches pass and the second plain row in the fourth.
        /// </summary>
        public void RemoveSpaceAfterBeforeParagraph()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "(\\/[^k]-|\\/[ks]_|\\/[ks]…|\\/[ks]^?|\\/[^ml]@[^af]|\\/[ks][()[\\]}{]|(\\/[ks]‘|\"\"|'|’‘)(\\/[ks]|[,.!?;:\\-]|\\/[ks][()[\\]}{]|$)|(\\/[ks][^FHI]¡|\\/[ks][^FHI]\\?)|(^19)([ ]+)|([ ]+)(^20)|([ ]+)(^21)|(^41|^93)[,.;:])";
            oStyle.FindReplace[cleanupIndex, 1] = "paraMark";
            arrFindReplaceStraight[cleanupIndex, 0] = "(^160^160)";
            arrFindReplaceStraight[cleanupIndex, 1] = "^13";
            arrSecondFindReplaceWild[cleanupIndex, 0] = "([ ]{1,}[0-9]{1,})(^s[,.!?;:()\\[\\]{}-‘’]|^s…|^s^?|^s_|^s@)";
            arrSecondFindReplaceWild[cleanupIndex, 1] = "paraMark";
            arrSecondFindReplaceStraight[cleanupIndex, 0] = "(^160^160)";
            arrSecondFindReplaceStraight[cleanupIndex, 1] = "^13";
        }


        /// <summary>
        /// Wildcard row only; the replacement \2\3 keeps groups 2 and 3 and drops group 1.
        /// </summary>
        public void RemoveSpaceBetweenNumberAndPercent()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "(^45|^45|^62|^45|^45)([0-9]{1,})(^94^94|[%‰])";
            oStyle.FindReplace[cleanupIndex, 1] = "\\2\\3";
        }


        /// <summary>
        /// Keeps group 2, the closing character, and drops the spaces in front of it: a run in the
        /// wildcard row, one space in the plain row.
        /// </summary>
        public void RemoveSpaceBeforeClosingQuotes()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "([ ]{1,})(^39|^34|^41|^93)";
            oStyle.FindReplace[cleanupIndex, 1] = "\\2";
            arrFindReplaceStraight[cleanupIndex, 0] = "( )(^39|^34|^41|^93)";
            arrFindReplaceStraight[cleanupIndex, 1] = "\\2";
        }


        /// <summary>
        /// Keeps group 1, the opening character, and drops the spaces after it: a run in the
        /// wildcard row, one space in the plain row.
        /// </summary>
        public void RemoveSpaceAfterOpeningParenthesis()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "(^40|^91|^123)([ ]{1,})";
            oStyle.FindReplace[cleanupIndex, 1] = "\\1";
            arrFindReplaceStraight[cleanupIndex, 0] = "(^40|^91|^123)( )";
            arrFindReplaceStraight[cleanupIndex, 1] = "\\1";
        }


        /// <summary>
        /// Both rows replace a non-breaking space with an ordinary space; the plain row uses Word's
        /// ^s code.
        /// </summary>
        public void ReplaceNonBreakingSpacesWithSpace()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "[^160]";
            oStyle.FindReplace[cleanupIndex, 1] = " ";
            arrFindReplaceStraight[cleanupIndex, 0] = "^s";
            arrFindReplaceStraight[cleanupIndex, 1] = " ";
        }


        /// <summary>
        /// Plain row only: ^~ is replaced with ^45.
        /// </summary>
        public void ReplaceNonBreakingHyphensWithHyphen()
        {
            arrFindReplaceStraight[cleanupIndex, 0] = "^~";
            arrFindReplaceStraight[cleanupIndex, 1] = "^45";
        }


        /// <summary>
        /// Wildcard row only; each match becomes one space.
        /// </summary>
        public void ReplaceTabToSpace()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "\\/l|^9";
            oStyle.FindReplace[cleanupIndex, 1] = " ";
        }


        /// <summary>
        /// Each match becomes one space; the plain row uses Word's ^l code.
        /// </summary>
        public void ReplaceManualLineBreaksToSpaces()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "([\\/d]){^11}";
            oStyle.FindReplace[cleanupIndex, 1] = " ";
            arrFindReplaceStraight[cleanupIndex, 0] = "^l";
            arrFindReplaceStraight[cleanupIndex, 1] = " ";
        }


        /// <summary>
        /// Wildcard row only; the replacement keeps groups 1 and 3 and puts ^+ between them.
        /// </summary>
        public void ReplaceRangeSeparatorToEndash()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "(\\/[ks][0-9]{1,})(-|^45)(\\/[ks][0-9]{1,})";
            oStyle.FindReplace[cleanupIndex, 1] = "\\1^+\\3";
        }


        /// <summary>
        /// The whole match, spaces included, becomes ^45: for a run of spaces in the wildcard row
        /// and single spaces in the plain row.
        /// </summary>
        public void ReplaceDoubleSpaceHyphenToDash()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "([ ]{1,})(^45|-)([ ]{1,})";
            oStyle.FindReplace[cleanupIndex, 1] = "^45";
            arrFindReplaceStraight[cleanupIndex, 0] = "( )(^45|-)( )";
            arrFindReplaceStraight[cleanupIndex, 1] = "^45";
        }


        /// <summary>
        /// All four tables get a row, each replacing a match with its group 1.
        /// </summary>
        public void AutoFormatSmartQuotes()
        {
            oStyle.FindReplace[cleanupIndex, 0] = "(c\"|C\"|d'|D')";
            oStyle.FindReplace[cleanupIndex, 1] = "\\1";
            arrSecondFindReplaceWild[cleanupIndex, 0] = "(\\/[!ckqtwxy]\\\"|\\/[!ckqtwxy]')";
            arrSecondFindReplaceWild[cleanupIndex, 1] = "\\1";
            arrFindReplaceStraight[cleanupIndex, 0] = "(c\"|C\"|d'|D')";
            arrFindReplaceStraight[cleanupIndex, 1] = "\\1";
            arrSecondFindReplaceStraight[cleanupIndex, 0] = "(c\"|C\"|d'|D')";
            arrSecondFindReplaceStraight[cleanupIndex, 1] = "\\1";
        }

        /// <summary>
        /// Runs one cleanup edit over the document's stories. Format-wide edits run on every story
        /// type. Text-search edits run only on the main text, footnote and endnote stories, with
        /// Selection search off for notes. blnSelectionSearch is restored after each story.
        /// </summary>
        public void StorySearcher(CleanupChoice chooseClean, ref int iLocations)
        {
            foreach (Word.Range storyRange in docTesting.StoryRanges)
            {
                bool search = false;
                bool blnSelectionSearchOld = blnSelectionSearch;
                switch (chooseClean)
                {
                    case CleanupChoice.ChangeAutoTextToPlainTextInWordFieldsLoop:
                    case CleanupChoice.RemoveHyperlinksLoop:
                    case CleanupChoice.ChangeHiddenTextToVisible:
                    case CleanupChoice.ReplaceFontColourToBlack:
                    case CleanupChoice.RemoveBookmarksLoop:
                    case CleanupChoice.RemoveTableShadingLoop:
                    case CleanupChoice.OnlyCheckChanges:
                    case CleanupChoice.CheckAll:
                    case CleanupChoice.HighlightChanges:
                    case CleanupChoice.CountChanges:
                        search = true;
                        break;
                    case CleanupChoice.ChangeAllCapsToUppercaseText:
                    case CleanupChoice.RemoveHighlightingLoop:
                    case CleanupChoice.ReplaceUnderliningToItalicsLoop:
                    case CleanupChoice.RemoveMultipleSpacesLoop:
                    case CleanupChoice.RemoveSpaceBeforePunctuationLoop:
                    case CleanupChoice.RemoveHiddenText:
                    case CleanupChoice.RemoveTrailingSpaces:
                        if ((int)storyRange.StoryType == (int)WdStoryType.wdMainTextStory)
                        {
                            search = true;
                        }
                        else if ((int)storyRange.StoryType == (int)WdStoryType.wdFootnotesStory || (int)storyRange.StoryType == (int)WdStoryType.wdEndnotesStory)
                        {
                            blnSelectionSearch = false;
                            search = true;
                        }
                        else
                        {
                            search = false;
                        }
                        break;
                }
                if (search)
                {
                    RunCleanTest(storyRange, chooseClean, ref iLocations);
                    int num = 0;
                    // Extra runs are capped: after the 31st, the loop stops even if NextStoryRange
                    // is still set.
                    while (storyRange.NextStoryRange != null)
                    {
                        num++;
                        RunCleanTest(storyRange, chooseClean, ref iLocations);
                        if (num > 30)
                        {
                            break;
                        }
                    }
                }
                blnSelectionSearch = blnSelectionSearchOld;
            }
        }


        /// <summary>
        /// Maps a CleanupChoice to its loop. iLocations is handed only to the loops that count by
        /// reference; the others add to arrCountResults[cleanupIndex, 3].
        /// </summary>
        public void RunCleanTest(Word.Range rng, CleanupChoice chooseClean, ref int iLocations)
        {
            switch (chooseClean)
            {
                case CleanupChoice.ChangeAutoTextToPlainTextInWordFieldsLoop:
                    ChangeAutoTextToPlainTextInWordFieldsLoop(rng);
                    break;
                case CleanupChoice.RemoveHyperlinksLoop:
                    RemoveHyperlinksLoop(rng);
                    break;
                case CleanupChoice.ChangeHiddenTextToVisible:
                    ChangeHiddenTextToVisibleLoop(rng);
                    break;
                case CleanupChoice.ReplaceFontColourToBlack:
                    ReplaceFontColourToBlackLoop(rng);
                    break;
                case CleanupChoice.RemoveBookmarksLoop:
                    RemoveBookmarksLoop(rng);
                    break;
                case CleanupChoice.RemoveTableShadingLoop:
                    RemoveTableShadingLoop(rng);
                    break;
                case CleanupChoice.ChangeAllCapsToUppercaseText:
                    ChangeAllCapsToUppercaseText(rng);
                    break;
                case CleanupChoice.RemoveHighlightingLoop:
                    RemoveHighlightingLoop(rng);
                    break;
                case CleanupChoice.ReplaceUnderliningToItalicsLoop:
                    ReplaceUnderliningToItalicsLoop(rng);
                    break;
                case CleanupChoice.RemoveHiddenText:
                    RemoveHiddenText(rng);
                    break;
                case CleanupChoice.RemoveMultipleSpacesLoop:
                    RemoveMultipleSpacesLoop(ref iLocations, rng);
                    break;
                case CleanupChoice.RemoveTrailingSpaces:
                    RemoveTrailingSpaces(ref iLocations, ref blnHitError, rng);
                    break;
                case CleanupChoice.RemoveSpaceBeforePunctuationLoop:
                    RemoveSpaceBeforePunctuationLoop(ref iLocations, rng);
                    break;
                case CleanupChoice.HighlightChanges:
                    HighlightChanges(rng, ref iLocations);
                    break;
                case CleanupChoice.OnlyCheckChanges:
                    OnlyCheckChanges(rng, ref iLocations);
                    break;
                case CleanupChoice.CheckAll:
                    CheckAll(rng);
                    break;
                case CleanupChoice.CountChanges:
                    CountRevisions(rng, ref iLocations);
                    break;
            }
        }


        /// <summary>
        /// Highlights each non-empty revision in the story in yellow and counts it. Any exception
        /// ends the pass quietly, keeping the count so far and any highlights already applied.
        /// </summary>
        public void HighlightChanges(Word.Range rngStory, ref int iLocations)
        {
            try
            {
                foreach (Word.Revision revision in rngStory.Revisions)
                {
                    if (!string.IsNullOrEmpty(revision.Range.Text))
                    {
                        revision.Range.HighlightColorIndex = WdColorIndex.wdYellow;
                        iLocations++;
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Adds the story's revision count to iLocations; a failure adds nothing.
        /// </summary>
        public void CountRevisions(Word.Range rngStory, ref int iLocations)
        {
            try
            {
                iLocations += rngStory.Revisions.Count;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Marks each revision that is not a deletion, style change or property change and has text
        /// with zero-width bookmarks at its start and end, numbered by iLocations. Example: with
        /// iLocations 3, both names end in '_3' and iLocations becomes 4. Any error stops the pass
        /// quietly.
        /// </summary>
        public void OnlyCheckChanges(Word.Range rngStory, ref int iLocations)
        {
            try
            {
                foreach (Word.Revision revision in rngStory.Revisions)
                {
                    if (revision.Type != WdRevisionType.wdRevisionDelete && revision.Type != WdRevisionType.wdRevisionStyle && revision.Type != WdRevisionType.wdRevisionProperty && !string.IsNullOrEmpty(revision.Range.Text))
                    {
                        Word.Range range = revision.Range.Duplicate;
                        range.SetRange(range.Start, range.Start);
                        // The start bookmark goes on a collapsed copy at the revision's start, and
                        // a fresh Duplicate gives the end, so the revision's own range is not
                        // moved.
                        range.Bookmarks.Add("PERFECTIT_START_" + Convert.ToString(iLocations));
                        range = revision.Range.Duplicate;
                        range.SetRange(range.End, range.End);
                        range.Bookmarks.Add("PERFECTIT_END_" + Convert.ToString(iLocations));
                        iLocations++;
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Deletes the START and END bookmarks that OnlyCheckChanges adds, matching the prefix
        /// case-insensitively. 16 and 14 are the prefix lengths, checked first so short names never
        /// reach Substring.
        /// </summary>
        public void CheckAll(Word.Range rngStory)
        {
            foreach (Word.Bookmark bookmark in rngStory.Bookmarks)
            {
                string text = bookmark.Name.ToUpper();
                int length = text.Length;
                if (length >= 16 && text.Substring(0, 16) == "PERFECTIT_START_")
                {
                    bookmark.Delete();
                }
                else if (length >= 14 && text.Substring(0, 14) == "PERFECTIT_END_")
                {
                    bookmark.Delete();
                }
            }
        }


        /// <summary>
        /// Resets table shading when the texture or either colour differs from none/automatic. A
        /// table counts once, however many properties changed.
        /// </summary>
        public void RemoveTableShadingLoop(Word.Range rngStory)
        {
            foreach (Word.Table table in rngStory.Tables)
            {
                if ((int)table.Shading.Texture != (int)WdTextureIndex.wdTextureNone || (int)table.Shading.ForegroundPatternColor != (int)WdColor.wdColorAutomatic || (int)table.Shading.BackgroundPatternColor != (int)WdColor.wdColorAutomatic)
                {
                    table.Shading.Texture = WdTextureIndex.wdTextureNone;
                    table.Shading.ForegroundPatternColor = WdColor.wdColorAutomatic;
                    table.Shading.BackgroundPatternColor = WdColor.wdColorAutomatic;
                    arrCountResults[cleanupIndex, 3]++;
                }
            }
        }


        /// <summary>
        /// Deletes every bookmark in the story and counts one per bookmark.
        /// </summary>
        public void RemoveBookmarksLoop(Word.Range rngStory)
        {
            foreach (Word.Bookmark bookmark in rngStory.Bookmarks)
            {
                bookmark.Delete();
                arrCountResults[cleanupIndex, 3]++;
            }
        }


        /// <summary>
        /// Unlinks every field except hyperlinks, leaving its current result as text; each counts
        /// once. RemoveHyperlinksLoop below uses the opposite filter.
        /// </summary>
        public void ChangeAutoTextToPlainTextInWordFieldsLoop(Word.Range rng)
        {
            foreach (Word.Field field in rng.Fields)
            {
                if (field.Type != WdFieldType.wdFieldHyperlink)
                {
                    field.Unlink();
                    arrCountResults[cleanupIndex, 3]++;
                }
            }
        }


        public void RemoveHyperlinksLoop(Word.Range rng)
        {
            foreach (Word.Field field in rng.Fields)
            {
                if (field.Type == WdFieldType.wdFieldHyperlink)
                {
                    field.Unlink();
                    arrCountResults[cleanupIndex, 3]++;
                }
            }
        }


        /// <summary>
        /// Works per paragraph. A paragraph with any hidden text (Hidden not 0, which includes a
        /// mixed value) is made wholly visible and counted once.
        /// </summary>
        public void ChangeHiddenTextToVisibleLoop(Word.Range rngStory)
        {
            foreach (Word.Paragraph paragraph in rngStory.Paragraphs)
            {
                Word.Range range = paragraph.Range;
                if (range.Font.Hidden != 0)
                {
                    range.Font.Hidden = 0;
                    arrCountResults[cleanupIndex, 3]++;
                }
            }
        }


        /// <summary>
        /// Per paragraph: any colour other than automatic, including a mixed value, is set to
        /// automatic and counted once.
        /// </summary>
        public void ReplaceFontColourToBlackLoop(Word.Range rngStory)
        {
            foreach (Word.Paragraph paragraph in rngStory.Paragraphs)
            {
                Word.Range range = paragraph.Range;
                if (range.Font.ColorIndex != WdColorIndex.wdAuto)
                {
                    range.Font.ColorIndex = WdColorIndex.wdAuto;
                    arrCountResults[cleanupIndex, 3]++;
                }
            }
        }


        /// <summary>
        /// Searches for all-caps formatting and turns it into real capitals. With Selection search,
        /// the same find settings are copied to WordApp.Selection.Find.
        /// </summary>
        public void ChangeAllCapsToUppercaseText(Word.Range rng)
        {
            // In cleanup mode the passed story range is replaced by docRange's bounds, so every
            // story call searches the same span.
            if (FunctionChooser == CheckTypes.Cleanup)
            {
                rng.SetRange(docRange.Start, docRange.End);
            }
            rng.Find.MatchAlefHamza = false;
            rng.Find.MatchCase = false;
            rng.Find.MatchWholeWord = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Format = false;
            rng.Find.MatchKashida = false;
            rng.Find.MatchDiacritics = false;
            rng.Find.MatchControl = false;
            rng.Find.MatchSoundsLike = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.MatchWildcards = false;
            rng.Find.Forward = true;
            // Font.AllCaps = 1 is the attribute searched for; the find text is empty.
            rng.Find.Font.AllCaps = 1;
            if (blnSelectionSearch)
            {
                WordApp.Selection.Find.ClearFormatting();
                WordApp.Selection.Find.MatchAlefHamza = false;
                WordApp.Selection.Find.MatchCase = false;
                WordApp.Selection.Find.MatchWholeWord = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Format = false;
                WordApp.Selection.Find.MatchKashida = false;
                WordApp.Selection.Find.MatchDiacritics = false;
                WordApp.Selection.Find.MatchControl = false;
                WordApp.Selection.Find.MatchSoundsLike = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.MatchWildcards = false;
                WordApp.Selection.Find.Forward = true;
                WordApp.Selection.Find.Font.AllCaps = 1;
            }
            ChangeAllCapsToUppercaseTextSearchFunction(rng);
            while (rng.NextStoryRange != null)
            {
                ChangeAllCapsToUppercaseTextSearchFunction(rng);
            }
        }


        /// <summary>
        /// Repeats the find until it fails. Each hit has AllCaps removed, its text replaced by the
        /// upper-case form, and is counted in column 3. Collapsing to the end after each edit moves
        /// the next search past the text just changed.
        /// </summary>
        public void ChangeAllCapsToUppercaseTextSearchFunction(Word.Range rng)
        {
            bool flag = true;
            while (flag)
            {
                if (!blnSelectionSearch)
                {
                    if (rng.Find.Execute(string.Empty))
                    {
                        // AllCaps is turned off before the text is rewritten in capitals, so the
                        // visible text still shows capitals.
                        rng.Font.AllCaps = 0;
                        rng.Text = rng.Text.ToUpper();
                        arrCountResults[cleanupIndex, 3]++;
                        rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                    }
                    else
                    {
                        flag = false;
                    }
                    continue;
                }
                // Selection mode searches from the selection set to rng, then copies the hit back
                // into rng before editing it.
                WordApp.Selection.SetRange(rng.Start, rng.End);
                if (WordApp.Selection.Find.Execute(string.Empty))
                {
                    rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                    rng.Font.AllCaps = 0;
                    rng.Text = rng.Text.ToUpper();
                    arrCountResults[cleanupIndex, 3]++;
                    rng.SetRange(rng.End, rng.End);
                }
                else
                {
                    flag = false;
                }
            }
        }


        /// <summary>
        /// Same steps as RemoveAutoNumbering: converts list numbers to text and adds the number of
        /// new revisions to column 3.
        /// </summary>
        public void ChangeAutomaticListNumberingToText()
        {
            int num = 0;
            num = docTesting.Revisions.Count;
            docTesting.ConvertNumbersToText();
            if (docTesting.Revisions.Count > num)
            {
                arrCountResults[cleanupIndex, 3] += docTesting.Revisions.Count - num;
            }
        }


        /// <summary>
        /// Column 3 is set, not added to, to the number of revisions before all are accepted; with
        /// no revisions nothing changes.
        /// </summary>
        public void AcceptTrackedRevisions()
        {
            if (docTesting.Revisions.Count >= 1)
            {
                arrCountResults[cleanupIndex, 3] = docTesting.Revisions.Count;
                docTesting.AcceptAllRevisions();
            }
        }


        /// <summary>
        /// Finds single-underlined text and makes it italic with no underline, counting each hit.
        /// In cleanup mode the range is first set to docRange. A zero-length hit ends the loop, so
        /// an empty match cannot make the search repeat at the same spot.
        /// </summary>
        public void ReplaceUnderliningToItalicsLoop(Word.Range rng)
        {
            if (FunctionChooser == CheckTypes.Cleanup)
            {
                rng.SetRange(docRange.Start, docRange.End);
            }
            rng.Find.MatchAlefHamza = false;
            rng.Find.MatchCase = false;
            rng.Find.MatchWholeWord = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Format = false;
            rng.Find.MatchKashida = false;
            rng.Find.MatchDiacritics = false;
            rng.Find.MatchControl = false;
            rng.Find.MatchSoundsLike = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.MatchWildcards = false;
            rng.Find.Forward = true;
            rng.Find.Font.Underline = WdUnderline.wdUnderlineSingle;
            if (blnSelectionSearch)
            {
                WordApp.Selection.Find.ClearFormatting();
                WordApp.Selection.Find.MatchAlefHamza = false;
                WordApp.Selection.Find.MatchCase = false;
                WordApp.Selection.Find.MatchWholeWord = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Format = false;
                WordApp.Selection.Find.MatchKashida = false;
                WordApp.Selection.Find.MatchDiacritics = false;
                WordApp.Selection.Find.MatchControl = false;
                WordApp.Selection.Find.MatchSoundsLike = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.MatchWildcards = false;
                WordApp.Selection.Find.Forward = true;
                WordApp.Selection.Find.Font.Underline = WdUnderline.wdUnderlineSingle;
            }
            bool flag = true;
            while (flag)
            {
                if (blnSelectionSearch)
                {
                    WordApp.Selection.SetRange(rng.Start, rng.End);
                    if (WordApp.Selection.Find.Execute(string.Empty) && (WordApp.Selection.End - WordApp.Selection.Start > 0))
                    {
                        rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                        rng.Font.Underline = WdUnderline.wdUnderlineNone;
                        rng.Font.Italic = 1;
                        arrCountResults[cleanupIndex, 3]++;
                        rng.SetRange(rng.End, rng.End);
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else if (rng.Find.Execute(string.Empty) && (rng.End - rng.Start > 0))
                {
                    rng.Font.Underline = WdUnderline.wdUnderlineNone;
                    rng.Font.Italic = 1;
                    arrCountResults[cleanupIndex, 3]++;
                    rng.SetRange(rng.End, rng.End);
                }
                else
                {
                    flag = false;
                }
            }
        }


        /// <summary>
        /// Clears highlighting of the colour number in Settings[cleanupIndex, 1]; a setting of 17
        /// clears any highlight found. That setting must be integer text, or Convert.ToInt32
        /// throws.
        /// </summary>
        public void RemoveHighlightingLoop(Word.Range rng)
        {
            if (FunctionChooser == CheckTypes.Cleanup)
            {
                rng.SetRange(docRange.Start, docRange.End);
            }
            rng.Find.MatchAlefHamza = false;
            rng.Find.MatchCase = false;
            rng.Find.MatchWholeWord = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Format = false;
            rng.Find.MatchKashida = false;
            rng.Find.MatchDiacritics = false;
            rng.Find.MatchControl = false;
            rng.Find.MatchSoundsLike = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.MatchWildcards = false;
            rng.Find.Forward = true;
            rng.Find.Highlight = 1;
            if (blnSelectionSearch)
            {
                WordApp.Selection.Find.ClearFormatting();
                WordApp.Selection.Find.MatchAlefHamza = false;
                WordApp.Selection.Find.MatchCase = false;
                WordApp.Selection.Find.MatchWholeWord = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Format = false;
                WordApp.Selection.Find.MatchKashida = false;
                WordApp.Selection.Find.MatchDiacritics = false;
                WordApp.Selection.Find.MatchControl = false;
                WordApp.Selection.Find.MatchSoundsLike = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.MatchWildcards = false;
                WordApp.Selection.Find.Forward = true;
                WordApp.Selection.Find.Highlight = 1;
            }
            bool flag = true;
            while (flag)
            {
                if (!blnSelectionSearch)
                {
                    if (rng.Find.Execute(string.Empty))
                    {
                        int num = Convert.ToInt32(oStyle.Settings[cleanupIndex, 1]);
                        if (num == (int)rng.HighlightColorIndex || num == 17)
                        {
                            rng.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                            arrCountResults[cleanupIndex, 3]++;
                            rng.SetRange(rng.End, rng.End);
                        }
                        else if ((int)rng.HighlightColorIndex == 9999999)
                        {
                            bool flag2 = false;
                            for (int i = 1; i <= rng.Characters.Count; i++)
                            {
                                if ((int)rng.Characters[i].HighlightColorIndex == num)
                                {
                                    rng.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                                    flag2 = true;
                                }
                            }
                            if (flag2)
                            {
                                arrCountResults[cleanupIndex, 3]++;
                            }
                            rng.SetRange(rng.End, rng.End);
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    WordApp.Selection.SetRange(rng.Start, rng.End);
                    if (WordApp.Selection.Find.Execute(string.Empty))
                    {
                        rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                        if (rng.Start < WordApp.Selection.Start)
                        {
                            break;
                        }
                        rng.End = WordApp.Selection.End;
                        // A hit that is only a paragraph mark has its highlight cleared without
                        // being counted, and the range collapses to its start.
                        if (rng.Text != "\r")
                        {
                            int num2 = Convert.ToInt32(oStyle.Settings[cleanupIndex, 1]);
                            if (num2 == (int)rng.HighlightColorIndex || num2 == 17)
                            {
                                rng.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                                arrCountResults[cleanupIndex, 3]++;
                            }
                            else if ((int)rng.HighlightColorIndex == 9999999)
                            {
                                bool flag3 = false;
                                for (int j = 1; j <= rng.Characters.Count; j++)
                                {
                                    if ((int)rng.Characters[j].HighlightColorIndex == num2)
                                    {
                                        rng.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                                        flag3 = true;
                                    }
                                }
                                if (flag3)
                                {
                                    arrCountResults[cleanupIndex, 3]++;
                                }
                            }
                            rng.SetRange(rng.End, rng.End);
                        }
                        else
                        {
                            rng.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                            rng.SetRange(rng.Start, rng.Start);
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
        }


        /// <summary>
        /// Deletes all but the first character of each run of two or more spaces or tabs, counting
        /// each deletion in iLocations. Pass 0 uses a wildcard pattern. In Selection mode a second,
        /// non-wildcard pass follows, and pass 0 is skipped when the Selection refuses wildcards.
        /// </summary>
        public void RemoveMultipleSpacesLoop(ref int iLocations, Word.Range rng)
        {
            if (FunctionChooser == CheckTypes.Cleanup)
            {
                rng.SetRange(docRange.Start, docRange.End);
            }
            bool flag = false;
            int num = 0;
            // num and num2 bound the passes: i runs 0 only for range search, 0 and 1 for Selection
            // search, and 1 only if enabling wildcards on the Selection throws.
            int num2 = (!blnSelectionSearch) ? 1 : 2;
            rng.Find.MatchAlefHamza = false;
            rng.Find.MatchCase = false;
            rng.Find.MatchWholeWord = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Format = false;
            rng.Find.MatchKashida = false;
            rng.Find.MatchDiacritics = false;
            rng.Find.MatchControl = false;
            rng.Find.MatchSoundsLike = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Forward = true;
            rng.Find.MatchWildcards = true;
            if (blnSelectionSearch)
            {
                WordApp.Selection.Find.ClearFormatting();
                WordApp.Selection.Find.MatchAlefHamza = false;
                WordApp.Selection.Find.MatchCase = false;
                WordApp.Selection.Find.MatchWholeWord = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Format = false;
                WordApp.Selection.Find.MatchKashida = false;
                WordApp.Selection.Find.MatchDiacritics = false;
                WordApp.Selection.Find.MatchControl = false;
                WordApp.Selection.Find.MatchSoundsLike = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Replacement.Text = string.Empty;
                WordApp.Selection.Find.Forward = true;
                try
                {
                    WordApp.Selection.Find.MatchWildcards = true;
                    flag = true;
                }
                catch (COMException)
                {
                    num = 1;
                }
            }
            bool flag2 = true;
            // The document end is read once, and each pass restarts the range at 0..end.
            int end = docTesting.Content.End;
            string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string strFind = string.Empty;
            bool flag3 = false;
            // Revision display is switched off for the search and set back at the end, also after
            // a logged failure.
            if (docTesting.ShowRevisions)
            {
                docTesting.ShowRevisions = false;
                flag3 = true;
            }
            try
            {
                // One retry is allowed for the whole method, shared by both passes.
                bool retried = false;
                for (int i = num; i < num2; i++)
                {
                    // Each pass searches from the document start to the end read above, whatever
                    // range was passed in.
                    rng.SetRange(0, end);
                    flag2 = true;
                    while (flag2)
                    {
                        try
                        {
                            string strFind2;
                            int num3;
                            if (i == 0)
                            {
                                if (flag)
                                {
                                    WordApp.Selection.Find.MatchWildcards = true;
                                }
                                rng.Find.MatchWildcards = true;
                                // Pass 0 matches a run of two or more spaces or tabs (Word's
                                // {n,} takes the list separator); its first character stays.
                                strFind = "[ \t]{2" + listSeparator + "}";
                                strFind2 = strFind;
                                num3 = SearchExecute(rng, strFind2);
                            }
                            else
                            {
                                if (flag)
                                {
                                    WordApp.Selection.Find.MatchWildcards = false;
                                }
                                rng.Find.MatchWildcards = false;
                                strFind = "( |\t)#( |\t)*";
                                strFind2 = strFind;
                                num3 = SearchExecute(rng, strFind2);
                                // MoveEndWhile extends the hit over any spaces that follow it.
                                if (!blnSelectionSearch)
                                {
                                    rng.MoveEndWhile(" ");
                                }
                                else
                                {
                                    WordApp.Selection.MoveEndWhile(" ");
                                }
                            }
                            // num3 is the hit's start, or -1 to end the pass.
                            if (num3 >= 0)
                            {
                                // Single-character hits are not edited; the search moves one place
                                // past them.
                                if (rng?.Text != null && rng.Text.Length > 1)
                                {
                                    bool flag4 = false;
                                    // Looks at the character before the run. Code 13 is a
                                    // paragraph mark, so a run that starts a paragraph is left in
                                    // place.
                                    if (rng.Start > 1)
                                    {
                                        rng.MoveStart(WdUnits.wdCharacter, -1);
                                        if (Convert.ToInt32(rng.Text.Substring(0, 1).ToCharArray()[0]) == 13)
                                        {
                                            flag4 = true;
                                        }
                                        rng.MoveStart(WdUnits.wdCharacter, 1);
                                    }
                                    // Moving the start one place keeps the run's first character.
                                    // Only a non-empty, whitespace-only remainder whose start did
                                    // move is deleted. Example: in 'ab   c' the run at 2–5 shrinks
                                    // to 3–5 and is deleted, giving 'ab c', and iLocations rises
                                    // by 1.
                                    int start = rng.Start;
                                    if (!blnSelectionSearch)
                                    {
                                        rng.MoveStart(WdUnits.wdCharacter, 1);
                                    }
                                    else
                                    {
                                        WordApp.Selection.MoveStart(WdUnits.wdCharacter, 1);
                                        rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                                    }
                                    if (!string.IsNullOrEmpty(rng?.Text) && string.IsNullOrEmpty(rng.Text.Trim()) && rng.Start != start && !flag4)
                                    {
                                        try
                                        {
                                            rng.Text = string.Empty;
                                            iLocations++;
                                        }
                                        catch (COMException)
                                        {
                                            rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                                            num3 = rng.End;
                                        }
                                    }
                                    // The next search starts one past the run's start, so the
                                    // shortened run is not found again.
                                    num3++;
                                }
                                rng.SetRange(num3, num3);
                                continue;
                            }
                            flag2 = false;
                        }
                        catch (COMException ex)
                        {
                            // On the first COM failure the separator flips between ',' and ';' and
                            // the same search is tried again. A second failure is logged, sets
                            // blnHitError, writes the log file and ends this pass.
                            if (!retried)
                            {
                                retried = true;
                            }
                            else
                            {
                                loggerService.LogDebug("FR find replace failed on " + strFind + " ok");
                                loggerService.LogDebug("Entry rng.Start " + rng.Start + " ok");
                                loggerService.LogDebug("Entry rng.End " + rng.End + " ok");
                                loggerService.LogDebug("Error message");
                                loggerService.LogDebug(ex);
                                blnHitError = true;
                                FileLoggingSetup.CreateLogFile(loggerService);
                                break;
                            }
                            if (listSeparator == ",")
                            {
                                listSeparator = ";";
                            }
                            else if (listSeparator == ";")
                            {
                                listSeparator = ",";
                            }
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                // Any other exception ends the whole method after logging. The two restore steps
                // after this catch still run, because the catch does not return.
                try
                {
                    if (rng != null)
                    {
                        loggerService.LogDebug("FR find replace failed on " + strFind + " ok");
                        loggerService.LogDebug("Entry rng.Start " + rng.Start + " ok");
                        loggerService.LogDebug("Entry rng.End " + rng.End + " ok");
                        loggerService.LogDebug("Error message");
                        loggerService.LogDebug(ex2);
                        blnHitError = true;
                        FileLoggingSetup.CreateLogFile(loggerService);
                    }
                }
                catch
                {
                }
            }
            rng.SetRange(0, end);
            docTesting.ShowRevisions = flag3;
        }


        /// <summary>
        /// Deletes the whitespace before the last character of each hit of the fixed non-wildcard
        /// pattern, skipping ranges that carry comments; count grows by one per deletion. Returns
        /// true when a failure was logged. strFind is used only in the log and the separator flip.
        /// </summary>
        private bool ReverseRange(Word.Range rng, bool oppWild, string strFind, ref int count)
        {
            bool result = false;
            try
            {
                bool flag = true;
                bool flag2 = false;
                int lastPosition = 0;
                while (flag)
                {
                    try
                    {
                        // oppWild turns Selection wildcards off as well, so both finds treat the
                        // pattern as plain text.
                        if (oppWild)
                        {
                            WordApp.Selection.Find.MatchWildcards = false;
                        }
                        rng.Find.MatchWildcards = false;
                        string strFind2 = "\\/s ‹\\/s";
                        int num = SearchExecute(rng, strFind2);
                        if (num >= 0)
                        {
                            // A hit before the previous one means the search has gone back, so the
                            // loop stops.
                            if (lastPosition != 0 && num < lastPosition)
                            {
                                break;
                            }
                            // The last character of the hit is dropped, and the rest is deleted if
                            // it is whitespace and has no comments.
                            if (!string.IsNullOrEmpty(rng.Text))
                            {
                                if (!blnSelectionSearch)
                                {
                                    rng.MoveEnd(WdUnits.wdCharacter, -1);
                                }
                                else
                                {
                                    WordApp.Selection.MoveEnd(WdUnits.wdCharacter, -1);
                                    rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                                }
                                try
                                {
                                    if (!string.IsNullOrEmpty(rng.Text) && string.IsNullOrEmpty(rng.Text.Trim()))
                                    {
                                        if (rng.Comments.Count == 0)
                                        {
                                            count++;
                                            rng.Text = string.Empty;
                                        }
                                    }
                                }
                                catch (COMException)
                                {
                                    // If Word refuses the deletion, the next search starts past
                                    // the range.
                                    num = rng.End;
                                }
                                num++;
                            }
                            lastPosition = num;
                            rng.SetRange(num, num);
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    catch (COMException ex)
                    {
                        // The first COM failure flips strFind between ',' and ';' and retries. A
                        // second failure is logged, sets the result to true and leaves the loop.
                        if (!flag2)
                        {
                            flag2 = true;
                        }
                        else
                        {
                            loggerService.LogDebug("FR find replace failed on " + strFind + " ok");
                            loggerService.LogDebug("Entry rng.Start " + rng.Start + " ok");
                            loggerService.LogDebug("Entry rng.End " + rng.End + " ok");
                            loggerService.LogDebug("Error message");
                            loggerService.LogDebug(ex);
                            result = true;
                            FileLoggingSetup.CreateLogFile(loggerService);
                            break;
                        }
                        if (strFind == ",")
                        {
                            strFind = ";";
                        }
                        else if (strFind == ";")
                        {
                            strFind = ",";
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                try
                {
                    if (rng != null)
                    {
                        loggerService.LogDebug("FR find replace failed on " + strFind + " ok");
                        loggerService.LogDebug("Entry rng.Start " + rng.Start + " ok");
                        loggerService.LogDebug("Entry rng.End " + rng.End + " ok");
                        loggerService.LogDebug("Error message");
                        loggerService.LogDebug(ex2);
                        result = true;
                        FileLoggingSetup.CreateLogFile(loggerService);
                    }
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Runs one find from rng and returns the hit's start, or -1 when nothing is found; on a
        /// hit, rng is moved onto the match. Callers treat any value of 0 or more as a hit.
        /// </summary>
        private int SearchExecute(Word.Range rng, string strFind)
        {
            if (!blnSelectionSearch)
            {
                if (rng.Find.Execute(strFind))
                {
                    return rng.Start;
                }
            }
            else
            {
                // The selection is collapsed to rng.Start so the Selection's find searches forward
                // from there; its hit is then copied back into rng.
                WordApp.Selection.SetRange(rng.Start, rng.Start);
                if (WordApp.Selection.Find.Execute(strFind))
                {
                    rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                    return rng.Start;
                }
            }
            return -1;
        }


        /// <summary>
        /// Deletes whitespace directly before '.', ',', ';' and ':', and in Selection mode also
        /// before '(', counting each deletion in iLocations. iLocations is set to 0 on entry.
        /// </summary>
        public void RemoveSpaceBeforePunctuationLoop(ref int iLocations, Word.Range rng)
        {
            iLocations = 0;
            int num = 0;
            int num2 = 1;
            // Range search makes one pass (i = 0). Selection search runs up to ten passes,
            // starting at pass 1 when wildcards cannot be enabled.
            if (blnSelectionSearch)
            {
                num2 = 10;
            }
            // In cleanup mode rng is widened to docRange, though each mark pass then resets it to
            // 0..end.
            if (FunctionChooser == CheckTypes.Cleanup)
            {
                rng.SetRange(docRange.Start, docRange.End);
            }
            rng.Find.MatchAlefHamza = false;
            rng.Find.MatchCase = false;
            rng.Find.MatchWholeWord = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Format = false;
            rng.Find.MatchKashida = false;
            rng.Find.MatchDiacritics = false;
            rng.Find.MatchControl = false;
            rng.Find.MatchSoundsLike = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Forward = true;
            rng.Find.MatchWildcards = true;
            if (blnSelectionSearch)
            {
                WordApp.Selection.Find.ClearFormatting();
                WordApp.Selection.Find.MatchAlefHamza = false;
                WordApp.Selection.Find.MatchCase = false;
                WordApp.Selection.Find.MatchWholeWord = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Format = false;
                WordApp.Selection.Find.MatchKashida = false;
                WordApp.Selection.Find.MatchDiacritics = false;
                WordApp.Selection.Find.MatchControl = false;
                WordApp.Selection.Find.MatchSoundsLike = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Replacement.Text = string.Empty;
                WordApp.Selection.Find.Forward = true;
                try
                {
                    WordApp.Selection.Find.MatchWildcards = true;
                }
                catch (COMException)
                {
                    num = 1;
                    num2 = 10;
                }
            }
            bool flag = true;
            int end = docTesting.Content.End;
            bool flag2 = false;
            string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string strFind = string.Empty;
            bool flag3 = false;
            if (docTesting.ShowRevisions)
            {
                docTesting.ShowRevisions = false;
                flag3 = true;
            }
            try
            {
                for (int i = num; i < num2; i++)
                {
                    // j picks the punctuation mark for the plain passes. Pass 0 uses one wildcard
                    // pattern for all four marks, so it runs only with j = 0.
                    for (int j = 0; j < 5; j++)
                    {
                        // Each mark pass restarts at the document start.
                        rng.SetRange(0, end);
                        string text = string.Empty;
                        switch (j)
                        {
                            case 0:
                                text = ".";
                                break;
                            case 1:
                                text = ",";
                                break;
                            case 2:
                                text = ";";
                                break;
                            case 3:
                                text = ":";
                                break;
                            case 4:
                                text = "(";
                                break;
                        }
                        flag = true;
                        while (flag)
                        {
                            try
                            {
                                int num3;
                                if (i == 0)
                                {
                                    if (j > 0)
                                    {
                                        break;
                                    }
                                }
                                num3 = 0;
                                if (!blnSelectionSearch)
                                {
                                    // Range search: a run of spaces or tabs followed by one of the
                                    // four marks, with the list separator inside the count braces.
                                    // num3 takes the end of the hit.
                                    flag = rng.Find.Execute("[ \t]{1" + listSeparator + "}[.,;:]");
                                    if (flag)
                                    {
                                        num3 = rng.End;
                                    }
                                }
                                else
                                {
                                    WordApp.Selection.SetRange(rng.Start, rng.Start);
                                    // Pass 0 is a wildcard search. Pass 1 turns wildcards off for
                                    // the later passes, which look for one space before the mark;
                                    // pass 7 looks for '( |\t)' before it instead.
                                    switch (i)
                                    {
                                        case 0:
                                            WordApp.Selection.Find.MatchWildcards = true;
                                            strFind = "[ \t]{1" + listSeparator + "}[.,;:]";
                                            break;
                                        case 1:
                                            WordApp.Selection.Find.MatchWildcards = false;
                                            strFind = " " + text;
                                            break;
                                        case 7:
                                            strFind = "( |\t)" + text;
                                            break;
                                        case 8:
                                            strFind = " " + text;
                                            break;
                                        default:
                                            strFind = " " + text;
                                            break;
                                    }
                                    if (WordApp.Selection.Find.Execute(strFind))
                                    {
                                        rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                                        num3 = rng.End;
                                    }
                                    // A wildcard hit whose following character passes
                                    // IsEnglishLetter gets num3 = 0, so it is not edited.
                                    if (num3 > 0 && i == 0)
                                    {
                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                        if (rng.Text.Last().IsEnglishLetter())
                                        {
                                            num3 = 0;
                                        }
                                        rng.MoveEnd(WdUnits.wdCharacter, -1);
                                    }
                                }
                                // num3 > 0 marks a usable hit; 0 ends the current mark pass.
                                if (num3 > 0)
                                {
                                    if (!string.IsNullOrEmpty(rng.Text))
                                    {
                                        // The mark is dropped from the hit, and what remains is
                                        // deleted only if it is whitespace. A COM error on that
                                        // edit is ignored.
                                        if (!blnSelectionSearch)
                                        {
                                            rng.MoveEnd(WdUnits.wdCharacter, -1);
                                        }
                                        else
                                        {
                                            WordApp.Selection.MoveEnd(WdUnits.wdCharacter, -1);
                                            rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                                        }
                                        try
                                        {
                                            if (rng != null)
                                            {
                                                if (rng.Text != null)
                                                {
                                                    if (string.IsNullOrEmpty(rng.Text.Trim()))
                                                    {
                                                        rng.Text = string.Empty;
                                                        iLocations++;
                                                    }
                                                }
                                            }
                                        }
                                        catch (COMException)
                                        {
                                        }
                                    }
                                    // The next search starts from the old end of the hit.
                                    rng.SetRange(num3, num3);
                                    continue;
                                }
                                flag = false;
                                continue;
                            }
                            catch (COMException ex)
                            {
                                // Same retry rule as the other loops: one separator flip for the
                                // whole method, then a second failure logs, sets blnHitError and
                                // leaves the current mark pass.
                                if (!flag2)
                                {
                                    flag2 = true;
                                }
                                else
                                {
                                    loggerService.LogDebug("FR find replace failed on " + listSeparator + " ok");
                                    loggerService.LogDebug("Entry rng.Start " + rng.Start + " ok");
                                    loggerService.LogDebug("Entry rng.End " + rng.End + " ok");
                                    loggerService.LogDebug("Error message");
                                    loggerService.LogDebug(ex);
                                    blnHitError = true;
                                    FileLoggingSetup.CreateLogFile(loggerService);
                                    break;
                                }
                                if (listSeparator == ",")
                                {
                                    listSeparator = ";";
                                }
                                else if (listSeparator == ";")
                                {
                                    listSeparator = ",";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                try
                {
                    if (rng != null)
                    {
                        loggerService.LogDebug("FR find replace failed on " + listSeparator + " ok");
                        loggerService.LogDebug("Entry rng.Start " + rng.Start + " ok");
                        loggerService.LogDebug("Entry rng.End " + rng.End + " ok");
                        loggerService.LogDebug("Error message");
                        loggerService.LogDebug(ex2);
                        blnHitError = true;
                        FileLoggingSetup.CreateLogFile(loggerService);
                    }
                }
                catch
                {
                }
            }
            // Revision display goes back to its state before the method.
            docTesting.ShowRevisions = flag3;
        }


        /// <summary>
        /// Deletes text with the hidden attribute, counting each deleted piece once in column 3. In
        /// cleanup mode the range is first widened to docRange.
        /// </summary>
        public void RemoveHiddenText(Word.Range rng)
        {
            if (FunctionChooser == CheckTypes.Cleanup)
            {
                rng.SetRange(docRange.Start, docRange.End);
            }
            rng.Find.MatchAlefHamza = false;
            rng.Find.MatchCase = false;
            rng.Find.MatchWholeWord = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.Format = true;
            rng.Find.MatchKashida = false;
            rng.Find.MatchDiacritics = false;
            rng.Find.MatchControl = false;
            rng.Find.MatchSoundsLike = false;
            rng.Find.MatchAllWordForms = false;
            rng.Find.MatchWildcards = false;
            rng.Find.Forward = true;
            // Hidden = 1 together with Format = true and empty find text makes the find match
            // hidden text by attribute alone.
            rng.Find.Font.Hidden = 1;
            if (blnSelectionSearch)
            {
                WordApp.Selection.Find.ClearFormatting();
                WordApp.Selection.Find.MatchAlefHamza = false;
                WordApp.Selection.Find.MatchCase = false;
                WordApp.Selection.Find.MatchWholeWord = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.Format = true;
                WordApp.Selection.Find.MatchKashida = false;
                WordApp.Selection.Find.MatchDiacritics = false;
                WordApp.Selection.Find.MatchControl = false;
                WordApp.Selection.Find.MatchSoundsLike = false;
                WordApp.Selection.Find.MatchAllWordForms = false;
                WordApp.Selection.Find.MatchWildcards = false;
                WordApp.Selection.Find.Forward = true;
                WordApp.Selection.Find.Font.Hidden = 1;
                // The Selection's find text is cleared too, so only the Hidden attribute selects
                // hits there.
                WordApp.Selection.Find.Text = string.Empty;
            }
            bool flag = true;
            while (flag)
            {
                if (!blnSelectionSearch)
                {
                    if (rng.Find.Execute(string.Empty))
                    {
                        rng.Text = string.Empty;
                        arrCountResults[cleanupIndex, 3]++;
                        // Collapsing at the deletion point makes the next find start where the
                        // removed text was.
                        rng.SetRange(rng.End, rng.End);
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    // Selection mode searches within rng's bounds and copies each hit back into
                    // rng before deleting it.
                    WordApp.Selection.SetRange(rng.Start, rng.End);
                    if (WordApp.Selection.Find.Execute(string.Empty))
                    {
                        rng.SetRange(WordApp.Selection.Start, WordApp.Selection.End);
                        rng.Text = string.Empty;
                        arrCountResults[cleanupIndex, 3]++;
                        rng.SetRange(rng.End, rng.End);
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
        }
    }

}
