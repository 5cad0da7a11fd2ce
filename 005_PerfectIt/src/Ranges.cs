/*
 * Searches a Word document for the terms of a check and records each accepted hit as a Range in
 * the parallel arrays of a CheckDataModel. It then helps reshape those arrays and write
 * corrections back into the document. SearchHighlight walks highlighted runs. SearchRange takes
 * regex matches of the text, turns each into Word find text, locates it through SelectionFind and
 * RunSelection, and passes it through a long chain of preference and per-check filters before
 * storing it as a main, reverse or extra match of its group. The visitedPoints list checked by
 * HaveWeFoundPointBefore, together with EmergencyEscapeJump and fnTrackChangeEnd, keeps these
 * loops moving through the document, and SlideArraysAlong, ReplaceFunction and ReplacePunctuation
 * compact results and rewrite ranges. oStyle and oPrefs must be assigned before SearchRange runs,
 * and this class never resets blnHitError once it is set.
 */
using TorvoTor.Controls.Helpers;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes.Checks;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using TorvoTor.PerfectIt.Styles;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;
using TorvoTor.Spelling;
using LanguageExt;
using PerfectIt.Helpers;
using PerfectIt.Models;
using PerfectIt.Preferences;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Application = TorvoTor.PerfectIt.Interop.Word.Application;
using Document = TorvoTor.PerfectIt.Interop.Word.Document;
using Failure = TorvoTor.DataTypes.Failure;
using Font = TorvoTor.PerfectIt.Interop.Word.Font;
using ILoggerService = TorvoTor.Logging.ILoggerService;
using Match = System.Text.RegularExpressions.Match;
using Range = TorvoTor.PerfectIt.Interop.Word.Range;
using Style = TorvoTor.PerfectIt.Interop.Word.Style;

namespace PerfectIt
{
    public partial class Ranges
    {
        /// <summary>
        /// Lst built with LanguageExt's Prelude.List from a head resource string plus four more.
        /// Check type 9, subgroup 12, passes it to SearchRangeHelper.CheckTermMatchesVariations
        /// after a hit whose lowercased text equals resource 564456361, the same resource that
        /// heads this list. When the helper returns false for the text read after the hit, that hit
        /// is dropped and the search for the term continues.
        /// </summary>
        private static readonly Lst<string> FirstTermVariations = Prelude.List(StringResources.GetString(564456361), new string[]
        {
            StringResources.GetString(564456355),
            StringResources.GetString(564456348),
            StringResources.GetString(564456328),
            StringResources.GetString(564456324)
        });

        /// <summary>
        /// Counterpart of FirstTermVariations for hits equal to resource 564455536, which is also
        /// the head of this list. It is used in the same way by check type 9, subgroup 12: a false
        /// result from CheckTermMatchesVariations drops the hit and lets Find go on to the next
        /// occurrence.
        /// </summary>
        private static readonly Lst<string> SecondTermVariations = Prelude.List(StringResources.GetString(564455536), new string[]
        {
            StringResources.GetString(564455530),
            StringResources.GetString(564455527),
            StringResources.GetString(564455507),
            StringResources.GetString(564455503)
        });

        private readonly IFeaturesService _featuresService;

        /// <summary>
        /// Handed to each GatherInfo that SearchRange creates for a non-empty hit, where it takes
        /// part in the table-of-contents test and the full-stop test.
        /// </summary>
        private readonly ISpellingService _spellingService;

        /// <summary>
        /// Receives debug text when GetGroup returns row 0 for an unexpected check, and when
        /// ReplaceFunction skips or fails to write a footnote-bearing range.
        /// </summary>
        private readonly ILoggerService _loggerService;

        /// <summary>
        /// Queried through CheckInclusionFilter for every regex match in SearchRange, to learn
        /// whether the current style wants results of this check for the row at all.
        /// </summary>
        private readonly IStyleService _styleService;

        /// <summary>
        /// The running Word application. RunSelection drives its Selection object in
        /// selection-search mode, and ReplaceFunction turns its ScreenUpdating off and back on
        /// around edits made character by character.
        /// </summary>
        private readonly Application _wordApp;

        /// <summary>
        /// Word version number given at construction. It is passed to GatherInfo.RangeHasToc, and
        /// in ReplaceFunction the value 9 allows replacement character by character only while the
        /// document is not tracking revisions.
        /// </summary>
        public readonly int gbLngWordVer;

        /// <summary>
        /// The document every search and replacement here works on. SearchHighlight restarts from
        /// its first position, and the jumps past tracked changes end at its Content.End.
        /// </summary>
        public readonly Document docTesting;

        /// <summary>
        /// Progress callback signature. Every parameter defaults to 0, and SearchRange raises it
        /// with count 1 once per regex match.
        /// </summary>
        public delegate void UpdateFormHandler(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

        /// <summary>
        /// Every dependency except wordVersion is required; a null one throws ArgumentNullException
        /// at once, with a parameter name read from the string resources.
        /// </summary>
        public Ranges(IFeaturesService featuresService, ISpellingService spellingService, ILoggerService logger, IStyleService styleService, Application wordApp, int wordVersion, Document docTesting)
        {
            _featuresService = featuresService ?? throw new ArgumentNullException(StringResources.GetString(564456439));
            _spellingService = spellingService ?? throw new ArgumentNullException(StringResources.GetString(564456416));
            _loggerService = logger ?? throw new ArgumentNullException(StringResources.GetString(564456413));
            this.docTesting = docTesting ?? throw new ArgumentNullException(StringResources.GetString(564456406));
            _wordApp = wordApp ?? throw new ArgumentNullException(StringResources.GetString(564456387));
            _styleService = styleService ?? throw new ArgumentNullException(StringResources.GetString(564456380));
            gbLngWordVer = wordVersion;
        }

        /// <summary>
        /// Raised through the null-conditional operator, so a Ranges instance works with no
        /// subscriber attached.
        /// </summary>
        public event UpdateFormHandler UpdateForm;

        /// <summary>
        /// Set to true by SearchRange when an unexpected check lands in row 0, and by
        /// ReplaceFunction when Word throws a COMException while writing text. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool blnHitError { get; set; }

        /// <summary>
        /// User preferences. SearchRange reads FastMode from it for every non-empty hit, so it must
        /// be assigned before SearchRange is called.
        /// </summary>
        public UserPreferences oPrefs { get; set; }

        /// <summary>
        /// Active style results. SearchRange reads its TextSectionPreferences before the first
        /// match and its Name in checks 8 and 35, so it must be assigned before SearchRange is
        /// called.
        /// </summary>
        public StyleResults oStyle { get; set; }

        /// <summary>
        /// Collects highlighted text into row iGroup of checkDataModel. It runs Word Find
        /// repeatedly for highlight formatting with no search text and strips trailing control
        /// characters from each hit. A hit is stored only if it is 2 to 799 characters long once
        /// trimmed, is not gray-25 highlighted, does not span a cell, lies in a sentence not
        /// already reported and sits in an allowed section. The same model object is filled in
        /// place and returned; arrExpected is only handed on to EmergencyEscapeJump.
        /// </summary>
        public CheckDataModel SearchHighlight(Range rng, CheckDataModel checkDataModel, SectionsData oSections, ref int iGroup, int[] arrExpected)
        {
            // Counts hits that are unusable because they end up empty after trimming, are exactly
            // one character long, or are 500 characters or longer. The loop stops on the 21st such
            // hit. Hits rejected by the later candidate tests are not counted here.
            int failedAttempts = 0;
            // Concatenated text of every sentence already reported. A later highlight is skipped
            // when its sentence text occurs anywhere in this string, so at most one highlight per
            // sentence is recorded.
            string foundSentences = string.Empty;
            bool keepSearching = true;
            // Start positions already visited, used by HaveWeFoundPointBefore through
            // visitedCount. The capacity here is a fixed 5000, whereas SearchRange sizes its list
            // from the result arrays.
            int[] visitedPoints = new int[5000];
            // Loop-guard flags and a counter updated by HaveWeFoundPointBefore and read by
            // EmergencyEscapeJump. They are all passed by ref so the two calls share their state
            // across passes of the loop.
            bool foundInFound = false;
            bool foundInReverse = false;
            int occurrence = 0;
            int visitedCount = 0;
            try
            {
                // For a main-text range the search is restarted at the very top of the document
                // rather than where the caller's range lies. A range in any other story is
                // searched from its own position. The empty catch means that if reading StoryType
                // throws, the caller's range is used as given.
                if (rng.StoryType == WdStoryType.wdMainTextStory)
                {
                    rng = docTesting.Range();
                    // Setting both Start and End to 0 collapses the fresh whole-document range
                    // onto its first position, so the first Execute begins at the top.
                    rng.Start = 0;
                    rng.End = 0;
                }
            }
            catch
            {
            }
            // Find settings are set again on every pass, because CheckForTableRange, MoveEnd and
            // SetRange below may leave rng as a different span whose Find object needs the same
            // options.
            while (keepSearching)
            {
                // Highlight = 1 with Format = true makes Execute look for highlighted formatting
                // with no search text. wdFindStop ends the search at the end of the document
                // instead of wrapping back to the top, which would revisit earlier hits forever.
                rng.Find.Highlight = 1;
                rng.Find.Forward = true;
                rng.Find.Wrap = WdFindWrap.wdFindStop;
                rng.Find.Format = true;
                // A range whose text ends with the cell-end character (code 7) has that character
                // removed before searching; the boolean result is not used here.
                CheckForTableRange(ref rng);
                // A successful Execute on a Range redefines rng as the found span. A failed one
                // ends the whole search, and failure is the normal way this loop finishes.
                if (!rng.Find.Execute())
                {
                    keepSearching = false;
                    break;
                }
                // A found span with no text goes to the else branch further down, which jumps past
                // the tracked change or paragraph instead of examining text.
                if (!string.IsNullOrEmpty(rng.Text))
                {
                    // A start position seen before means Find is going round in a circle. In that
                    // case no hit is stored and EmergencyEscapeJump decides whether to stop.
                    if (!HaveWeFoundPointBefore(ref visitedPoints, ref visitedCount, rng.Start, ref foundInFound, ref foundInReverse, ref occurrence))
                    {
                        // trimCount is the length minus one, so at most length - 1 trailing
                        // characters can be stripped and at least one always remains. Example:
                        // text "ab" followed by a paragraph mark gives trimCount 2; the mark is
                        // removed, then 'b' is not a control character and the loop breaks with
                        // "ab".
                        int trimCount = rng.Text.Length;
                        trimCount--;
                        // Highlights of 500 characters or more skip all tests and only count as a
                        // failed attempt, but rng is still collapsed past them below.
                        if (rng.Text.Length < 500)
                        {
                            for (int i = 0; i < trimCount; i++)
                            {
                                if (string.IsNullOrEmpty(rng.Text))
                                {
                                    break;
                                }
                                // IsBelow32 picks out control characters, such as paragraph marks,
                                // line breaks and cell markers, which are peeled off the end one
                                // at a time; the first printable character stops the loop.
                                char lastChar = rng.Text.Last();
                                if (!lastChar.IsBelow32())
                                {
                                    break;
                                }
                                rng.MoveEnd(WdUnits.wdCharacter, -1);
                            }
                            // A span made only of control characters is empty after trimming and
                            // counts as a failed attempt.
                            if (string.IsNullOrEmpty(rng.Text))
                            {
                                failedAttempts++;
                                if (failedAttempts > 20)
                                {
                                    break;
                                }
                            }
                            else if (rng.Text.Length > 1)
                            {
                                // A candidate must be 2 to 799 characters long once surrounding
                                // whitespace is trimmed. Example: "  x " trims to "x" and is
                                // rejected, although its untrimmed length passed the test above.
                                // Failing this test is not counted as a failed attempt.
                                bool isCandidate = false;
                                string trimmed = rng.Text.Trim();
                                if (!string.IsNullOrEmpty(trimmed))
                                {
                                    if (trimmed.Length > 1)
                                    {
                                        if (trimmed.Length < 800)
                                        {
                                            isCandidate = true;
                                        }
                                    }
                                }
                                if (isCandidate)
                                {
                                    // A span whose highlight colour reads wdGray25 is passed over.
                                    if (rng.HighlightColorIndex != WdColorIndex.wdGray25)
                                    {
                                        // Text holding character 7 (the cell-end marker) runs
                                        // across table cells, so it is skipped.
                                        if (rng.Text.IndexOf('\u0007') == -1)
                                        {
                                            // A duplicate is expanded so that rng itself keeps the
                                            // highlighted span. Without it, rng would become the
                                            // whole sentence and the collapse below would jump
                                            // past it.
                                            Range sentence = rng.Duplicate;
                                            sentence.Expand(WdUnits.wdSentence);
                                            // The whole sentence text is searched for in the
                                            // accumulated string. An empty sentence text is found
                                            // at index 0 and is therefore always skipped.
                                            if (foundSentences.IndexOf(sentence.Text) == -1)
                                            {
                                                bool addMatch = true;
                                                // For group 1 only, a hit lying strictly inside an
                                                // existing main match of group 0 is not added.
                                                // Example: with a group-0 match at 10-30, a hit at
                                                // 12-20 is dropped, while a hit at 10-20 is kept
                                                // because its start is not greater than 10.
                                                if (iGroup == 1)
                                                {
                                                    for (int i = 0; i < checkDataModel.arrResultsCount[0, 0]; i++)
                                                    {
                                                        Range existing = checkDataModel.arrMainMatches[0, i];
                                                        if (rng.Start > existing.Start)
                                                        {
                                                            if (rng.End < existing.End)
                                                            {
                                                                addMatch = false;
                                                            }
                                                        }
                                                    }
                                                }
                                                // Section filtering by character offsets. Ranges in
                                                // parts of the document that oSections excludes are
                                                // not recorded.
                                                TextBounds bounds = TextBounds.New(rng.Start, rng.End);
                                                if (!oSections.IsRangeAllowed(bounds))
                                                {
                                                    addMatch = false;
                                                }
                                                if (addMatch)
                                                {
                                                    // The sentence is remembered only when the hit is
                                                    // actually stored, so a rejected hit does not block
                                                    // a later highlight in the same sentence.
                                                    foundSentences += sentence.Text;
                                                    // Column 0 of arrResultsCount doubles as the next
                                                    // free column of arrMainMatches for the row, so
                                                    // incrementing it right after the store keeps the
                                                    // count and the array in step.
                                                    int matchIndex = checkDataModel.arrResultsCount[iGroup, 0];
                                                    // Duplicate stores an independent Range. rng itself
                                                    // keeps moving as the search continues.
                                                    checkDataModel.arrMainMatches[iGroup, matchIndex] = rng.Duplicate;
                                                    checkDataModel.arrResultsCount[iGroup, 0]++;
                                                    // Column 1 of the row's string results is set to the
                                                    // same resource text on every store.
                                                    checkDataModel.arrResultsString[iGroup, 1] = StringResources.GetString(564428387);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                failedAttempts++;
                                if (failedAttempts > 20)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            failedAttempts++;
                            if (failedAttempts > 20)
                            {
                                break;
                            }
                        }
                        // Collapsing to the end makes the next Execute start after this span,
                        // whether it was stored, rejected or counted as a failure.
                        rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                    }
                    else if (EmergencyEscapeJump(docTesting, ref foundInFound, ref foundInReverse, ref rng, arrExpected, occurrence, string.Empty))
                    {
                        keepSearching = false;
                    }
                }
                else
                {
                    // A found span with no text, seen for the first time, is jumped over: rng is
                    // reset to run from just past the enclosing tracked change, or the paragraph,
                    // to the end of the document. A repeat position ends the search instead.
                    if (!HaveWeFoundPointBefore(ref visitedPoints, ref visitedCount, rng.Start, ref foundInFound, ref foundInReverse, ref occurrence))
                    {
                        rng.SetRange(fnTrackChangeEnd(rng), docTesting.Content.End);
                    }
                    else
                    {
                        keepSearching = false;
                        break;
                    }
                }
            }
            // The model passed in is returned after being filled in place.
            return checkDataModel;
        }

        /// <summary>
        /// Finds and vets every occurrence of the terms behind oMatches for one check. For each
        /// regex match it derives the Word find text and test text, picks the result row with
        /// GetGroup and applies the inclusion and acronym filters. It then runs SelectionFind until
        /// an occurrence passes the boundary tests, the section and preference filters and the
        /// per-check switch, and stores it in checkDataModel. Only particular rejections set
        /// keepSearching and move on to the next occurrence, so each regex match normally yields at
        /// most one stored range.
        /// </summary>
        public CheckDataModel SearchRange(IFeaturesService featuresService, Range rng, StyleId currentStyle, CheckType currentCheck, CheckDataModel checkDataModel, bool blnReverseExists, bool blnMatchingCase, bool blnCheckBefore, bool blnCheckAfter, MatchCollection oMatches, bool blnAllowApostropheOrS, SectionsData oSections, string strTitles, int[] arrExpected, Regex basesearch, string strTitle, int iCountDelimited, string[] arrMainStringsUCase, string[] arrReverseStringsUCase, string strBigPattern, bool blnSelectionSearch)
        {
            // The visited list is sized to the total number of cells of arrResultsString, that is
            // rows times columns, and is shared by all regex matches in this call.
            int[] visitedPoints = new int[checkDataModel.arrResultsString.Length];
            // Collects, between resource delimiters, test texts that check types 25 and 29 found
            // inside brackets. It is passed to AcroFilter for every later match, so earlier
            // matches can affect whether later ones are searched at all.
            string bracketedTerms = string.Empty;
            CheckType checkType = currentCheck;
            if (!oStyle.TextSectionPreferences.IgnoreFootnotes)
            {
                // rng.Text can come back null or empty. The resource text stands in so that
                // basesearch.Matches never receives null, which Regex.Matches would reject.
                string text = rng.Text;
                if (string.IsNullOrEmpty(text))
                {
                    text = StringResources.GetString(564419369);
                }
                // The caller's oMatches is replaced only when footnotes are not being ignored.
                // With IgnoreFootnotes set, the matches passed in are used unchanged.
                oMatches = basesearch.Matches(text);
            }
            // rng is shared by all matches and, apart from jumps, only collapses forward after
            // each hit. Each match is therefore found at or after the previous one, which pairs
            // matches with Word occurrences correctly only when oMatches is in document order.
            foreach (Match match in oMatches)
            {
                // One progress tick per regex match, including matches that the filters below drop
                // without any search.
                UpdateForm?.Invoke(1, 0, 0, 0);
                bool foundInFound = false;
                bool foundInReverse = false;
                int occurrence = 0;
                // visitedCount restarts at 0 for each match while the visitedPoints array
                // persists, so each match reuses the list from its first slot.
                int visitedCount = 0;
                bool isReverse = false;
                // GetTester splits the match into the text handed to Word Find (Item1) and the
                // text used for grouping and tests (Item2).
                var tester = SearchFunctions.GetTester(checkType, match.Value.ToString());
                string findText = tester.Item1;
                string testText = tester.Item2;
                bool keepSearching = true;
                bool isExtra = false;
                // Picks the result row for this term and sets isExtra, isReverse and keepSearching
                // by ref. A result of 0 is treated below as "no specific row".
                int group = SearchFunctions.GetGroup(checkType, blnReverseExists, ref isExtra, ref isReverse, checkDataModel.arrResultsCount, checkDataModel.arrResultsString, ref keepSearching, featuresService, testText, iCountDelimited, arrMainStringsUCase, arrReverseStringsUCase);
                // Row 0 with searching still on and no extra or reverse flag stops the search for
                // every check except 54. Checks 1, 2 and 25 drop the term quietly; any other check
                // is also logged and flags blnHitError.
                if (group == 0)
                {
                    if (keepSearching)
                    {
                        if (!isExtra && !isReverse)
                        {
                            if ((int)checkType.Id != 54)
                            {
                                keepSearching = false;
                                if ((int)checkType.Id == 25)
                                {
                                    if (findText == findText.ToLower())
                                    {
                                        keepSearching = false;
                                    }
                                }
                                else if ((int)checkType.Id != 1 && (int)checkType.Id != 2)
                                {
                                    // The debug message is put together from resource strings
                                    // around the numeric check id and the find text, so the log
                                    // names the check and term that fell through.
                                    string message = string.Concat(StringResources.GetString(564457220), Convert.ToString((int)checkType.Id), StringResources.GetString(564416707));
                                    message = string.Concat(message, StringResources.GetString(564457458), findText, StringResources.GetString(564457425));
                                    _loggerService.LogDebug(message);
                                    blnHitError = true;
                                }
                            }
                        }
                    }
                }
                // For check 9, a row whose column 2 holds 14 always tests both neighbours. Any
                // other row takes its before and after flags from SearchFunctions.BeforeAndAfter,
                // which replaces the values the caller passed in.
                if ((int)checkType.Id == 9)
                {
                    if (checkDataModel.arrResultsCount[group, 2] == 14)
                    {
                        blnCheckBefore = true;
                        blnCheckAfter = true;
                    }
                    else
                    {
                        var beforeAndAfter = SearchFunctions.BeforeAndAfter(checkType, blnSelectionSearch);
                        blnCheckBefore = beforeAndAfter.Item1;
                        blnCheckAfter = beforeAndAfter.Item2;
                    }
                }
                // The two filters are chained with &&, so neither runs once keepSearching is
                // false. Inclusion is decided by the style service, then the acronym filter sees
                // the bracketed terms gathered so far.
                keepSearching = keepSearching && CheckInclusionFilter(_styleService, currentStyle, checkType, checkDataModel.arrResultsCount, group);
                keepSearching = keepSearching && SearchFunctions.AcroFilter(checkType, checkDataModel.arrResultsCount, group, bracketedTerms, isReverse, testText);
                // Each pass clears keepSearching first, so the loop repeats only when a rejection
                // or a repeated position below sets it again. Repeating sends Find on to the next
                // occurrence of the same find text.
                while (keepSearching)
                {
                    keepSearching = false;
                    bool found = false;
                    bool searchDone = false;
                    // Inner loop that looks for the next occurrence that is usable at all. It ends
                    // when Find fails, when a usable hit is found, or, with case matching, when a
                    // mismatching hit starts at a position seen before.
                    while (!searchDone)
                    {
                        // Wildcards are always off for this call. A false result means there are
                        // no more occurrences after rng, and found stays false.
                        if (!SelectionFind(docTesting, blnSelectionSearch, checkType, ref rng, findText, strTitle, blnMatchingCase, false))
                        {
                            searchDone = true;
                        }
                        else if (!blnMatchingCase)
                        {
                            if (!string.IsNullOrEmpty(rng.Text))
                            {
                                found = true;
                                searchDone = true;
                            }
                            else
                            {
                                rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                            }
                        }
                        else
                        {
                            // RunSelection always sets Word's MatchCase to false, so case is
                            // enforced here: the hit must begin with findText exactly. Example:
                            // findText "Ltd" and a hit reading "LTD" fail the prefix comparison;
                            // the hit is collapsed past and Find runs again.
                            bool collapseNeeded = true;
                            if (!string.IsNullOrEmpty(rng.Text))
                            {
                                if (rng.Text.Length >= findText.Length)
                                {
                                    if (rng.Text.Substring(0, findText.Length) == findText)
                                    {
                                        found = true;
                                        searchDone = true;
                                        collapseNeeded = false;
                                    }
                                    else if (HaveWeFoundPointBefore(ref visitedPoints, ref visitedCount, rng.Start, ref foundInFound, ref foundInReverse, ref occurrence))
                                    {
                                        searchDone = true;
                                        break;
                                    }
                                }
                            }
                            // A hit that was not accepted is collapsed so the next Execute starts
                            // after it; an accepted hit keeps its full span for the tests that
                            // follow.
                            if (collapseNeeded)
                            {
                                rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                            }
                        }
                    }
                    if (found)
                    {
                        // For check 42 the before test is skipped when findText starts with the
                        // resource character that SelectionFind also treats specially in find
                        // text.
                        if ((int)checkType.Id == 42)
                        {
                            if (findText.Substring(0, 1) == StringResources.GetString(564440088))
                            {
                                blnCheckBefore = false;
                            }
                            else
                            {
                                blnCheckBefore = true;
                            }
                        }
                        else if ((int)checkType.Id == 14)
                        {
                            // For check 14 the before test is switched off for the
                            // quotes-with-punctuation, dash-spacing and hyphen-to-en-dash groups,
                            // and switched on for every other group.
                            blnCheckBefore = (StyleTypes)group != StyleTypes.QuotesWithPunctuation && (StyleTypes)group != StyleTypes.SpacingAroundDashes && (StyleTypes)group != StyleTypes.ConvertHyphenToEnDash;
                        }
                        if (blnCheckBefore)
                        {
                            // For checks 8 and 14 the after test is on only when the lowercased
                            // big pattern contains the lowercased match value followed by resource
                            // 564457416. Each hit of these checks recomputes the flag here.
                            if ((int)checkType.Id == 8 || (int)checkType.Id == 14)
                            {
                                string pattern = strBigPattern.ToLower();
                                string matchValue = match.Value.ToLower();
                                if (pattern.IndexOf(string.Concat(matchValue, StringResources.GetString(564457416))) == -1)
                                {
                                    blnCheckAfter = false;
                                }
                                else
                                {
                                    blnCheckAfter = true;
                                }
                            }
                            bool wasLetter = false;
                            // A false result lets the hit continue through the branches below, and
                            // wasLetter is reported by ref. A true result falls to the else-if and
                            // else branches further down.
                            if (!IsCharacterBeforeRangeALetterOrNumber(rng, ref wasLetter, blnCheckAfter))
                            {
                                // Without the apostrophe allowance the hit stands unless wasLetter
                                // came back true, in which case found is cleared. keepSearching
                                // stays false either way, so a rejection here ends the search for
                                // this term.
                                if (!blnAllowApostropheOrS)
                                {
                                    found = true;
                                    if (wasLetter)
                                    {
                                        found = false;
                                    }
                                }
                                else
                                {
                                    // For the odd-numbered checks 21 to 33, a short find text
                                    // whose test text contains resource 564420000 may have that
                                    // character added when it directly follows the hit.
                                    switch ((int)checkType.Id)
                                    {
                                        case 21:
                                        case 23:
                                        case 25:
                                        case 27:
                                        case 29:
                                        case 31:
                                        case 33:
                                            if (testText.IndexOf(StringResources.GetString(564420000)) > -1 & findText.Length < 16)
                                            {
                                                // End is moved by one to peek at the next character;
                                                // if it is not the resource character, End goes back
                                                // and the hit is unchanged.
                                                rng.End = rng.End + 1;
                                                if (rng.Text.Substring(rng.Text.Length - 1, 1) != StringResources.GetString(564420000))
                                                {
                                                    rng.End = rng.End - 1;
                                                }
                                                else
                                                {
                                                    // With the resource character included, up to two
                                                    // more characters are read. A control character
                                                    // drops it together with what was read; a single
                                                    // space followed by a printable character keeps it;
                                                    // two spaces, or a space then a control character,
                                                    // drop all three. Example: a hit followed by the
                                                    // character and then 'x' ends after the character.
                                                    for (int step = 1; step <= 2; step++)
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        int charCode = Convert.ToInt32(Convert.ToChar(rng.Text.Substring(rng.Text.Length - 1, 1)));
                                                        if (charCode < 32)
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, -1 - step);
                                                            break;
                                                        }
                                                        if (charCode == 32)
                                                        {
                                                            if (step == 2)
                                                            {
                                                                rng.MoveEnd(WdUnits.wdCharacter, -3);
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, -step);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                    // A true result accepts the hit, with the range possibly
                                    // reshaped by that call. A false result goes to the discard
                                    // logic in the else branch.
                                    if (IsCharacterAfterAnApostropheOrSOrPunc(ref rng))
                                    {
                                        if ((int)checkType.Id == 25)
                                        {
                                            try
                                            {
                                                // For check 25, an all-capitals hit of up to 8
                                                // characters is extended by two characters. The
                                                // extension is kept only if those two characters
                                                // equal one of two resource endings; otherwise Start
                                                // and End are restored. Any exception, for example
                                                // at the end of the document, keeps the range as it
                                                // is at that moment.
                                                if (rng.Text.ToUpper() == rng.Text && rng.Text.Length <= 8)
                                                {
                                                    int start = rng.Start;
                                                    int end = rng.End;
                                                    rng.MoveEnd(WdUnits.wdCharacter, 2);
                                                    string ending = rng.Text.Substring(rng.Text.Length - 2, 2);
                                                    if (ending != StringResources.GetString(564457411) & ending != StringResources.GetString(564457404))
                                                    {
                                                        rng.SetRange(start, end);
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        found = true;
                                    }
                                    else
                                    {
                                        // A hit followed by an unwanted character is discarded and
                                        // ends the search for this term, unless the check is 23,
                                        // 25, 31 or 33 and the hit is longer than 10 characters,
                                        // in which case it is still accepted.
                                        bool discard = true;
                                        if ((int)checkType.Id == 31 | (int)checkType.Id == 23 | (int)checkType.Id == 25 | (int)checkType.Id == 33)
                                        {
                                            if (rng.Text.Length > 10)
                                            {
                                                discard = false;
                                            }
                                        }
                                        if (discard)
                                        {
                                            rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                                            found = false;
                                            keepSearching = false;
                                        }
                                    }
                                }
                            }
                            else if ((int)checkType.Id == 14 && findText == StringResources.GetString(564423117))
                            {
                                keepSearching = false;
                                found = true;
                                int start = rng.Start;
                                int end = rng.End;
                                string originalText = rng.Text;
                                rng.End = rng.End + 1;
                                // If moving End by one leaves the text unchanged, nothing readable
                                // follows the hit, for example at the end of the document, and the
                                // hit is kept.
                                if (originalText != rng.Text)
                                {
                                    char nextChar = rng.Text.Last();
                                    if (nextChar.IsUppercase())
                                    {
                                        found = false;
                                    }
                                    else if (nextChar.IsLowercase())
                                    {
                                        found = false;
                                    }
                                    else if (nextChar.IsNumeric())
                                    {
                                        found = false;
                                    }
                                    else if (nextChar.IsForeignLetter())
                                    {
                                        found = false;
                                    }
                                }
                                rng.Start = start;
                                rng.End = end;
                            }
                            else
                            {
                                rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                                found = false;
                                keepSearching = true;
                            }
                        }
                        // A hit holding character code 30 is rejected here, after all the boundary
                        // logic, and keepSearching stays as already set.
                        if (found)
                        {
                            if (rng.Text.IndexOf('\u001E') > -1)
                            {
                                found = false;
                            }
                        }
                    }
                    if (found)
                    {
                        bool isValid = false;
                        bool addToExtra = false;
                        // A hit with text goes through validation. An empty one takes the else-if
                        // path far below, which jumps past a tracked change.
                        if (!string.IsNullOrEmpty(rng.Text))
                        {
                            // A fresh GatherInfo is created for every hit. It is used for the
                            // contents test here and again for the full-stop tests in check 35.
                            GatherInfo gatherInfo = new GatherInfo(docTesting, _spellingService, _loggerService);
                            // In fast mode the table-of-contents test is skipped entirely.
                            // Otherwise a hit outside a contents field is accepted if its start is
                            // new, and a repeated start forces another Find after
                            // EmergencyEscapeJump has moved rng.
                            if (oPrefs.FastMode || !gatherInfo.RangeHasToc(rng, gbLngWordVer, 0, 0, (int)checkType.Id))
                            {
                                if (!HaveWeFoundPointBefore(ref visitedPoints, ref visitedCount, rng.Start, ref foundInFound, ref foundInReverse, ref occurrence))
                                {
                                    isValid = true;
                                }
                                else
                                {
                                    // keepSearching is set so the outer loop tries again from
                                    // wherever EmergencyEscapeJump left rng, even though nothing
                                    // was stored.
                                    keepSearching = true;
                                    EmergencyEscapeJump(docTesting, ref foundInFound, ref foundInReverse, ref rng, arrExpected, occurrence, findText);
                                }
                            }
                            else if (HaveWeFoundPointBefore(ref visitedPoints, ref visitedCount, rng.Start, ref foundInFound, ref foundInReverse, ref occurrence))
                            {
                                keepSearching = true;
                                EmergencyEscapeJump(docTesting, ref foundInFound, ref foundInReverse, ref rng, arrExpected, occurrence, findText);
                            }
                            else if ((int)checkType.Id == 38 | (int)checkType.Id == 37)
                            {
                                isValid = true;
                            }
                            if (isValid)
                            {
                                // Hits in excluded sections are dropped. These checks run in
                                // order, each only while isValid is still true.
                                if (!oSections.IsRangeAllowed(TextBounds.New(rng.Start, rng.End)))
                                {
                                    isValid = false;
                                }
                                if (isValid)
                                {
                                    // With the preference on, text marked as not to be proofed is
                                    // skipped; Word reports NoProofing as -1 when the whole range
                                    // has it.
                                    if (oStyle.TextSectionPreferences.IgnoreSectionsWithDoNotCheckSpelling && rng.NoProofing == -1)
                                    {
                                        isValid = false;
                                    }
                                }
                                if (isValid)
                                {
                                    // Check 20 is exempt from both italic rules. With
                                    // IgnoreItalics on, any other check drops a fully italic hit;
                                    // with it off, only check 12 does. A partly italic range does
                                    // not read -1 and passes.
                                    if ((int)checkType.Id != 20)
                                    {
                                        if (oStyle.TextSectionPreferences.IgnoreItalics)
                                        {
                                            if (rng.Font.Italic == -1)
                                            {
                                                isValid = false;
                                            }
                                        }
                                        else if ((int)checkType.Id == 12 && rng.Font.Italic == -1)
                                        {
                                            isValid = false;
                                        }
                                    }
                                }
                                if (isValid)
                                {
                                    // Both the ignore list and the style name are upper-cased and
                                    // wrapped in the delimiter from resource 564407993, so only a
                                    // whole list entry matches. Example: with delimiter d, a list
                                    // holding "Quote" becomes "dQUOTEd" and does not match a style
                                    // named "Block Quote". An empty setting, or one equal to
                                    // resource 564455763, turns the test off.
                                    if (!string.IsNullOrEmpty(oStyle.TextSectionPreferences.StyleToIgnore) && oStyle.TextSectionPreferences.StyleToIgnore != StringResources.GetString(564455763))
                                    {
                                        // rng.Style returns the Word Style object in use at the
                                        // hit; its localised name is what gets compared.
                                        Style style = rng.Style;
                                        if (!string.IsNullOrEmpty(style.NameLocal))
                                        {
                                            string stylesToIgnore = string.Concat(StringResources.GetString(564407993), oStyle.TextSectionPreferences.StyleToIgnore.ToUpper(), StringResources.GetString(564407993));
                                            if (stylesToIgnore.IndexOf(string.Concat(StringResources.GetString(564407993), style.NameLocal.ToUpper(), StringResources.GetString(564407993))) > -1)
                                            {
                                                isValid = false;
                                            }
                                        }
                                    }
                                }
                                if (isValid)
                                {
                                    // Check 21, and check 14 in the abbreviation-format group,
                                    // must lie outside the reference section whatever the
                                    // IgnoreReferences setting. For other checks the reference
                                    // rule applies only when IgnoreReferences is on.
                                    if ((int)checkType.Id == 21 || ((int)checkType.Id == 14 && group == (int)StyleTypes.AbbreviationFormat))
                                    {
                                        TextBounds textBounds = TextBounds.New(rng.Start, rng.End);
                                        if (!oSections.IsRangeOutsideOfReferences(textBounds))
                                        {
                                            isValid = false;
                                        }
                                    }
                                    else if (oStyle.TextSectionPreferences.IgnoreReferences)
                                    {
                                        TextBounds textBounds = TextBounds.New(rng.Start, rng.End);
                                        // With IgnoreReferences on, only the check ids listed here
                                        // drop hits inside references; check 8 does so only for
                                        // styles whose name lacks resource 564453641, and every
                                        // other id keeps such hits.
                                        switch ((int)checkType.Id)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 7:
                                            case 9:
                                            case 12:
                                            case 13:
                                            case 14:
                                            case 16:
                                            case 18:
                                            case 19:
                                            case 20:
                                            case 23:
                                            case 25:
                                            case 27:
                                            case 29:
                                            case 31:
                                            case 33:
                                            case 35:
                                            case 39:
                                            case 41:
                                                if (!oSections.IsRangeOutsideOfReferences(textBounds))
                                                {
                                                    isValid = false;
                                                }
                                                break;
                                            case 8:
                                                if (oStyle.Name.IndexOf(StringResources.GetString(564453641)) == -1)
                                                {
                                                    if (!oSections.IsRangeOutsideOfReferences(textBounds))
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            if (isValid)
                            {
                                // Per-check validation. Each case may clear isValid, and some
                                // reshape rng, which is the range that gets stored. Check ids
                                // without a case keep the hit as it is.
                                switch ((int)checkType.Id)
                                {
                                    case 1:
                                    case 2:
                                        // For checks 1 and 2 the character just before the hit is
                                        // read by widening the start by one; if it is resource
                                        // 564420000 the hit is dropped. The start is moved back
                                        // afterwards in both cases.
                                        rng.MoveStart(WdUnits.wdCharacter, -1);
                                        if (rng.Text.Substring(0, 1) == StringResources.GetString(564420000))
                                        {
                                            isValid = false;
                                        }
                                        rng.MoveStart(WdUnits.wdCharacter, 1);
                                        break;
                                    case 8:
                                        // For check 8, a hit listed in strTitles (upper case,
                                        // between delimiters from resource 564424590) is compared
                                        // with column 1 of every row. If some row holds the hit
                                        // text plus resource 564420000 and that character really
                                        // follows the hit, the hit is dropped; otherwise the
                                        // peeked character is released.
                                        if (strTitles.IndexOf(string.Concat(StringResources.GetString(564424590), rng.Text.ToUpper(), StringResources.GetString(564424590))) > -1)
                                        {
                                            for (int row = 0; row <= checkDataModel.arrResultsString.GetUpperBound(0); row++)
                                            {
                                                if (!string.IsNullOrEmpty(checkDataModel.arrResultsString[row, 1]))
                                                {
                                                    if (string.Concat(rng.Text, StringResources.GetString(564420000)) == checkDataModel.arrResultsString[row, 1])
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564420000))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, -1);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            string fullTerm = checkDataModel.arrResultsString[group, 1];
                                            string fullTermUpper = fullTerm.ToUpper();
                                            int termIndex = 0;
                                            // Column 2 holding 0 makes the lookup
                                            // case-insensitive; any other value makes it exact.
                                            // termIndex is where findText sits inside the full
                                            // term.
                                            if (checkDataModel.arrResultsCount[group, 2] == 0)
                                            {
                                                termIndex = fullTermUpper.IndexOf(findText.ToUpper());
                                            }
                                            else
                                            {
                                                termIndex = fullTerm.IndexOf(findText);
                                            }
                                            if (termIndex > -1)
                                            {
                                                int start = rng.Start;
                                                int end = rng.End;
                                                bool restoreRange = true;
                                                // extension is the number of extra characters of the
                                                // full term, capped at rng.Start so MoveStart cannot
                                                // be asked to go before the start of the document.
                                                int extension = fullTermUpper.Length - findText.Length;
                                                if (extension > rng.Start)
                                                {
                                                    extension = rng.Start;
                                                }
                                                // When findText starts the full term, the end is
                                                // pushed forward. If the document ends sooner,
                                                // extension is reduced to the distance actually
                                                // moved.
                                                if (termIndex == 0)
                                                {
                                                    int previousEnd = rng.End;
                                                    rng.MoveEnd(WdUnits.wdCharacter, extension);
                                                    if (rng.End < previousEnd + extension)
                                                    {
                                                        extension = rng.End - previousEnd;
                                                    }
                                                }
                                                else if (termIndex == fullTerm.Length - findText.Length)
                                                {
                                                    rng.MoveStart(WdUnits.wdCharacter, -extension);
                                                }
                                                else
                                                {
                                                    rng.MoveStart(WdUnits.wdCharacter, -termIndex);
                                                    rng.MoveEnd(WdUnits.wdCharacter, fullTerm.Length - termIndex - findText.Length);
                                                }
                                                // The stretched text equals the full term ignoring
                                                // case. For a case-insensitive row, or when the case
                                                // also matches, the hit is dropped. A case-only
                                                // difference keeps the stretched range as the hit,
                                                // so the whole term is reported.
                                                if (rng.Text.ToUpper() == fullTermUpper)
                                                {
                                                    if (checkDataModel.arrResultsCount[group, 2] == 0)
                                                    {
                                                        isValid = false;
                                                    }
                                                    else if (rng.Text == fullTerm)
                                                    {
                                                        isValid = false;
                                                    }
                                                    else
                                                    {
                                                        restoreRange = false;
                                                    }
                                                }
                                                else if (termIndex > 0 && termIndex + findText.Length < rng.Text.Length)
                                                {
                                                    if (rng.Text.ToUpper().Substring(0, termIndex + findText.Length) == fullTermUpper.Substring(0, termIndex + findText.Length))
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, -fullTerm.Length + termIndex + findText.Length);
                                                        restoreRange = false;
                                                    }
                                                }
                                                // Any case that did not settle on a new span
                                                // restores the hit's original bounds.
                                                if (restoreRange)
                                                {
                                                    rng.Start = start;
                                                    rng.End = end;
                                                }
                                            }
                                        }
                                        break;
                                    case 9:
                                        // Check 9 branches on the subgroup stored in column 2 of
                                        // the row. Each subgroup compares the lowercased hit with
                                        // its own resource words, sometimes looking a few
                                        // characters past the hit. Subgroup 9 drops hits that
                                        // appear as delimited entries in the exception list from
                                        // resource 564457399.
                                        if (checkDataModel.arrResultsCount[group, 2] == 9)
                                        {
                                            string exceptions = StringResources.GetString(564457399);
                                            if (exceptions.IndexOf(string.Concat(StringResources.GetString(564407993), rng.Text.ToLower(), StringResources.GetString(564407993))) > -1)
                                            {
                                                isValid = false;
                                            }
                                        }
                                        else if (checkDataModel.arrResultsCount[group, 2] == 12)
                                        {
                                            if (rng.Text.ToLower() == StringResources.GetString(564456543))
                                            {
                                                isValid = false;
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564456526))
                                            {
                                                isValid = false;
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564456506))
                                            {
                                                isValid = false;
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564456489))
                                            {
                                                // The end is moved forward by one character to
                                                // compare the hit plus its next character, then
                                                // moved back so the stored hit is unchanged.
                                                rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                if (rng.Text.ToLower() == StringResources.GetString(564456485))
                                                {
                                                    isValid = false;
                                                }
                                                rng.MoveEnd(WdUnits.wdCharacter, -1);
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564456464))
                                            {
                                                rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                if (rng.Text.ToLower() == StringResources.GetString(564456462))
                                                {
                                                    isValid = false;
                                                    keepSearching = true;
                                                }
                                                rng.MoveEnd(WdUnits.wdCharacter, -1);
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564456361))
                                            {
                                                int lookAhead = 5;
                                                CheckTextAfterRange(rng, lookAhead, following =>
                                                {
                                                    if (!SearchRangeHelper.CheckTermMatchesVariations(following, FirstTermVariations))
                                                    {
                                                        isValid = false;
                                                        keepSearching = true;
                                                    }
                                                });
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564455536))
                                            {
                                                int lookAhead = 5;
                                                CheckTextAfterRange(rng, lookAhead, following =>
                                                {
                                                    if (!SearchRangeHelper.CheckTermMatchesVariations(following, SecondTermVariations))
                                                    {
                                                        isValid = false;
                                                        keepSearching = true;
                                                    }
                                                });
                                            }
                                        }
                                        else if (checkDataModel.arrResultsCount[group, 2] == 13)
                                        {
                                            if (rng.Text.ToLower() == StringResources.GetString(564456703))
                                            {
                                                isValid = false;
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564456684))
                                            {
                                                isValid = false;
                                            }
                                            else if (rng.Text.ToLower() == StringResources.GetString(564456665))
                                            {
                                                isValid = false;
                                            }
                                        }
                                        else if (checkDataModel.arrResultsCount[group, 2] == 5)
                                        {
                                            if (rng.Text.ToLower() == StringResources.GetString(564456659))
                                            {
                                                isValid = false;
                                            }
                                        }
                                        else if (checkDataModel.arrResultsCount[group, 2] == 7)
                                        {
                                            if (rng.Text.ToLower() == StringResources.GetString(564456640))
                                            {
                                                rng.MoveEnd(WdUnits.wdCharacter, 4);
                                                if (rng.Text.ToLower() == StringResources.GetString(564456638))
                                                {
                                                    isValid = false;
                                                }
                                                rng.MoveEnd(WdUnits.wdCharacter, -4);
                                            }
                                        }
                                        else if (checkDataModel.arrResultsCount[group, 2] == 3)
                                        {
                                            string lowerText = rng.Text.ToLower();
                                            if (lowerText.IndexOf(StringResources.GetString(564456608)) > -1)
                                            {
                                                int start = rng.Start;
                                                int end = rng.End;
                                                rng.MoveStart(WdUnits.wdCharacter, -3);
                                                string preceding = rng.Text.Substring(0, 3).ToLower().Trim();
                                                if (StringResources.GetString(564456604).IndexOf(string.Concat(StringResources.GetString(564407993), preceding, StringResources.GetString(564407993))) > -1)
                                                {
                                                    isValid = false;
                                                }
                                                else
                                                {
                                                    rng.MoveStart(WdUnits.wdCharacter, -1);
                                                    preceding = rng.Text.Substring(0, 4).ToLower().Trim();
                                                    if (StringResources.GetString(564456583).IndexOf(string.Concat(StringResources.GetString(564407993), preceding, StringResources.GetString(564407993))) > -1)
                                                    {
                                                        isValid = false;
                                                    }
                                                    else
                                                    {
                                                        rng.MoveStart(WdUnits.wdCharacter, -2);
                                                        preceding = rng.Text.Substring(0, 6).ToLower().Trim();
                                                        if (StringResources.GetString(564456794).IndexOf(string.Concat(StringResources.GetString(564407993), preceding, StringResources.GetString(564407993))) > -1)
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                                rng.SetRange(start, end);
                                            }
                                        }
                                        else if (checkDataModel.arrResultsCount[group, 2] == 10)
                                        {
                                            string lowerText = rng.Text.ToLower();
                                            if (lowerText.Substring(lowerText.Length - 2, 2) == StringResources.GetString(564424626))
                                            {
                                                rng.MoveEnd(WdUnits.wdCharacter, 3);
                                                if (rng.Text.Substring(rng.Text.Length - 3, 3).ToLower() == StringResources.GetString(564456739))
                                                {
                                                    isValid = false;
                                                }
                                                rng.MoveEnd(WdUnits.wdCharacter, -3);
                                            }
                                        }
                                        else if (checkDataModel.arrResultsCount[group, 2] == 11)
                                        {
                                            isValid = !IgnoreLists.ErReWordsToIgnore.Contains(rng.Text.ToUpper());
                                        }
                                        break;
                                    case 18:
                                        {
                                            // Check 18 records whether the hit contains either of
                                            // two markers, then judges the whole sentence around
                                            // it; Start and End are saved so SetRange can undo the
                                            // expansion.
                                            int start = rng.Start;
                                            int end = rng.End;
                                            bool hasMarker = false;
                                            if (rng.Text.IndexOf(StringResources.GetString(564456733)) > -1)
                                            {
                                                hasMarker = true;
                                            }
                                            else if (rng.Text.IndexOf(StringResources.GetString(564456727)) > -1)
                                            {
                                                hasMarker = true;
                                            }
                                            rng.Expand(WdUnits.wdSentence);
                                            string sentence = rng.Text;
                                            // The sentence must pass SearchFunctions.IsNotAQuote;
                                            // a sentence that is italic throughout is also
                                            // dropped.
                                            isValid = SearchFunctions.IsNotAQuote(sentence);
                                            if (isValid)
                                            {
                                                if (rng.Font.Italic == -1)
                                                {
                                                    isValid = false;
                                                }
                                                // For a marked hit, the sentence is dropped when the
                                                // first occurrence of resource 564423798 falls in
                                                // its last two characters. An earlier occurrence in
                                                // the sentence makes IndexOf smaller and keeps the
                                                // hit.
                                                if (isValid & hasMarker)
                                                {
                                                    if (sentence.IndexOf(StringResources.GetString(564423798)) >= sentence.Length - 2)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                            }
                                            rng.SetRange(start, end);
                                        }
                                        break;
                                    case 19:
                                        // Check 19 acts only on rows whose column 2 reads as the
                                        // Prefix compound type. When the hit's first three letters
                                        // equal resource 564456706, the start moves back four
                                        // characters and the hit is dropped if the text then
                                        // starts with resource 564456956.
                                        if ((CompoundTypes)checkDataModel.arrResultsCount[group, 2] == CompoundTypes.Prefix)
                                        {
                                            int start = rng.Start;
                                            int end = rng.End;
                                            string lowerText = rng.Text.ToLower();
                                            if (lowerText.Substring(0, 3) == StringResources.GetString(564456706))
                                            {
                                                rng.MoveStart(WdUnits.wdCharacter, -4);
                                                lowerText = rng.Text.ToLower();
                                                if (lowerText.Substring(0, 3) == StringResources.GetString(564456956))
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            rng.SetRange(start, end);
                                        }
                                        break;
                                    case 14:
                                        // In the abbreviation-format group of check 14, a hit is
                                        // kept only if it is all upper case.
                                        if ((StyleTypes)group == StyleTypes.AbbreviationFormat)
                                        {
                                            if (rng.Text.ToUpper() != rng.Text)
                                            {
                                                isValid = false;
                                            }
                                        }
                                        else if ((StyleTypes)group == StyleTypes.ConvertHyphenToEnDash)
                                        {
                                            if (rng.Text == StringResources.GetString(564456950))
                                            {
                                                int start = rng.Start;
                                                int end = rng.End;
                                                string wordBefore = string.Empty;
                                                // Up to six characters before the hit are read one
                                                // at a time, each newly exposed first character
                                                // being prepended to wordBefore while it is a
                                                // letter. The word is compared only when the first
                                                // non-letter arrives after at least two letters. A
                                                // single-letter word, or a run of six letters with
                                                // no non-letter, is not compared.
                                                for (int i = 0; i < 6; i++)
                                                {
                                                    rng.MoveStart(WdUnits.wdCharacter, -1);
                                                    char previousChar = rng.Text.First();
                                                    if (previousChar.IsEnglishLetter() | previousChar.IsForeignLetter())
                                                    {
                                                        wordBefore = Convert.ToString(previousChar).ToLower() + wordBefore;
                                                    }
                                                    else
                                                    {
                                                        if (i > 1)
                                                        {
                                                            wordBefore = wordBefore.Trim();
                                                            if (!string.IsNullOrEmpty(wordBefore))
                                                            {
                                                                if (checkDataModel.arrResultsString[group, 1].IndexOf(string.Concat(StringResources.GetString(564407993), wordBefore.ToLower(), StringResources.GetString(564407993))) > -1)
                                                                {
                                                                    isValid = false;
                                                                }
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                                if (isValid)
                                                {
                                                    string wordAfter = string.Empty;
                                                    // The same walk runs forward for the word after,
                                                    // appending each new last character. The same rule
                                                    // applies: a non-letter reached after at least two
                                                    // letters triggers the list test.
                                                    for (int i = 0; i < 6; i++)
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        char nextChar = rng.Text[rng.Text.Length - 1];
                                                        if (nextChar.IsEnglishLetter() | nextChar.IsForeignLetter())
                                                        {
                                                            wordAfter += Convert.ToString(nextChar).ToLower();
                                                        }
                                                        else
                                                        {
                                                            if (i > 1)
                                                            {
                                                                wordAfter = wordAfter.Trim();
                                                                if (!string.IsNullOrEmpty(wordAfter))
                                                                {
                                                                    if (StringResources.GetString(564456929).IndexOf(string.Concat(StringResources.GetString(564407993), wordAfter.ToLower(), StringResources.GetString(564407993))) > -1)
                                                                    {
                                                                        isValid = false;
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                                // Both walks moved the range, so the saved bounds
                                                // are restored whatever the outcome.
                                                rng.Start = start;
                                                rng.End = end;
                                            }
                                        }
                                        else if ((StyleTypes)group == StyleTypes.SpacingAroundDashes)
                                        {
                                            // In the dash-spacing group, column 3 values 1 and 3
                                            // pair with character codes 8211 and 8212 (the Unicode
                                            // en and em dash). A dash of the preferred kind with a
                                            // resource-564419369 character on both sides is
                                            // dropped; any other hit keeps whatever neighbours
                                            // were added.
                                            if (checkDataModel.arrResultsCount[group, 3] == 1 || checkDataModel.arrResultsCount[group, 3] == 3)
                                            {
                                                int start = rng.Start;
                                                int end = rng.End;
                                                bool restoreRange = false;
                                                if (rng.Text.Length == 1)
                                                {
                                                    // Convert.ToChar(string) needs exactly one
                                                    // character, which the length test above guarantees.
                                                    int dashCode = Convert.ToInt32(Convert.ToChar(rng.Text));
                                                    // The start takes in the character before when it is
                                                    // resource 564419369, and the end then does the same
                                                    // with the character after; a side that lacks it is
                                                    // put back.
                                                    rng.Start = rng.Start - 1;
                                                    if (rng.Text.Substring(0, 1) != StringResources.GetString(564419369))
                                                    {
                                                        rng.Start = rng.Start + 1;
                                                    }
                                                    rng.End = rng.End + 1;
                                                    if (rng.Text.Substring(rng.Text.Length - 1, 1) != StringResources.GetString(564419369))
                                                    {
                                                        rng.End = rng.End - 1;
                                                    }
                                                    // A three-character result means both neighbours
                                                    // were taken in. For a dash of the preferred kind
                                                    // the hit is dropped and its bounds are restored.
                                                    if ((checkDataModel.arrResultsCount[group, 3] == 1 && dashCode == 8211) || (checkDataModel.arrResultsCount[group, 3] == 3 && dashCode == 8212))
                                                    {
                                                        if (rng.Text.Length == 3)
                                                        {
                                                            isValid = false;
                                                            restoreRange = true;
                                                        }
                                                    }
                                                }
                                                else if (rng.Text.Length == 2)
                                                {
                                                    // Convert.ToChar needs exactly one character, so
                                                    // this relies on Trim removing whitespace from one
                                                    // of the two characters.
                                                    int dashCode = Convert.ToInt32(Convert.ToChar(rng.Text.Trim()));
                                                    // With the separator already on the right, only the
                                                    // left neighbour is tried, and the reverse when it
                                                    // is on the left; three characters then means both
                                                    // sides are taken in.
                                                    if (rng.Text.Substring(1, 1) == StringResources.GetString(564419369))
                                                    {
                                                        rng.Start = rng.Start - 1;
                                                        if (rng.Text.Substring(0, 1) != StringResources.GetString(564419369))
                                                        {
                                                            rng.Start = rng.Start + 1;
                                                        }
                                                    }
                                                    else if (rng.Text.Substring(0, 1) == StringResources.GetString(564419369))
                                                    {
                                                        rng.End = rng.End + 1;
                                                        if (rng.Text.Substring(rng.Text.Length - 1, 1) != StringResources.GetString(564419369))
                                                        {
                                                            rng.End = rng.End - 1;
                                                        }
                                                    }
                                                    if ((checkDataModel.arrResultsCount[group, 3] == 1 && dashCode == 8211) || (checkDataModel.arrResultsCount[group, 3] == 3 && dashCode == 8212))
                                                    {
                                                        if (rng.Text.Length == 3)
                                                        {
                                                            isValid = false;
                                                            restoreRange = true;
                                                        }
                                                    }
                                                }
                                                // Only rejected hits are restored. An accepted dash
                                                // hit is stored with the neighbours it gained above.
                                                if (restoreRange)
                                                {
                                                    rng.End = end;
                                                    rng.Start = start;
                                                }
                                            }
                                        }
                                        else if ((StyleTypes)group == StyleTypes.Percentages)
                                        {
                                            // In the percentages group, column 3 values 3 and 4
                                            // let a hit longer than three characters take in the
                                            // resource-564419369 character just before it, if
                                            // there is one.
                                            if (checkDataModel.arrResultsCount[group, 3] == 3)
                                            {
                                                if (rng.Text.Length > 3)
                                                {
                                                    rng.Start = rng.Start - 1;
                                                    if (rng.Text.Substring(0, 1) != StringResources.GetString(564419369))
                                                    {
                                                        rng.Start = rng.Start + 1;
                                                    }
                                                }
                                            }
                                            if (checkDataModel.arrResultsCount[group, 3] == 4)
                                            {
                                                if (rng.Text.Length > 3)
                                                {
                                                    rng.Start = rng.Start - 1;
                                                    if (rng.Text.Substring(0, 1) != StringResources.GetString(564419369))
                                                    {
                                                        rng.Start = rng.Start + 1;
                                                    }
                                                }
                                                else if (rng.Text == StringResources.GetString(564423117))
                                                {
                                                    rng.Start = rng.Start - 1;
                                                    if (rng.Text.Substring(0, 1) == Convert.ToString('\u00A0'))
                                                    {
                                                        isValid = false;
                                                    }
                                                    rng.Start = rng.Start + 1;
                                                }
                                            }
                                            bool useSeparator = false;
                                            if (!string.IsNullOrEmpty(checkDataModel.arrResultsString[group, 1]))
                                            {
                                                // Column 1 holds the separator preference as text
                                                // that Convert.ToBoolean must read as true or false.
                                                // An empty cell skips all of the separator checks.
                                                useSeparator = Convert.ToBoolean(checkDataModel.arrResultsString[group, 1]);
                                                int start = rng.Start;
                                                int end = rng.End;
                                                if (useSeparator)
                                                {
                                                    // With a separator and column 3 value 1 or 2, up to
                                                    // two characters before the hit are read, skipping
                                                    // plain spaces. A digit drops the hit and an English
                                                    // letter stops the walk. Then a following
                                                    // resource-564428379 character also drops it, and
                                                    // the bounds are restored.
                                                    if (checkDataModel.arrResultsCount[group, 3] == 1 || checkDataModel.arrResultsCount[group, 3] == 2)
                                                    {
                                                        for (int i = 0; i < 2; i++)
                                                        {
                                                            rng.MoveStart(WdUnits.wdCharacter, -1);
                                                            char previousChar = rng.Text.First();
                                                            if (previousChar == ' ')
                                                            {
                                                                continue;
                                                            }
                                                            if (previousChar.IsNumeric())
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (previousChar.IsEnglishLetter())
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (isValid)
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                            if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564428379))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                        rng.Start = start;
                                                        rng.End = end;
                                                    }
                                                }
                                                if (checkDataModel.arrResultsCount[group, 3] == 3 || checkDataModel.arrResultsCount[group, 3] == 4)
                                                {
                                                    // For column 3 values 3 and 4, MoveStart(-i) adds up
                                                    // from one pass to the next, so the first character
                                                    // read sits 1, then 3, then 6 positions before the
                                                    // hit. A letter there drops the hit and a digit ends
                                                    // the walk.
                                                    for (int i = 1; i < 4; i++)
                                                    {
                                                        rng.MoveStart(WdUnits.wdCharacter, -i);
                                                        char previousChar = rng.Text.First();
                                                        if (previousChar == ' ')
                                                        {
                                                            continue;
                                                        }
                                                        if (previousChar.IsEnglishLetter() || previousChar.IsForeignLetter())
                                                        {
                                                            isValid = false;
                                                            break;
                                                        }
                                                        if (previousChar.IsNumeric())
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    rng.Start = start;
                                                    rng.End = end;
                                                }
                                            }
                                        }
                                        else if ((StyleTypes)group == StyleTypes.ThousandSeparator)
                                        {
                                            // In the thousand-separator group every probe runs
                                            // inside try/catch. Any exception, such as a Substring
                                            // on text cut short at the start of the document, ends
                                            // the probes with isValid as set so far; Start and End
                                            // are restored afterwards.
                                            int start = rng.Start;
                                            int end = rng.End;
                                            try
                                            {
                                                string numberText = rng.Text;
                                                // The start is moved back three characters; index 2
                                                // of the new text is then the character just before
                                                // the number, which is compared with the allowed
                                                // separator characters.
                                                rng.Start = rng.Start - 3;
                                                string separator = rng.Text.Substring(2, 1);
                                                // For a 4-digit number after an allowed separator,
                                                // the two characters before it are read with
                                                // resource 564412874 removed. Digits there show the
                                                // number continues to the left, and the hit is
                                                // dropped. Particular numbers with particular
                                                // prefixes, taken from resource lists, are dropped
                                                // too.
                                                if (numberText.Length == 4 && (separator == StringResources.GetString(564419369) || separator == StringResources.GetString(564411373) || separator == Convert.ToString('\u00A0') || separator == StringResources.GetString(564456915)))
                                                {
                                                    string prefix = rng.Text.Substring(0, 2).Replace(StringResources.GetString(564412874), string.Empty);
                                                    if (prefix.IsNumeric())
                                                    {
                                                        isValid = false;
                                                    }
                                                    else if (numberText == StringResources.GetString(564456907))
                                                    {
                                                        if (prefix == StringResources.GetString(564456900) | prefix == StringResources.GetString(564456895))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else if (StringResources.GetString(564456886).IndexOf(string.Concat(StringResources.GetString(564407993), numberText, StringResources.GetString(564407993))) > -1)
                                                    {
                                                        if (prefix == StringResources.GetString(564458103) || prefix == StringResources.GetString(564458094) || prefix == StringResources.GetString(564458073) || prefix == StringResources.GetString(564458064))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                                else if (numberText.Length == 5 && (separator == StringResources.GetString(564419369) || separator == StringResources.GetString(564411373) || separator == Convert.ToString('\u00A0') || separator == StringResources.GetString(564456915)))
                                                {
                                                    string prefix = rng.Text.Substring(0, 2).Replace(StringResources.GetString(564412874), string.Empty);
                                                    if (StringResources.GetString(564458059).IndexOf(string.Concat(StringResources.GetString(564407993), numberText, StringResources.GetString(564407993))) > -1)
                                                    {
                                                        if (prefix == StringResources.GetString(564458103) || prefix == StringResources.GetString(564458094) || prefix == StringResources.GetString(564457989) || prefix == StringResources.GetString(564458073))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        rng.Start = rng.Start - 1;
                                                        string preceding = rng.Text.Substring(0, 4).Trim();
                                                        if (StringResources.GetString(564458236).IndexOf(string.Concat(StringResources.GetString(564407993), preceding, StringResources.GetString(564407993))) > -1)
                                                        {
                                                            isValid = false;
                                                        }
                                                        else
                                                        {
                                                            rng.Start = rng.Start - 3;
                                                            preceding = rng.Text.Substring(0, 6).Trim();
                                                            if (StringResources.GetString(564458335).IndexOf(string.Concat(StringResources.GetString(564407993), preceding, StringResources.GetString(564407993))) > -1)
                                                            {
                                                                isValid = false;
                                                            }
                                                            rng.Start = rng.Start + 3;
                                                        }
                                                        rng.Start = rng.Start + 1;
                                                    }
                                                }
                                                else if (numberText.Length >= 6 && numberText.Length <= 8 && (separator == StringResources.GetString(564419369) || separator == StringResources.GetString(564411373) || separator == Convert.ToString('\u00A0')))
                                                {
                                                    string prefix = rng.Text.Substring(0, 2).Replace(StringResources.GetString(564412874), string.Empty);
                                                    if (prefix.IsNumeric())
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                if (isValid)
                                                {
                                                    // Any separator found in resource 564457479 drops
                                                    // the hit.
                                                    if (StringResources.GetString(564457479).IndexOf(separator) > -1)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                if (isValid)
                                                {
                                                    // When the two characters before the number read as
                                                    // resource 564457712 and, one character further
                                                    // back, as resource 564457707, the hit is dropped.
                                                    if (rng.Text.Substring(0, 2).ToUpper() == StringResources.GetString(564457712))
                                                    {
                                                        rng.Start = rng.Start - 1;
                                                        if (rng.Text.Substring(0, 3).ToUpper() == StringResources.GetString(564457707))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                                if (isValid)
                                                {
                                                    // The end is pushed three characters past the
                                                    // number. If text follows, either of two resource
                                                    // strings, or a character from resource 564457687
                                                    // right after the number, drops the hit; the start
                                                    // then moves back three more characters to look for
                                                    // resource 564457660.
                                                    rng.End = rng.End + 3;
                                                    if (numberText != rng.Text)
                                                    {
                                                        if (rng.Text.IndexOf(StringResources.GetString(564457701)) > -1)
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (rng.Text.IndexOf(StringResources.GetString(564457692)) > -1)
                                                        {
                                                            isValid = false;
                                                        }
                                                        if (isValid)
                                                        {
                                                            numberText = rng.Text.Substring(rng.Text.Length - 3, 1);
                                                            if (StringResources.GetString(564457687).IndexOf(numberText) > -1)
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    if (isValid)
                                                    {
                                                        rng.Start = rng.Start - 3;
                                                        if (rng.Text.IndexOf(StringResources.GetString(564457660)) > -1)
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            rng.Start = start;
                                            rng.End = end;
                                        }
                                        else if ((StyleTypes)group == StyleTypes.Decimals)
                                        {
                                            // In the decimals group a hit directly followed by a
                                            // digit is dropped. The length test makes sure a
                                            // character was really added, which fails at the end
                                            // of the document.
                                            int start = rng.Start;
                                            int end = rng.End;
                                            int length = rng.Text.Length;
                                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                                            if (rng.Text.Length == length + 1)
                                            {
                                                char nextChar = rng.Text.Last();
                                                if (nextChar.IsNumeric())
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            rng.Start = start;
                                            rng.End = end;
                                        }
                                        else if ((StyleTypes)group == StyleTypes.MeasurementNonBreakingSpaces)
                                        {
                                            // The measurement group checks the words around a hit
                                            // to decide whether it needs a non-breaking space,
                                            // using the lowercase word list from CapTests and
                                            // column 1 of the row.
                                            string lowercaseWords = CapTests.WordsWithNumbersAfterLowercase;
                                            int start = rng.Start;
                                            int end = rng.End;
                                            string wordBefore = string.Empty;
                                            bool endsWithMarker = false;
                                            // A three-character hit whose last letter is resource
                                            // 564432617 and whose middle is not resource 564419369
                                            // is flagged, so the word before is also compared with
                                            // resource list 564457636.
                                            if (rng.Text.Length == 3)
                                            {
                                                if (rng.Text.Substring(2, 1).ToLower() == StringResources.GetString(564432617) && rng.Text.Substring(1, 1) != StringResources.GetString(564419369))
                                                {
                                                    endsWithMarker = true;
                                                }
                                            }
                                            // A hit whose first character is superscript is
                                            // dropped before any word is read.
                                            if (rng.Characters.First.Font.Superscript == -1)
                                            {
                                                isValid = false;
                                            }
                                            if (isValid)
                                            {
                                                // Walks back up to 20 characters. At step 0 only the
                                                // character just before the hit is examined:
                                                // anything other than resource 564419369 ends the
                                                // walk, and it drops the hit if it appears in
                                                // resource 564457641. After a separator, letters,
                                                // and a full stop at step 1, build wordBefore.
                                                for (int i = 0; i < 20; i++)
                                                {
                                                    rng.MoveStart(WdUnits.wdCharacter, -1);
                                                    if (i > 0)
                                                    {
                                                        char previousChar = rng.Text.First();
                                                        if (previousChar.IsEnglishLetter() | previousChar.IsForeignLetter())
                                                        {
                                                            wordBefore = Convert.ToString(previousChar).ToLower() + wordBefore;
                                                        }
                                                        else if (i == 1 && previousChar == '.')
                                                        {
                                                            wordBefore = Convert.ToString(previousChar).ToLower() + wordBefore;
                                                        }
                                                        else
                                                        {
                                                            // At step 1 a character from resource 564457641
                                                            // drops the hit. From step 2 on, the word collected
                                                            // so far is compared with the lowercase list and,
                                                            // for flagged hits, with the extra list. Any
                                                            // non-letter then ends the walk.
                                                            if (i == 1 && StringResources.GetString(564457641).IndexOf(previousChar) > -1)
                                                            {
                                                                isValid = false;
                                                                break;
                                                            }
                                                            if (i > 1)
                                                            {
                                                                wordBefore = wordBefore.Trim();
                                                                if (!string.IsNullOrEmpty(wordBefore))
                                                                {
                                                                    if (lowercaseWords.IndexOf(string.Concat(StringResources.GetString(564407993), wordBefore.ToLower(), StringResources.GetString(564407993))) > -1)
                                                                    {
                                                                        isValid = false;
                                                                    }
                                                                    else if (endsWithMarker)
                                                                    {
                                                                        if (StringResources.GetString(564457636).IndexOf(string.Concat(StringResources.GetString(564407993), wordBefore.ToLower(), StringResources.GetString(564407993))) > -1)
                                                                        {
                                                                            isValid = false;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        string firstChar = rng.Text.Substring(0, 1);
                                                        if (firstChar != StringResources.GetString(564419369))
                                                        {
                                                            if (StringResources.GetString(564457641).IndexOf(firstChar) > -1)
                                                            {
                                                                isValid = false;
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // The backward walk moved the start, so the hit is
                                            // restored before the forward walk begins.
                                            rng.Start = start;
                                            rng.End = end;
                                            if (isValid)
                                            {
                                                string wordAfter = string.Empty;
                                                // The forward walk runs only for a hit that has
                                                // resource 564419369 inside it rather than at either
                                                // end. wordAfter starts as the part after that
                                                // character.
                                                int spaceIndex = rng.Text.IndexOf(StringResources.GetString(564419369));
                                                if (spaceIndex > 0 && spaceIndex != rng.Text.Length - 1)
                                                {
                                                    wordAfter = rng.Text.Substring(spaceIndex + 1, rng.Text.Length - spaceIndex - 1);
                                                    int spaces = 0;
                                                    // At step 0 the next character must be the
                                                    // separator, or the walk stops. Later letters extend
                                                    // wordAfter, and the first non-letter after at least
                                                    // two steps compares the collected words with column
                                                    // 1 of the row; a second separator ends the walk.
                                                    // The collected text has the form "unit s word",
                                                    // where s is the separator character.
                                                    for (int i = 0; i < 20; i++)
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (i > 0)
                                                        {
                                                            char nextChar = rng.Text.Last();
                                                            if (nextChar.IsEnglishLetter() | nextChar.IsForeignLetter())
                                                            {
                                                                wordAfter += Convert.ToString(nextChar).ToLower();
                                                            }
                                                            else
                                                            {
                                                                if (i > 1)
                                                                {
                                                                    wordAfter = wordAfter.Trim();
                                                                    if (!string.IsNullOrEmpty(wordAfter))
                                                                    {
                                                                        if (checkDataModel.arrResultsString[group, 1].IndexOf(string.Concat(StringResources.GetString(564407993), wordAfter.ToLower(), StringResources.GetString(564407993))) > -1)
                                                                        {
                                                                            isValid = false;
                                                                        }
                                                                    }
                                                                }
                                                                if (spaces > 0)
                                                                {
                                                                    break;
                                                                }
                                                                wordAfter += StringResources.GetString(564419369);
                                                                spaces++;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            string lastChar = rng.Text.Substring(rng.Text.Length - 1, 1);
                                                            if (lastChar != StringResources.GetString(564419369))
                                                            {
                                                                break;
                                                            }
                                                            wordAfter += StringResources.GetString(564419369);
                                                            spaces++;
                                                        }
                                                    }
                                                    rng.Start = start;
                                                    rng.End = end;
                                                }
                                            }
                                        }
                                        else if ((StyleTypes)group == StyleTypes.Ordinals)
                                        {
                                            // In the ordinals group, hits that begin with a digit
                                            // are judged by superscript and by neighbouring words;
                                            // all other hits are judged by what comes before them.
                                            char firstChar = rng.Text.First();
                                            if (firstChar.IsNumeric())
                                            {
                                                bool isSuperscript = false;
                                                // Only the last character's superscript state is
                                                // read. Column 3 value 2 drops superscripted endings
                                                // and value 3 drops plain ones.
                                                if (rng.Characters.Last.Font.Superscript == -1)
                                                {
                                                    isSuperscript = true;
                                                }
                                                if (checkDataModel.arrResultsCount[group, 3] == 2)
                                                {
                                                    if (isSuperscript)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                else if (checkDataModel.arrResultsCount[group, 3] == 3)
                                                {
                                                    if (!isSuperscript)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                // When column 1 of the row holds a word list, the
                                                // word after and then the word before are compared
                                                // with it, walking at most 20 characters each way,
                                                // the same way as the measurement checks above.
                                                if (!string.IsNullOrEmpty(checkDataModel.arrResultsString[group, 1]))
                                                {
                                                    int start = rng.Start;
                                                    int end = rng.End;
                                                    string wordAfter = string.Empty;
                                                    int spaces = 0;
                                                    for (int i = 0; i < 20; i++)
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (i > 0)
                                                        {
                                                            char nextChar = rng.Text.Last();
                                                            if (nextChar.IsEnglishLetter() | nextChar.IsForeignLetter())
                                                            {
                                                                wordAfter += Convert.ToString(nextChar).ToLower();
                                                            }
                                                            else
                                                            {
                                                                if (i > 1)
                                                                {
                                                                    wordAfter = wordAfter.Trim();
                                                                    if (!string.IsNullOrEmpty(wordAfter))
                                                                    {
                                                                        if (checkDataModel.arrResultsString[group, 1].IndexOf(string.Concat(StringResources.GetString(564407993), wordAfter.ToLower(), StringResources.GetString(564407993))) > -1)
                                                                        {
                                                                            isValid = false;
                                                                        }
                                                                    }
                                                                }
                                                                if (spaces > 0)
                                                                {
                                                                    break;
                                                                }
                                                                wordAfter += StringResources.GetString(564419369);
                                                                spaces++;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // At step 0 a following character other than
                                                            // resource 564419369 ends the forward walk without
                                                            // any comparison.
                                                            string lastChar = rng.Text.Substring(rng.Text.Length - 1, 1);
                                                            if (lastChar != StringResources.GetString(564419369))
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (isValid)
                                                    {
                                                        string wordBefore = string.Empty;
                                                        for (int i = 0; i < 20; i++)
                                                        {
                                                            rng.MoveStart(WdUnits.wdCharacter, -1);
                                                            if (i > 0)
                                                            {
                                                                char previousChar = rng.Text.First();
                                                                if (previousChar.IsEnglishLetter() | previousChar.IsForeignLetter())
                                                                {
                                                                    wordBefore = Convert.ToString(previousChar).ToLower() + wordBefore;
                                                                }
                                                                else
                                                                {
                                                                    if (i > 1)
                                                                    {
                                                                        wordBefore = wordBefore.Trim();
                                                                        if (!string.IsNullOrEmpty(wordBefore))
                                                                        {
                                                                            if (checkDataModel.arrResultsString[group, 1].IndexOf(string.Concat(StringResources.GetString(564407993), wordBefore.ToLower(), StringResources.GetString(564407993))) > -1)
                                                                            {
                                                                                isValid = false;
                                                                            }
                                                                        }
                                                                    }
                                                                    break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                string leadChar = rng.Text.Substring(0, 1);
                                                                if (leadChar != StringResources.GetString(564419369))
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    rng.Start = start;
                                                    rng.End = end;
                                                }
                                            }
                                            else
                                            {
                                                // For a hit that starts with a letter, an uppercase
                                                // start makes the text just before it matter: a
                                                // control character or a character from resource
                                                // 564457604 within the three positions before drops
                                                // the hit.
                                                bool isCapital = false;
                                                int separators = 0;
                                                if (firstChar.IsUppercase())
                                                {
                                                    isCapital = true;
                                                }
                                                int start = rng.Start;
                                                int end = rng.End;
                                                // Walks back up to 99 characters, counting spaces
                                                // (32) and hyphens (45). The walk stops at the
                                                // second one or at a control character, so the range
                                                // ends up covering about two words before the hit.
                                                for (int i = 1; i < 100; i++)
                                                {
                                                    rng.Start = rng.Start - 1;
                                                    char previousChar = rng.Text.First();
                                                    int charCode = Convert.ToInt32(previousChar);
                                                    if (isCapital)
                                                    {
                                                        if (i <= 3)
                                                        {
                                                            if (charCode < 32)
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (StringResources.GetString(564457604).IndexOf(previousChar) > -1)
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    if (isValid)
                                                    {
                                                        if (charCode == 32 | charCode == 45)
                                                        {
                                                            separators++;
                                                            if (separators > 1)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        else if (charCode < 32)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (!isValid)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (isValid)
                                                {
                                                    // The last resource-564419369 character in the
                                                    // widened text separates the words before from the
                                                    // hit. When it is missing or at index 0, resource
                                                    // 564411373 is tried instead.
                                                    int lastSpace = rng.Text.LastIndexOf(StringResources.GetString(564419369));
                                                    if (lastSpace <= 0)
                                                    {
                                                        lastSpace = rng.Text.LastIndexOf(StringResources.GetString(564411373));
                                                    }
                                                    if (lastSpace > -1)
                                                    {
                                                        string precedingText = rng.Text.Substring(0, lastSpace).Trim();
                                                        if (!string.IsNullOrEmpty(precedingText))
                                                        {
                                                            // Any match of the case-insensitive pattern from
                                                            // resource 564457854 in the text before the hit
                                                            // drops it.
                                                            Regex regex = new Regex(StringResources.GetString(564457854), RegexOptions.IgnoreCase);
                                                            MatchCollection matches = regex.Matches(precedingText);
                                                            if (matches.Count > 0)
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                }
                                                rng.Start = start;
                                                rng.End = end;
                                                if (isValid)
                                                {
                                                    // After restoring, the 4 and then 6 characters after
                                                    // the hit are tested for two resource strings;
                                                    // either one drops the hit, and the bounds are
                                                    // restored again.
                                                    rng.MoveEnd(WdUnits.wdCharacter, 4);
                                                    if (rng.Text.ToLower().IndexOf(StringResources.GetString(564457795)) > -1)
                                                    {
                                                        isValid = false;
                                                    }
                                                    else
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 2);
                                                        if (rng.Text.ToLower().IndexOf(StringResources.GetString(564457789)) > -1)
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    rng.Start = start;
                                                    rng.End = end;
                                                }
                                            }
                                        }
                                        break;
                                    case 39:
                                        {
                                            // Check 39 slides the start through the hit one
                                            // character at a time, looking for a short word that
                                            // should be reported on its own. A found one becomes
                                            // the stored range; otherwise the hit is restored.
                                            int start = rng.Start;
                                            int end = rng.End;
                                            string previousText = rng.Text;
                                            bool adjusted = false;
                                            int lastComma = 0;
                                            int length = end - start;
                                            // The loop runs once per character of the original
                                            // span. Positions that do not change the text are
                                            // skipped, and the first two changes are ignored by
                                            // the i > 1 test.
                                            for (int i = 0; i < length; i++)
                                            {
                                                rng.MoveStart(WdUnits.wdCharacter, 1);
                                                if (previousText != rng.Text)
                                                {
                                                    previousText = rng.Text;
                                                    if (i > 1)
                                                    {
                                                        if (!string.IsNullOrEmpty(rng.Text))
                                                        {
                                                            string lowerText = rng.Text.ToLower();
                                                            if (lowerText.Length > 8)
                                                            {
                                                                string head = rng.Text.Substring(0, 6);
                                                                // Column 2 of the row holds the Oxford comma
                                                                // preference. With UseOxfordComma, a head starting
                                                                // with the resource-564419369 character is compared
                                                                // against the 5-, 4- and 8-character forms from the
                                                                // resources.
                                                                if ((OxfordCommaPreferenceTypes)checkDataModel.arrResultsCount[group, 2] == OxfordCommaPreferenceTypes.UseOxfordComma)
                                                                {
                                                                    if (head.Substring(0, 1) == StringResources.GetString(564419369))
                                                                    {
                                                                        head = rng.Text.Substring(0, 5);
                                                                        if (head == StringResources.GetString(564457769) || head == StringResources.GetString(564457765))
                                                                        {
                                                                            // A word that starts right after the last recorded
                                                                            // comma position is not reported, which is why
                                                                            // lastComma is updated whenever the head starts with
                                                                            // resource 564424582.
                                                                            if (rng.Start != lastComma + 1)
                                                                            {
                                                                                // The range is narrowed to four characters at this
                                                                                // position. If that reads as empty, it is retried at
                                                                                // 8, 12 and so on up to 76 characters until it has
                                                                                // text, then grown up to ten times until it holds
                                                                                // four characters.
                                                                                rng.SetRange(rng.Start, rng.Start + 4);
                                                                                if (string.IsNullOrEmpty(rng.Text))
                                                                                {
                                                                                    for (int k = 2; k < 20; k++)
                                                                                    {
                                                                                        rng.SetRange(rng.Start, rng.Start + k * 4);
                                                                                        if (!string.IsNullOrEmpty(rng.Text))
                                                                                        {
                                                                                            break;
                                                                                        }
                                                                                    }
                                                                                }
                                                                                for (int k = 0; k < 10; k++)
                                                                                {
                                                                                    if (string.IsNullOrEmpty(rng.Text) || rng.Text.Length >= 4)
                                                                                    {
                                                                                        break;
                                                                                    }
                                                                                    rng.MoveEnd(WdUnits.wdCharacter, 4 - rng.Text.Length);
                                                                                }
                                                                                adjusted = true;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            head = rng.Text.Substring(0, 4);
                                                                            if (head == StringResources.GetString(564457745))
                                                                            {
                                                                                if (rng.Start != lastComma + 1)
                                                                                {
                                                                                    rng.SetRange(rng.Start, rng.Start + 3);
                                                                                    // The three-character span is grown up to ten times
                                                                                    // until it holds three characters, one character at
                                                                                    // a time while it reads as empty.
                                                                                    for (int k = 0; k < 10; k++)
                                                                                    {
                                                                                        if (rng != null)
                                                                                        {
                                                                                            if (!string.IsNullOrEmpty(rng.Text))
                                                                                            {
                                                                                                if (rng.Text.Length < 3)
                                                                                                {
                                                                                                    rng.MoveEnd(WdUnits.wdCharacter, 3 - rng.Text.Length);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    break;
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    adjusted = true;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                head = rng.Text.Substring(0, 8);
                                                                                if (head == StringResources.GetString(564457738))
                                                                                {
                                                                                    if (rng.Start != lastComma + 1)
                                                                                    {
                                                                                        rng.SetRange(rng.Start, rng.Start + 7);
                                                                                        if (string.IsNullOrEmpty(rng.Text))
                                                                                        {
                                                                                            for (int k = 2; k < 20; k++)
                                                                                            {
                                                                                                rng.SetRange(rng.Start, rng.Start + k * 4);
                                                                                                if (!string.IsNullOrEmpty(rng.Text))
                                                                                                {
                                                                                                    break;
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        for (int k = 0; k < 10; k++)
                                                                                        {
                                                                                            if (string.IsNullOrEmpty(rng.Text) || rng.Text.Length >= 4)
                                                                                            {
                                                                                                break;
                                                                                            }
                                                                                            rng.MoveEnd(WdUnits.wdCharacter, 4 - rng.Text.Length);
                                                                                        }
                                                                                        adjusted = true;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else if (head.Substring(0, 1) == StringResources.GetString(564424582))
                                                                    {
                                                                        lastComma = rng.Start;
                                                                    }
                                                                }
                                                                else if ((OxfordCommaPreferenceTypes)checkDataModel.arrResultsCount[group, 2] == OxfordCommaPreferenceTypes.DoNotUseOxfordComma)
                                                                {
                                                                    // With DoNotUseOxfordComma, a head starting with
                                                                    // resource 564424582 is compared with the 6-, 5- and
                                                                    // 8-character forms, and the range is narrowed to 5,
                                                                    // 4 or 8 characters there.
                                                                    if (head.Substring(0, 1) == StringResources.GetString(564424582))
                                                                    {
                                                                        if (head == StringResources.GetString(564457979) || head == StringResources.GetString(564457974))
                                                                        {
                                                                            rng.SetRange(rng.Start, rng.Start + 5);
                                                                            // When Word reports no text for the narrowed span,
                                                                            // SetRange is repeated up to length times from the
                                                                            // current end.
                                                                            if (rng.Text == null)
                                                                            {
                                                                                for (int k = 0; k < length; k++)
                                                                                {
                                                                                    rng.SetRange(rng.End, rng.Start + 5);
                                                                                    if (rng.Text != null)
                                                                                    {
                                                                                        break;
                                                                                    }
                                                                                }
                                                                            }
                                                                            adjusted = true;
                                                                        }
                                                                        else
                                                                        {
                                                                            head = rng.Text.Substring(0, 5);
                                                                            if (head == StringResources.GetString(564457957))
                                                                            {
                                                                                if (rng.Start != lastComma + 1)
                                                                                {
                                                                                    rng.SetRange(rng.Start, rng.Start + 4);
                                                                                    if (rng.Text == null)
                                                                                    {
                                                                                        for (int k = 0; k < length; k++)
                                                                                        {
                                                                                            rng.SetRange(rng.End, rng.Start + 4);
                                                                                            if (rng.Text != null)
                                                                                            {
                                                                                                break;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    adjusted = true;
                                                                                }
                                                                            }
                                                                            else if (rng.Text.Length > 8)
                                                                            {
                                                                                head = rng.Text.Substring(0, 8);
                                                                                if (head == StringResources.GetString(564457937))
                                                                                {
                                                                                    if (rng.Start != lastComma + 1)
                                                                                    {
                                                                                        rng.SetRange(rng.Start, rng.Start + 8);
                                                                                        if (rng.Text == null)
                                                                                        {
                                                                                            for (int k = 0; k < length; k++)
                                                                                            {
                                                                                                rng.SetRange(rng.End, rng.Start + 8);
                                                                                                if (rng.Text != null)
                                                                                                {
                                                                                                    break;
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        adjusted = true;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                // The first adjusted span ends the slide, and the
                                                                // narrowed range becomes the stored hit.
                                                                if (adjusted)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // With no adjustment, the original bounds come back.
                                            if (!adjusted)
                                            {
                                                rng.SetRange(start, end);
                                            }
                                        }
                                        break;
                                    case 42:
                                        // Check 42 keeps only hits whose text equals column 0 of
                                        // the row exactly and that are not followed by resource
                                        // 564457934; the peeked character is released either way.
                                        if (checkDataModel.arrResultsString[group, 0] != rng.Text)
                                        {
                                            isValid = false;
                                        }
                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                        if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564457934))
                                        {
                                            isValid = false;
                                        }
                                        rng.MoveEnd(WdUnits.wdCharacter, -1);
                                        if (isValid)
                                        {
                                            bool hasScript = false;
                                            bool hasSubscript = false;
                                            bool hasSuperscript = false;
                                            // Characters are read from last to first, so the first
                                            // superscript or subscript found from the end decides,
                                            // and at most one of the two flags becomes true.
                                            for (int i = rng.Characters.Count; i > 0; i--)
                                            {
                                                if (rng.Characters[i].Font.Superscript == -1)
                                                {
                                                    hasSuperscript = true;
                                                    hasScript = true;
                                                    break;
                                                }
                                                if (rng.Characters[i].Font.Subscript == -1)
                                                {
                                                    hasSubscript = true;
                                                    hasScript = true;
                                                    break;
                                                }
                                            }
                                            // Column 3 holds the superscript preference.
                                            // Consistency files scripted hits as reverse matches.
                                            // Subscript drops subscripted hits, Superscript drops
                                            // superscripted ones, and NoSuperOrSubscript drops
                                            // hits with neither.
                                            if (checkDataModel.arrResultsCount[group, 3] == (int)SuperscriptPreferenceTypes.Consistency)
                                            {
                                                isReverse = hasScript;
                                            }
                                            else if (checkDataModel.arrResultsCount[group, 3] == (int)SuperscriptPreferenceTypes.Subscript)
                                            {
                                                if (hasSubscript)
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            else if (checkDataModel.arrResultsCount[group, 3] == (int)SuperscriptPreferenceTypes.Superscript)
                                            {
                                                if (hasSuperscript)
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            else if (checkDataModel.arrResultsCount[group, 3] == (int)SuperscriptPreferenceTypes.NoSuperOrSubscript)
                                            {
                                                if (!hasScript)
                                                {
                                                    isValid = false;
                                                }
                                            }
                                        }
                                        break;
                                    case 41:
                                        {
                                            // Check 41 keeps an opening bracket or quote only if
                                            // it is unmatched in the rest of its paragraph.
                                            string openingText = rng.Text.Substring(0, 1);
                                            OpenBracketsAndQuotes openBracketsAndQuotes = new OpenBracketsAndQuotes();
                                            OpenAndClosedSymbols symbolType = openBracketsAndQuotes.GetSymbolType(openingText);
                                            // One counter per symbol kind, sized to the last enum
                                            // member.
                                            int[] symbolCounts = new int[(int)OpenAndClosedSymbols.CloseDoubleQuote + 1];
                                            int start = rng.Start;
                                            int end = rng.End;
                                            // Expanding to the paragraph and then resetting Start
                                            // leaves the range running from the hit to the end of
                                            // the paragraph, so only symbols from here onwards are
                                            // counted.
                                            rng.Expand(WdUnits.wdParagraph);
                                            rng.Start = start;
                                            string anyText = StringResources.GetString(564457926);
                                            // The pattern is put together from three resource
                                            // pieces joined by the same any-text resource; every
                                            // match is typed by GetSymbolType and counted.
                                            string symbolPattern = string.Concat(new string[]
                                            {
                                                StringResources.GetString(564460037),
                                                anyText,
                                                StringResources.GetString(564460192),
                                                anyText,
                                                StringResources.GetString(564460405)
                                            });
                                            Regex symbolRegex = new Regex(symbolPattern);
                                            MatchCollection symbolMatches = symbolRegex.Matches(rng.Text);
                                            foreach (Match symbolMatch in symbolMatches)
                                            {
                                                OpenAndClosedSymbols matchedSymbol = openBracketsAndQuotes.GetSymbolType(symbolMatch.Value);
                                                symbolCounts[(int)matchedSymbol]++;
                                            }
                                            if (symbolType != OpenAndClosedSymbols.Unknown)
                                            {
                                                // The closing counterpart is read at the next enum
                                                // index, so the enum must list each closing symbol
                                                // right after its opening one. Example: from the
                                                // first "(" of "(a (b) c)" there are two openings
                                                // and two closings, so the hit is dropped; "(a b"
                                                // has one opening and no closing and stays.
                                                if (symbolCounts[(int)symbolType] <= symbolCounts[(int)symbolType + 1])
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            rng.Start = start;
                                            rng.End = end;
                                            if (isValid)
                                            {
                                                // A hit starting with resource 564460332, at least
                                                // nine characters long, with a digit second and
                                                // resource 564460327 in its upper-cased text, is
                                                // dropped.
                                                if (rng.Text.Substring(0, 1) == StringResources.GetString(564460332) && rng.Text.Length >= 9)
                                                {
                                                    char secondChar = rng.Text[1];
                                                    if (secondChar.IsNumeric())
                                                    {
                                                        if (rng.Text.ToUpper().IndexOf(StringResources.GetString(564460327)) > -1)
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case 20:
                                        {
                                            // Convert.ToBoolean turns any non-zero Italic value
                                            // into true, so a range reported as mixed also counts
                                            // as italic here.
                                            bool isItalic = Convert.ToBoolean(rng.Font.Italic);
                                            int start = rng.Start;
                                            int end = rng.End;
                                            if (isItalic)
                                            {
                                                // An italic hit with italic text both three
                                                // characters after and three characters before sits
                                                // inside a longer italic run, and it is dropped.
                                                rng.MoveEnd(WdUnits.wdCharacter, 3);
                                                if (rng.Characters.Last.Font.Italic == -1)
                                                {
                                                    rng.MoveStart(WdUnits.wdCharacter, -3);
                                                    if (rng.Characters.First.Font.Italic == -1)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                rng.Start = start;
                                                rng.End = end;
                                            }
                                            // Column 3 holds the italics preference and column 4
                                            // receives a first-use status. Under Consistency,
                                            // italic hits become reverse matches; the first hit of
                                            // the row sets column 4 from its own style, and a
                                            // later italic hit marks the first use as the wrong
                                            // one.
                                            if (checkDataModel.arrResultsCount[group, 3] == (int)ItalicsPreferenceTypes.Consistency)
                                            {
                                                isReverse = isItalic;
                                                if (checkDataModel.arrResultsCount[group, 0] == 0 && checkDataModel.arrResultsCount[group, 1] == 0)
                                                {
                                                    if (isItalic)
                                                    {
                                                        checkDataModel.arrResultsCount[group, 4] = (int)ItalicsPreferenceTypes.FirstUseButFirstUseRight;
                                                    }
                                                    else
                                                    {
                                                        checkDataModel.arrResultsCount[group, 4] = (int)ItalicsPreferenceTypes.FirstUseAndFirstUseWrong;
                                                    }
                                                }
                                                else if (isItalic)
                                                {
                                                    checkDataModel.arrResultsCount[group, 4] = (int)ItalicsPreferenceTypes.FirstUseAndFirstUseWrong;
                                                }
                                            }
                                            else if (checkDataModel.arrResultsCount[group, 3] == (int)ItalicsPreferenceTypes.NoItalics)
                                            {
                                                if (!isItalic)
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            else if (checkDataModel.arrResultsCount[group, 3] == (int)ItalicsPreferenceTypes.AlwaysItalics)
                                            {
                                                if (isItalic)
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            else if (checkDataModel.arrResultsCount[group, 3] == (int)ItalicsPreferenceTypes.ItalicsFirstOnly)
                                            {
                                                if (checkDataModel.arrResultsCount[group, 0] == 0)
                                                {
                                                    if (!isItalic)
                                                    {
                                                        checkDataModel.arrResultsCount[group, 4] = (int)ItalicsPreferenceTypes.FirstUseAndFirstUseWrong;
                                                    }
                                                    else
                                                    {
                                                        checkDataModel.arrResultsCount[group, 4] = (int)ItalicsPreferenceTypes.FirstUseButFirstUseRight;
                                                    }
                                                }
                                                else if (!isItalic)
                                                {
                                                    isValid = false;
                                                }
                                            }
                                            if (isValid)
                                            {
                                                // A single-letter hit is checked against its
                                                // neighbours. A character from resource 564416707
                                                // just before it drops it, and particular letters
                                                // from the resources are dropped next to particular
                                                // characters.
                                                if (rng.Text.Length == 1)
                                                {
                                                    string letter = rng.Text;
                                                    rng.MoveStart(WdUnits.wdCharacter, -1);
                                                    if (rng.Text.Substring(0, 1) == StringResources.GetString(564416707))
                                                    {
                                                        isValid = false;
                                                    }
                                                    if (letter == StringResources.GetString(564432617) || letter == StringResources.GetString(564401041) || letter == StringResources.GetString(564460306) || letter == StringResources.GetString(564460298))
                                                    {
                                                        if (rng.Text.Substring(0, 1) == StringResources.GetString(564460466))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (rng.Text.Substring(0, 1) == StringResources.GetString(564443757))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (rng.Text == StringResources.GetString(564460461))
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                            if (rng.Text == StringResources.GetString(564460452))
                                                            {
                                                                rng.MoveStart(WdUnits.wdCharacter, -1);
                                                                char firstChar = rng.Text.First();
                                                                if (firstChar.IsEnglishLetter())
                                                                {
                                                                    isValid = false;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (letter == StringResources.GetString(564401798) || letter == StringResources.GetString(564460290))
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564411373))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else if (letter == StringResources.GetString(564460538) || letter == StringResources.GetString(564460530) || letter == StringResources.GetString(564460522) || letter == StringResources.GetString(564460514))
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564460466))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564443757))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else if (letter == StringResources.GetString(564460506) || letter == StringResources.GetString(564460498))
                                                    {
                                                        rng.MoveStart(WdUnits.wdCharacter, -1);
                                                        if (rng.Text.Length == 3)
                                                        {
                                                            if (rng.Text.Substring(0, 2) == StringResources.GetString(564460446))
                                                            {
                                                                isValid = false;
                                                            }
                                                            else if (rng.Text.Substring(0, 2) == StringResources.GetString(564460425))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    else if (letter == StringResources.GetString(564460490) || letter == StringResources.GetString(564444714))
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564460416))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564460466))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564443757))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else if (letter == StringResources.GetString(564460482) || letter == StringResources.GetString(564460474))
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564420000))
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    // start and end were saved at the top of this case,
                                                    // so the single-letter probes always end with the
                                                    // original bounds.
                                                    rng.Start = start;
                                                    rng.End = end;
                                                }
                                            }
                                        }
                                        break;
                                    case 13:
                                        {
                                            // Splitting with an empty separator array splits on
                                            // whitespace, so words holds the test text's words,
                                            // with empty entries where whitespace repeats.
                                            string[] words = testText.Split(new char[0]);
                                            int start = rng.Start;
                                            int end = rng.End;
                                            // If the last word is listed in resource 564459640
                                            // (upper case, between 564424590 delimiters), a number
                                            // after the hit drops it. A listed first word does the
                                            // same for a number before it.
                                            if (StringResources.GetString(564459640).IndexOf(string.Concat(StringResources.GetString(564424590), words[words.GetUpperBound(0)].ToUpper(), StringResources.GetString(564424590))) > -1)
                                            {
                                                if (!string.IsNullOrEmpty(words[words.GetUpperBound(0)]))
                                                {
                                                    // Collapsing to the end and then moving the start
                                                    // forward one character leaves an empty range one
                                                    // character past the hit, so MoveEnd makes it cover
                                                    // the second character after the hit.
                                                    rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                                                    rng.MoveStart(WdUnits.wdCharacter, 1);
                                                    rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                    // If that character is resource 564419369, one more
                                                    // character is taken and the trimmed text is tested
                                                    // as a number; otherwise the character itself is
                                                    // tested.
                                                    if (rng.Text == StringResources.GetString(564419369))
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        string following = rng.Text.Trim();
                                                        if (!string.IsNullOrEmpty(following))
                                                        {
                                                            if (following.IsNumeric())
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    else if (!string.IsNullOrEmpty(rng.Text))
                                                    {
                                                        string following = rng.Text.Trim();
                                                        if (!string.IsNullOrEmpty(following))
                                                        {
                                                            if (following.IsNumeric())
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    rng.SetRange(start, end);
                                                }
                                            }
                                            else if (StringResources.GetString(564459640).IndexOf(string.Concat(StringResources.GetString(564424590), words[0].ToUpper(), StringResources.GetString(564424590))) > -1)
                                            {
                                                if (!string.IsNullOrEmpty(words[0]))
                                                {
                                                    // The mirror image for the first word: the range
                                                    // ends up covering the second character before the
                                                    // hit, and a number there drops it.
                                                    rng.Collapse(WdCollapseDirection.wdCollapseStart);
                                                    rng.MoveEnd(WdUnits.wdCharacter, -1);
                                                    rng.MoveStart(WdUnits.wdCharacter, -1);
                                                    if (rng.Text == StringResources.GetString(564419369))
                                                    {
                                                        rng.MoveStart(WdUnits.wdCharacter, -1);
                                                        string preceding = rng.Text.Trim();
                                                        if (!string.IsNullOrEmpty(preceding))
                                                        {
                                                            if (preceding.IsNumeric())
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    else if (!string.IsNullOrEmpty(rng.Text))
                                                    {
                                                        string preceding = rng.Text.Trim();
                                                        if (!string.IsNullOrEmpty(preceding))
                                                        {
                                                            if (preceding.IsNumeric())
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    rng.SetRange(start, end);
                                                }
                                            }
                                            if (isValid)
                                            {
                                                int spaceIndex = rng.Text.IndexOf(StringResources.GetString(564419369));
                                                int stopIndex = rng.Text.IndexOf(StringResources.GetString(564416707));
                                                // The first word ends at the earlier of the first
                                                // resource-564419369 character and the first
                                                // resource-564416707 character.
                                                if (stopIndex > -1 && stopIndex < spaceIndex)
                                                {
                                                    spaceIndex = stopIndex;
                                                }
                                                string numberText = string.Empty;
                                                if (spaceIndex > -1)
                                                {
                                                    string firstWord = rng.Text.Substring(0, spaceIndex);
                                                    string pattern = StringResources.GetString(564459608);
                                                    Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
                                                    MatchCollection matchCollection = regex.Matches(firstWord);
                                                    // A first word that does not match the number
                                                    // pattern from resource 564459608 is cut off the
                                                    // start, and a leading character listed in resource
                                                    // 564459900 is dropped too. The last pattern match
                                                    // in what remains is kept as numberText.
                                                    if (matchCollection.Count == 0)
                                                    {
                                                        rng.MoveStart(WdUnits.wdCharacter, spaceIndex + 1);
                                                    }
                                                    if (StringResources.GetString(564459900).IndexOf(rng.Text.Substring(0, 1)) > -1)
                                                    {
                                                        rng.MoveStart(WdUnits.wdCharacter, 1);
                                                    }
                                                    matchCollection = regex.Matches(rng.Text);
                                                    foreach (Match numberMatch in matchCollection)
                                                    {
                                                        numberText = numberMatch.Value;
                                                    }
                                                }
                                                // The last separator of the hit is found, or the
                                                // punctuation just before it when the two are next
                                                // to each other, using one of three resources tried
                                                // in order.
                                                spaceIndex = rng.Text.LastIndexOf(StringResources.GetString(564419369));
                                                int punctuationIndex = rng.Text.LastIndexOf(StringResources.GetString(564421312));
                                                if (punctuationIndex == -1)
                                                {
                                                    punctuationIndex = rng.Text.LastIndexOf(StringResources.GetString(564459883));
                                                    if (punctuationIndex == -1)
                                                    {
                                                        punctuationIndex = rng.Text.LastIndexOf(StringResources.GetString(564459874));
                                                    }
                                                }
                                                if (punctuationIndex > 0 && punctuationIndex == spaceIndex - 1)
                                                {
                                                    spaceIndex = punctuationIndex;
                                                }
                                                if (spaceIndex > 0)
                                                {
                                                    // A trailing word is cut when the separator lies at
                                                    // or past the length of numberText. For a hit that
                                                    // starts with a digit and has more than one
                                                    // character after the punctuation, the tail is cut
                                                    // and numberText is cleared.
                                                    if (spaceIndex >= numberText.Length)
                                                    {
                                                        rng.MoveEnd(WdUnits.wdCharacter, -(rng.Text.Length - spaceIndex));
                                                    }
                                                    else if (punctuationIndex > -1)
                                                    {
                                                        char firstChar = rng.Text.First();
                                                        if (firstChar.IsNumeric())
                                                        {
                                                            if (rng.Text.Length > punctuationIndex + 2)
                                                            {
                                                                rng.MoveEnd(WdUnits.wdCharacter, -(rng.Text.Length - spaceIndex));
                                                                numberText = string.Empty;
                                                            }
                                                        }
                                                    }
                                                }
                                                spaceIndex = rng.Text.LastIndexOf(StringResources.GetString(564419369));
                                                if (spaceIndex > 0)
                                                {
                                                    // The new last word is removed unless resource
                                                    // 564459860 lists it (lowercased) or resource
                                                    // 564459803 lists it exactly. A number is not
                                                    // removed either. A kept word also trims the first
                                                    // word from the start when it follows a separator.
                                                    if (spaceIndex >= numberText.Length && rng.Text.LastIndexOf(StringResources.GetString(564459869)) != spaceIndex - 1)
                                                    {
                                                        if (rng.Text.Length > spaceIndex + 1)
                                                        {
                                                            string lastWord = rng.Text.Substring(spaceIndex + 1, rng.Text.Length - spaceIndex - 1);
                                                            if (StringResources.GetString(564459860).IndexOf(string.Concat(StringResources.GetString(564424590), lastWord.ToLower(), StringResources.GetString(564424590))) == -1)
                                                            {
                                                                bool keepLastWord = false;
                                                                if (StringResources.GetString(564459803).IndexOf(string.Concat(StringResources.GetString(564424590), lastWord, StringResources.GetString(564424590))) == -1)
                                                                {
                                                                    if (!lastWord.IsNumeric())
                                                                    {
                                                                        rng.MoveEnd(WdUnits.wdCharacter, -(rng.Text.Length - spaceIndex));
                                                                    }
                                                                    else
                                                                    {
                                                                        keepLastWord = true;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    keepLastWord = true;
                                                                }
                                                                if (keepLastWord)
                                                                {
                                                                    if (rng.Text.IndexOf(string.Concat(StringResources.GetString(564419369), lastWord)) > -1)
                                                                    {
                                                                        spaceIndex = rng.Text.IndexOf(StringResources.GetString(564419369));
                                                                        rng.MoveStart(WdUnits.wdCharacter, spaceIndex + 1);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // When the last separator sits right after resource
                                                        // 564459869 (or 564459783), a hit ending in a digit
                                                        // has its start moved to two characters past that
                                                        // separator.
                                                        int separatorIndex = rng.Text.LastIndexOf(StringResources.GetString(564459869));
                                                        if (separatorIndex == -1)
                                                        {
                                                            separatorIndex = rng.Text.LastIndexOf(StringResources.GetString(564459783));
                                                        }
                                                        if (separatorIndex > 0)
                                                        {
                                                            if (rng.Text.Last().IsNumeric())
                                                            {
                                                                spaceIndex = separatorIndex;
                                                                rng.MoveStart(WdUnits.wdCharacter, spaceIndex + 2);
                                                            }
                                                        }
                                                    }
                                                }
                                                // For reverse hits or hits with a number, a final
                                                // character that is not an English letter is
                                                // dropped, provided more than one character remains.
                                                if (isReverse || !string.IsNullOrEmpty(numberText))
                                                {
                                                    if (!rng.Text.Last().IsEnglishLetter())
                                                    {
                                                        if (rng.Text.Length > 1)
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, -1);
                                                        }
                                                    }
                                                }
                                                // A leading character equal to resource 564423862 or
                                                // 564436988 is dropped from the stored hit.
                                                string leadingChar = rng.Text.Substring(0, 1);
                                                if (leadingChar == StringResources.GetString(564423862) | leadingChar == StringResources.GetString(564436988))
                                                {
                                                    rng.MoveStart(WdUnits.wdCharacter, 1);
                                                }
                                            }
                                        }
                                        break;
                                    case 35:
                                        {
                                            // Check 35 tests capitalisation. Words of the test
                                            // text that all start with a capital are examined
                                            // specially inside headings, and the stored hit is
                                            // then compared with the expected form.
                                            bool allCapitalised = true;
                                            bool isMixedCase = false;
                                            string[] words = testText.Split(new char[0]);
                                            for (int i = 0; i < words.Length; i++)
                                            {
                                                if (!string.IsNullOrEmpty(words[i]))
                                                {
                                                    if (!words[i].First().IsUppercase())
                                                    {
                                                        allCapitalised = false;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (allCapitalised)
                                            {
                                                TextBounds textBounds = TextBounds.New(rng.Start, rng.End);
                                                // Inside headings, a capitalised test text that is
                                                // not fully upper case is accepted only when its
                                                // tail mixes cases. A fully upper-case test text is
                                                // dropped when three characters on each side are
                                                // upper case as well.
                                                if (!oSections.IsRangeOutsideOfHeaders(textBounds))
                                                {
                                                    if (testText.ToUpper() != testText)
                                                    {
                                                        string rest = testText.Substring(1, testText.Length - 1);
                                                        if (rest.ToLower() != rest && rest.ToUpper() != rest)
                                                        {
                                                            isMixedCase = true;
                                                        }
                                                        else
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The range is widened by three characters on each
                                                        // side and then narrowed by the same moves, not
                                                        // restored with SetRange.
                                                        rng.MoveStart(WdUnits.wdCharacter, -3);
                                                        rng.MoveEnd(WdUnits.wdCharacter, 3);
                                                        if (rng.Text.ToUpper() == rng.Text)
                                                        {
                                                            isValid = false;
                                                        }
                                                        rng.MoveStart(WdUnits.wdCharacter, 3);
                                                        rng.MoveEnd(WdUnits.wdCharacter, -3);
                                                    }
                                                }
                                            }
                                            if (isValid)
                                            {
                                                if (rng.Text.ToLower() != rng.Text)
                                                {
                                                    string trimmed = rng.Text.Trim();
                                                    // A single-word hit with capitals is dropped when
                                                    // BlnTestNoFullStop is false, unless the heading
                                                    // test found mixed case.
                                                    if (trimmed.IndexOf(StringResources.GetString(564419369)) == -1)
                                                    {
                                                        if (!gatherInfo.BlnTestNoFullStop(rng) && !isMixedCase)
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                    else if (!gatherInfo.BlnTestNoFullStop(rng))
                                                    {
                                                        // For several words the expected form comes from the
                                                        // opposite array: the main strings for a reverse hit
                                                        // and the reverse strings otherwise. A capitalised
                                                        // expected form whose tail equals the hit's tail
                                                        // drops the hit, and an expected form starting in
                                                        // lower case always drops it.
                                                        string expected = string.Empty;
                                                        if (isReverse)
                                                        {
                                                            expected = arrMainStringsUCase[group];
                                                        }
                                                        else
                                                        {
                                                            expected = arrReverseStringsUCase[group];
                                                        }
                                                        if (expected.First().IsUppercase())
                                                        {
                                                            if (expected.Substring(1, expected.Length - 1) == trimmed.Substring(1, trimmed.Length - 1))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                            }
                                            if (isValid)
                                            {
                                                bool withinException = false;
                                                int start = rng.Start;
                                                int end = rng.End;
                                                // When column 2 is above 0, column 3 of the string
                                                // results holds exceptions separated by '|'. A hit
                                                // that lies inside an occurrence of an exception
                                                // within its sentence is dropped.
                                                if (checkDataModel.arrResultsCount[group, 2] > 0)
                                                {
                                                    string searchTerm = rng.Text.Trim();
                                                    rng.Expand(WdUnits.wdSentence);
                                                    string sentenceUpper = rng.Text.ToUpper();
                                                    string[] exceptions = checkDataModel.arrResultsString[group, 2].Split(new char[]
                                                    {
                                                        '|'
                                                    });
                                                    for (int i = 0; i < exceptions.Length; i++)
                                                    {
                                                        if (!string.IsNullOrEmpty(exceptions[i]))
                                                        {
                                                            int firstIndex = sentenceUpper.IndexOf(exceptions[i].ToUpper());
                                                            if (firstIndex > -1)
                                                            {
                                                                int lastIndex = sentenceUpper.LastIndexOf(exceptions[i].ToUpper());
                                                                int sentenceStart = rng.Start;
                                                                // The positions compared are document offsets:
                                                                // sentenceStart plus the index in the sentence.
                                                                // Example: sentence at 100 with exception "ABC DEF"
                                                                // at index 5 and find text "DEF" hit at 109: 100 + 5
                                                                // + 7 - 3 = 109 is not below 109, and 105 is not
                                                                // past the end, so the hit is inside the exception
                                                                // and dropped.
                                                                if (sentenceStart + firstIndex + exceptions[i].Length - findText.Length < start)
                                                                {
                                                                    if (lastIndex == firstIndex)
                                                                    {
                                                                        withinException = false;
                                                                    }
                                                                    else if (sentenceStart + lastIndex + exceptions[i].Length - findText.Length < start)
                                                                    {
                                                                        withinException = false;
                                                                    }
                                                                    else if (sentenceStart + lastIndex > end)
                                                                    {
                                                                        withinException = false;
                                                                    }
                                                                    else
                                                                    {
                                                                        withinException = true;
                                                                        isValid = false;
                                                                        break;
                                                                    }
                                                                }
                                                                else if (sentenceStart + firstIndex > end)
                                                                {
                                                                    withinException = false;
                                                                }
                                                                else
                                                                {
                                                                    withinException = true;
                                                                    isValid = false;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // A sentence that also contains the search term
                                                    // followed by resource 564460030 drops the hit.
                                                    if (rng.Text.IndexOf(string.Concat(searchTerm, StringResources.GetString(564460030))) > -1)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                rng.SetRange(start, end);
                                                // Unless an exception was hit, text formatted as all
                                                // caps or small caps is dropped, because its
                                                // displayed case differs from the stored characters.
                                                if (!withinException)
                                                {
                                                    Font font = rng.Font;
                                                    if (font.AllCaps == -1)
                                                    {
                                                        isValid = false;
                                                    }
                                                    else if (font.SmallCaps == -1)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                            }
                                            // For styles whose name holds resource 564453641 and a
                                            // find text that starts in lower case, the 6, 8 and
                                            // then 9 characters before the hit are compared with
                                            // resource strings, and a match drops it.
                                            if (isValid && oStyle != null && oStyle.Name != null && oStyle.Name.IndexOf(StringResources.GetString(564453641)) > -1)
                                            {
                                                if (findText.First().IsLowercase())
                                                {
                                                    int start = rng.Start;
                                                    int end = rng.End;
                                                    rng.MoveStart(WdUnits.wdCharacter, -6);
                                                    string preceding = rng.Text.Substring(0, 6);
                                                    if (preceding == StringResources.GetString(564460013))
                                                    {
                                                        isValid = false;
                                                    }
                                                    else
                                                    {
                                                        rng.MoveStart(WdUnits.wdCharacter, -2);
                                                        preceding = rng.Text.Substring(0, 8);
                                                        if (preceding == StringResources.GetString(564459992))
                                                        {
                                                            isValid = false;
                                                        }
                                                        else
                                                        {
                                                            rng.MoveStart(WdUnits.wdCharacter, -1);
                                                            preceding = rng.Text.Substring(0, 9);
                                                            if (preceding == StringResources.GetString(564459977) || preceding == StringResources.GetString(564459961))
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    rng.SetRange(start, end);
                                                }
                                            }
                                        }
                                        break;
                                    case 21:
                                    case 23:
                                        // For checks 21 and 23, a hit that is not all upper case
                                        // is dropped when its font shows it in all caps.
                                        if (rng.Text.ToUpper() != rng.Text)
                                        {
                                            Font font = rng.Font;
                                            if (font.AllCaps == -1)
                                            {
                                                isValid = false;
                                            }
                                        }
                                        else if ((int)checkType.Id == 21)
                                        {
                                            // For an upper-case check-21 hit containing resource
                                            // 564420000, more than two characters into the
                                            // document, the text around a four-character hit
                                            // decides whether to look at what follows.
                                            if (rng.Text.IndexOf(StringResources.GetString(564420000)) > -1)
                                            {
                                                int start = rng.Start;
                                                int end = rng.End;
                                                if (rng.Start > 2)
                                                {
                                                    bool checkFollowing = false;
                                                    if (rng.Text.Length == 4)
                                                    {
                                                        // The two characters before are read. If they equal
                                                        // resource 564459869, a lowercase character one
                                                        // further back asks for the following test.
                                                        rng.MoveStart(WdUnits.wdCharacter, -2);
                                                        if (rng.Text.Substring(0, 2) == StringResources.GetString(564459869))
                                                        {
                                                            rng.MoveStart(WdUnits.wdCharacter, -1);
                                                            if (rng.Text.First().IsLowercase())
                                                            {
                                                                checkFollowing = true;
                                                            }
                                                        }
                                                        else if (rng.Text.First().IsLowercase())
                                                        {
                                                            // If the character two before is lowercase, the
                                                            // whole word is taken without a trailing separator.
                                                            // A capitalised word preceded by resource 564416707
                                                            // drops the hit; otherwise the following test runs.
                                                            rng.Expand(WdUnits.wdWord);
                                                            if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564419369))
                                                            {
                                                                rng.MoveEnd(WdUnits.wdCharacter, -1);
                                                            }
                                                            string word = rng.Text.Trim();
                                                            if (word.First().IsUppercase())
                                                            {
                                                                rng.MoveStart(WdUnits.wdCharacter, -1);
                                                                if (rng.Text.Substring(0, 1) == StringResources.GetString(564416707))
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else
                                                                {
                                                                    checkFollowing = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    if (checkFollowing)
                                                    {
                                                        string currentText = rng.Text;
                                                        rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                        if (currentText != rng.Text)
                                                        {
                                                            char nextChar = rng.Text.Last();
                                                            // A following space with a digit, or with resource
                                                            // 564424621 as the next three characters, drops the
                                                            // hit. A following comma, then a separator and an
                                                            // uppercase letter, drops it too.
                                                            if (nextChar == ' ')
                                                            {
                                                                rng.MoveEnd(WdUnits.wdCharacter, 3);
                                                                string following = rng.Text.Substring(rng.Text.Length - 3, 3);
                                                                if (following.First().IsNumeric())
                                                                {
                                                                    isValid = false;
                                                                }
                                                                else if (following == StringResources.GetString(564424621))
                                                                {
                                                                    isValid = false;
                                                                }
                                                            }
                                                            else if (nextChar == ',')
                                                            {
                                                                rng.MoveEnd(WdUnits.wdCharacter, 2);
                                                                if (rng.Text.Substring(rng.Text.Length - 2, 1) == StringResources.GetString(564419369))
                                                                {
                                                                    if (rng.Text.Last().IsUppercase())
                                                                    {
                                                                        isValid = false;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                rng.Start = start;
                                                rng.End = end;
                                            }
                                        }
                                        // For check 23, a short test text that begins the row's
                                        // column 4 string and is less than three characters
                                        // shorter than it goes to the extra arrays instead of the
                                        // main ones.
                                        if ((int)checkType.Id == 23)
                                        {
                                            if (testText.Length < 9)
                                            {
                                                if (string.Concat(StringResources.GetString(564407993), checkDataModel.arrResultsString[group, 4]).IndexOf(string.Concat(StringResources.GetString(564407993), testText)) == 0)
                                                {
                                                    if (testText.Length < checkDataModel.arrResultsString[group, 4].Length + 3)
                                                    {
                                                        addToExtra = true;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case 33:
                                        // Check 33 drops all-lowercase hits. Otherwise the range
                                        // is widened one character right and two left, and kept
                                        // that way only when it ends with resource 564412874,
                                        // starts with resource 564440097 and has no separator
                                        // after its first character.
                                        if (rng.Text == rng.Text.ToLower())
                                        {
                                            isValid = false;
                                        }
                                        else
                                        {
                                            int start = rng.Start;
                                            int end = rng.End;
                                            bool restoreRange = true;
                                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                                            rng.MoveStart(WdUnits.wdCharacter, -2);
                                            if (rng.Text.Substring(rng.Text.Length - 1, 1) == StringResources.GetString(564412874))
                                            {
                                                if (rng.Text.Substring(0, 2) == StringResources.GetString(564440097))
                                                {
                                                    if (rng.Text.LastIndexOf(StringResources.GetString(564419369)) <= 0)
                                                    {
                                                        restoreRange = false;
                                                    }
                                                }
                                            }
                                            if (restoreRange)
                                            {
                                                rng.Start = start;
                                                rng.End = end;
                                            }
                                        }
                                        break;
                                    case 25:
                                    case 29:
                                        // For checks 25 and 29, extra hits are judged against
                                        // their sentence. A bracketed occurrence is dropped and,
                                        // when it equals the test text, recorded for AcroFilter;
                                        // otherwise the definition patterns decide.
                                        if (isExtra)
                                        {
                                            int start = rng.Start;
                                            int end = rng.End;
                                            rng.Expand(WdUnits.wdSentence);
                                            string sentence = rng.Text;
                                            rng.SetRange(start, end);
                                            if (rng.Text.IsBracketed(sentence))
                                            {
                                                isValid = false;
                                                if (rng.Text.ToUpper() == testText)
                                                {
                                                    bracketedTerms = string.Concat(bracketedTerms, StringResources.GetString(564407993), testText, StringResources.GetString(564407993));
                                                }
                                            }
                                            if (isValid)
                                            {
                                                string sentenceUpper = sentence.ToUpper();
                                                bool notDefinedAfter = true;
                                                testText = testText.ToUpper();
                                                // Each format resource is filled with the upper-case
                                                // test text and a tab or dash argument. Finding any
                                                // of them marks the term as defined after this
                                                // point, while two plain patterns drop the hit
                                                // outright.
                                                if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564422934), testText, '\t')) > -1)
                                                {
                                                    notDefinedAfter = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564459945), testText, '\t')) > -1)
                                                {
                                                    notDefinedAfter = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Concat(testText, StringResources.GetString(564423100))) > -1)
                                                {
                                                    notDefinedAfter = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Concat(testText, StringResources.GetString(564459943))) > sentenceUpper.IndexOf(testText))
                                                {
                                                    notDefinedAfter = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Concat(testText, StringResources.GetString(564443275))) > -1)
                                                {
                                                    notDefinedAfter = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564459945), testText, '—')) > -1)
                                                {
                                                    notDefinedAfter = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564459945), testText, '–')) > -1)
                                                {
                                                    notDefinedAfter = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Concat(StringResources.GetString(564457934), testText)) > -1)
                                                {
                                                    isValid = false;
                                                }
                                                else if (sentenceUpper.IndexOf(string.Concat(testText, StringResources.GetString(564459935))) > -1)
                                                {
                                                    isValid = false;
                                                }
                                                // If no pattern of the first set matched, the second
                                                // set of resource patterns is tried with the same
                                                // tab and dash arguments.
                                                if (notDefinedAfter)
                                                {
                                                    if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564459927), testText, '\t')) > -1)
                                                    {
                                                        notDefinedAfter = false;
                                                    }
                                                    else if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564459909), testText, '\t')) > -1)
                                                    {
                                                        notDefinedAfter = false;
                                                    }
                                                    else if (sentenceUpper.IndexOf(string.Concat(testText, StringResources.GetString(564461170))) > -1)
                                                    {
                                                        notDefinedAfter = false;
                                                    }
                                                    else if (sentenceUpper.IndexOf(string.Concat(testText, StringResources.GetString(564461165))) > sentenceUpper.IndexOf(testText))
                                                    {
                                                        notDefinedAfter = false;
                                                    }
                                                    else if (sentenceUpper.IndexOf(string.Concat(testText, StringResources.GetString(564461156))) > -1)
                                                    {
                                                        notDefinedAfter = false;
                                                    }
                                                    else if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564459909), testText, '—')) > -1)
                                                    {
                                                        notDefinedAfter = false;
                                                    }
                                                    else if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564459909), testText, '–')) > -1)
                                                    {
                                                        notDefinedAfter = false;
                                                    }
                                                }
                                                // The initial letter of the test text is used in the
                                                // last pair of tests, which look for the initial in
                                                // a defining pattern after the term.
                                                char initial = testText.FirstOrDefault();
                                                if (!notDefinedAfter)
                                                {
                                                    // With a definition after the term, a
                                                    // tab-and-initial pattern later in the sentence
                                                    // drops the hit; a resource-564461137 pattern does
                                                    // so only within 12 characters of the term.
                                                    if (sentenceUpper.LastIndexOf(string.Format(StringResources.GetString(564422934), '\t', initial)) > sentenceUpper.IndexOf(testText))
                                                    {
                                                        isValid = false;
                                                    }
                                                    else if (sentenceUpper.LastIndexOf(string.Format(StringResources.GetString(564461137), initial)) > sentenceUpper.IndexOf(testText))
                                                    {
                                                        if (sentenceUpper.LastIndexOf(string.Format(StringResources.GetString(564461137), initial)) < sentenceUpper.IndexOf(testText) + 12)
                                                        {
                                                            isValid = false;
                                                        }
                                                    }
                                                }
                                                else if (sentenceUpper.LastIndexOf(string.Format(StringResources.GetString(564422934), '\t', initial)) > sentenceUpper.IndexOf(testText))
                                                {
                                                    if (sentenceUpper.LastIndexOf(string.Format(StringResources.GetString(564422934), '\t', initial)) < sentenceUpper.IndexOf(testText) + testText.Length + 10)
                                                    {
                                                        isValid = false;
                                                    }
                                                }
                                                if (isValid)
                                                {
                                                    // When the character after the hit contains resource
                                                    // 564439989 and the sentence is exactly a cell
                                                    // holding the term, the next sentence is read, and a
                                                    // matching definition there drops the hit.
                                                    rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                    if (rng.Text.IndexOf(StringResources.GetString(564439989)) > -1)
                                                    {
                                                        if (sentenceUpper == string.Format(StringResources.GetString(564461130), testText, '\r', '\u0007'))
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                            rng.Expand(WdUnits.wdSentence);
                                                            sentence = rng.Text;
                                                            sentenceUpper = sentence.ToUpper();
                                                            if (sentenceUpper.IndexOf(string.Format(StringResources.GetString(564461114), testText, '\r', '\u0007', testText.Substring(0, 1))) > -1)
                                                            {
                                                                isValid = false;
                                                            }
                                                        }
                                                    }
                                                    rng.SetRange(start, end);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // For non-extra hits of checks 25 and 29, a
                                                // following resource-564412874 character is taken
                                                // into the hit, also when one of two other resource
                                                // characters stands between; anything else is put
                                                // back. Exceptions near the document end leave the
                                                // range as it is.
                                                if (rng.Text.Substring(rng.Text.Length - 1, 1) != StringResources.GetString(564412874))
                                                {
                                                    rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                    string lastChar = rng.Text.Substring(rng.Text.Length - 1, 1);
                                                    if (lastChar != StringResources.GetString(564412874))
                                                    {
                                                        if (lastChar == StringResources.GetString(564460466) | lastChar == StringResources.GetString(564461103))
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                                                            lastChar = rng.Text.Substring(rng.Text.Length - 1, 1);
                                                            if (lastChar != StringResources.GetString(564412874))
                                                            {
                                                                rng.MoveEnd(WdUnits.wdCharacter, -2);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            rng.MoveEnd(WdUnits.wdCharacter, -1);
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        break;
                                    case 31:
                                        {
                                            // Check 31 looks at the whole sentence, widened one
                                            // character back when the sentence sits in a table, to
                                            // see whether the paired term in column 2 of the row
                                            // appears nearby.
                                            int start = rng.Start;
                                            int end = rng.End;
                                            rng.Expand(WdUnits.wdSentence);
                                            string sentence = rng.Text;
                                            string sentenceUpper = sentence.ToUpper();
                                            if (rng.Tables.Count > 0)
                                            {
                                                rng.MoveStart(WdUnits.wdCharacter, -1);
                                                rng.Expand(WdUnits.wdSentence);
                                                sentence = rng.Text;
                                            }
                                            if (checkDataModel.arrResultsCount[group, 0] > 0)
                                            {
                                                if (sentence.IndexOf(checkDataModel.arrResultsString[group, 2]) > -1)
                                                {
                                                    // CheckForTableRange trims a cell marker from the
                                                    // sentence range, and a wildcard Find then searches
                                                    // it for resource 564459935 followed by the paired
                                                    // term; note that Execute moves rng onto what it
                                                    // finds.
                                                    if (CheckForTableRange(ref rng))
                                                    {
                                                        rng.Find.MatchWildcards = true;
                                                        if (rng.Find.Execute(string.Concat(StringResources.GetString(564459935), checkDataModel.arrResultsString[group, 2])))
                                                        {
                                                            bool isClose = true;
                                                            // The two terms count as near unless more than 175
                                                            // characters lie between them. Example: term at 10
                                                            // with length 5 and the paired term at 200: 200 > 10
                                                            // + 5 + 175 = 190, so they are not near and the hit
                                                            // stays.
                                                            int termIndex = sentence.IndexOf(findText);
                                                            int otherIndex = sentence.IndexOf(checkDataModel.arrResultsString[group, 2]);
                                                            if (otherIndex > -1 && termIndex > -1)
                                                            {
                                                                if (otherIndex > termIndex + findText.Length + 175)
                                                                {
                                                                    isClose = false;
                                                                }
                                                                else if (termIndex > otherIndex + checkDataModel.arrResultsString[group, 2].Length + 175)
                                                                {
                                                                    isClose = false;
                                                                }
                                                            }
                                                            if (isClose)
                                                            {
                                                                isValid = false;
                                                                rng.SetRange(start, end);
                                                            }
                                                        }
                                                    }
                                                }
                                                if (isValid)
                                                {
                                                    // A test text containing resource 564420000 is also
                                                    // searched for in the form with that character
                                                    // removed, and a find drops the hit.
                                                    if (testText.IndexOf(StringResources.GetString(564420000)) > -1)
                                                    {
                                                        if (CheckForTableRange(ref rng))
                                                        {
                                                            rng.Find.MatchWildcards = true;
                                                            if (rng.Find.Execute(string.Concat(StringResources.GetString(564459935), checkDataModel.arrResultsString[group, 2].Replace(StringResources.GetString(564420000), string.Empty))))
                                                            {
                                                                isValid = false;
                                                                rng.SetRange(start, end);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (isValid)
                                            {
                                                string otherTerm = string.Empty;
                                                // Other rows whose column 1 parts contain the test
                                                // text after their first character give otherTerm.
                                                // The loop stops before the last row index.
                                                for (int row = 0; row < checkDataModel.arrResultsString.GetUpperBound(0); row++)
                                                {
                                                    if (row != group)
                                                    {
                                                        if (!string.IsNullOrEmpty(checkDataModel.arrResultsString[row, 1]))
                                                        {
                                                            string[] parts = checkDataModel.arrResultsString[row, 1].Split(new char[]
                                                            {
                                                                '|'
                                                            });
                                                            for (int part = 0; part <= parts.GetUpperBound(0); part++)
                                                            {
                                                                if (parts[part].IndexOf(testText) > 0)
                                                                {
                                                                    otherTerm = parts[part].ToUpper();
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                if (!string.IsNullOrEmpty(otherTerm))
                                                {
                                                    int otherIndex = sentenceUpper.IndexOf(otherTerm);
                                                    if (otherIndex > 0)
                                                    {
                                                        otherTerm = otherTerm.ToUpper();
                                                        otherTerm = otherTerm.Replace(StringResources.GetString(564411373), StringResources.GetString(564419369));
                                                        int normalisedIndex = sentenceUpper.IndexOf(otherTerm);
                                                        // otherTerm is looked for both as stored and with
                                                        // resource 564411373 swapped for the separator
                                                        // character. When the first form appears earlier and
                                                        // its span reaches the end of the test text, the hit
                                                        // is inside that longer term and dropped.
                                                        if (otherIndex < normalisedIndex)
                                                        {
                                                            if (otherIndex + otherTerm.Length + 2 > sentenceUpper.IndexOf(testText) + testText.Length)
                                                            {
                                                                isValid = false;
                                                                rng.SetRange(start, end);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            rng.SetRange(start, end);
                                            if (isValid && checkDataModel.arrResultsCount[group, 0] > 0)
                                            {
                                                // When the row has main results, the three
                                                // characters after the hit must match the pattern
                                                // from resource 564461094, or the hit is dropped.
                                                rng.MoveEnd(WdUnits.wdCharacter, 3);
                                                string following = rng.Text.Substring(rng.Text.Length - 3, 3);
                                                Regex regex = new Regex(StringResources.GetString(564461094));
                                                MatchCollection matchCollection = regex.Matches(following);
                                                if (matchCollection.Count == 0)
                                                {
                                                    isValid = false;
                                                }
                                                rng.SetRange(start, end);
                                            }
                                        }
                                        break;
                                    case 54:
                                        try
                                        {
                                            // Check 54 drops one trailing separator character from
                                            // its hit, ignoring any exception.
                                            if (rng.Characters.Last.Text == StringResources.GetString(564419369))
                                            {
                                                rng.MoveEnd(WdUnits.wdCharacter, -1);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                }
                            }
                            if (isValid)
                            {
                                // GetComments can still clear isValid, and receives the string
                                // results, row and find text to do so.
                                GetComments(rng, ref isValid, checkDataModel.arrResultsString, group, findText, checkType);
                            }
                            if (isValid)
                            {
                                // Accepted hits go to the main or reverse arrays, or to the extra
                                // arrays when addToExtra is set, choosing by isReverse.
                                if (!addToExtra)
                                {
                                    if (!isReverse)
                                    {
                                        // Columns 0 and 1 of the row count main and reverse hits
                                        // and give the next free slot. A hit beyond the array's
                                        // last column is not stored.
                                        int matchIndex = checkDataModel.arrResultsCount[group, 0];
                                        if (matchIndex <= checkDataModel.arrMainMatches.GetUpperBound(1))
                                        {
                                            checkDataModel.arrMainMatches[group, matchIndex] = rng.Duplicate;
                                            checkDataModel.arrResultsCount[group, 0]++;
                                        }
                                        else if (matchIndex == checkDataModel.arrMainMatches.GetUpperBound(1) + 1)
                                        {
                                            checkDataModel.arrResultsString = TestDataExtensions.WriteToComment(CheckTypes.GetById(checkType.Id).IfNone(CheckType.Empty), group, checkDataModel.arrResultsString, StringResources.GetString(564461299));
                                        }
                                    }
                                    else
                                    {
                                        int matchIndex = checkDataModel.arrResultsCount[group, 1];
                                        if (matchIndex <= checkDataModel.arrReverseRanges.GetUpperBound(1))
                                        {
                                            checkDataModel.arrReverseRanges[group, matchIndex] = rng.Duplicate;
                                            checkDataModel.arrResultsCount[group, 1]++;
                                        }
                                        else if (matchIndex == checkDataModel.arrReverseRanges.GetUpperBound(1) + 1)
                                        {
                                            checkDataModel.arrResultsString = TestDataExtensions.WriteToComment(CheckTypes.GetById(checkType.Id).IfNone(CheckType.Empty), group, checkDataModel.arrResultsString, StringResources.GetString(564461239));
                                        }
                                    }
                                }
                                else if (!isReverse)
                                {
                                    // Extra hits use arrExtraCountResults the same way; an
                                    // overflow is dropped without a note.
                                    int matchIndex = checkDataModel.arrExtraCountResults[group, 0];
                                    if (matchIndex <= checkDataModel.arrExtraMainMatches.GetUpperBound(1))
                                    {
                                        checkDataModel.arrExtraMainMatches[group, matchIndex] = rng.Duplicate;
                                        checkDataModel.arrExtraCountResults[group, 0]++;
                                    }
                                }
                                else
                                {
                                    int matchIndex = checkDataModel.arrExtraCountResults[group, 1];
                                    if (matchIndex <= checkDataModel.arrExtraReverseRanges.GetUpperBound(1))
                                    {
                                        checkDataModel.arrExtraReverseRanges[group, matchIndex] = rng.Duplicate;
                                        checkDataModel.arrExtraCountResults[group, 1]++;
                                    }
                                }
                            }
                            // Collapsing to the end makes the next Find, for this or the next
                            // match, start after the hit.
                            rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                        }
                        else if (!HaveWeFoundPointBefore(ref visitedPoints, ref visitedCount, rng.Start, ref foundInFound, ref foundInReverse, ref occurrence))
                        {
                            rng.SetRange(fnTrackChangeEnd(rng), docTesting.Content.End);
                            keepSearching = true;
                        }
                        else
                        {
                            EmergencyEscapeJump(docTesting, ref foundInFound, ref foundInReverse, ref rng, arrExpected, occurrence, string.Empty);
                        }
                    }
                }
            }
            return checkDataModel;
        }

        /// <summary>
        /// Reads the text after a range, calls check with it, and moves the end back. The text
        /// passed includes the range's own text, since only the end moves, and it is lowercased and
        /// trimmed.
        /// </summary>
        private void CheckTextAfterRange(Range range, int length, Action<string> check)
        {
            range.MoveEnd(WdUnits.wdCharacter, length);
            string following = range.Text.ToLower().Trim();
            // The amount moved back is recomputed only when the trimmed text is shorter than
            // length. Example: length 5 and trimmed text of 3 characters give 3 - (5 - 3) = 1.
            if (following.Length < length)
            {
                length = following.Length - (length - following.Length);
            }
            // check runs before the end is moved back, so a lambda that reads range sees the
            // extended span.
            check(following);
            range.MoveEnd(WdUnits.wdCharacter, -length);
        }

        /// <summary>
        /// Compacts result rows: each row that GoPastResults says to skip takes the contents of the
        /// next row that is not skipped, which is then cleared. iCountMatches is increased by ref
        /// for every row kept or filled, and the count and string arrays are then reallocated to
        /// that many rows.
        /// </summary>
        public CheckDataModel SlideArraysAlong(CheckDataModel checkData, ref int iCountMatches, bool blnReverseExists)
        {
            for (int i = 0; i <= checkData.arrResultsCount.GetUpperBound(0); i++)
            {
                // Example: with rows flagged skip, keep, keep, row 1 moves into row 0 and is
                // cleared, iCountMatches rises by one, and the loop then tests row 1 in its
                // cleared state.
                if (SearchFunctions.GoPastResults(checkData.TestType, i, checkData.arrResultsCount, false))
                {
                    for (int j = i + 1; j <= checkData.arrResultsCount.GetUpperBound(0); j++)
                    {
                        if (!SearchFunctions.GoPastResults(checkData.TestType, j, checkData.arrResultsCount, false))
                        {
                            iCountMatches++;
                            for (int k = 0; k < checkData.arrResultsCount[j, 0]; k++)
                            {
                                // Only main match slots holding a range are copied, each as a
                                // fresh Duplicate; reverse and extra slots are copied without that
                                // test.
                                if (checkData.arrMainMatches[j, k] != null)
                                {
                                    checkData.arrMainMatches[i, k] = checkData.arrMainMatches[j, k].Duplicate;
                                }
                            }
                            if (blnReverseExists)
                            {
                                for (int k = 0; k < checkData.arrResultsCount[j, 1]; k++)
                                {
                                    checkData.arrReverseRanges[i, k] = checkData.arrReverseRanges[j, k].Duplicate;
                                }
                            }
                            if (checkData.arrExtraCountResults.GetUpperBound(0) > 0)
                            {
                                for (int k = 0; k < checkData.arrExtraCountResults[j, 0]; k++)
                                {
                                    checkData.arrExtraMainMatches[i, k] = checkData.arrExtraMainMatches[j, k].Duplicate;
                                }
                            }
                            if (blnReverseExists)
                            {
                                for (int k = 0; k < checkData.arrExtraCountResults[j, 1]; k++)
                                {
                                    checkData.arrExtraReverseRanges[i, k] = checkData.arrExtraReverseRanges[j, k].Duplicate;
                                }
                            }
                            // Counts and strings move into row i and are zeroed or emptied in row
                            // j, so each moved row is left blank.
                            for (int column = 0; column <= checkData.arrResultsCount.GetUpperBound(1); column++)
                            {
                                checkData.arrResultsCount[i, column] = checkData.arrResultsCount[j, column];
                                checkData.arrResultsCount[j, column] = 0;
                            }
                            for (int column = 0; column <= checkData.arrResultsString.GetUpperBound(1); column++)
                            {
                                if (!string.IsNullOrEmpty(checkData.arrResultsString[j, column]))
                                {
                                    checkData.arrResultsString[i, column] = string.Copy(checkData.arrResultsString[j, column]);
                                    checkData.arrResultsString[j, column] = string.Empty;
                                }
                                else
                                {
                                    checkData.arrResultsString[i, column] = string.Empty;
                                }
                            }
                            if (checkData.arrExtraCountResults.GetUpperBound(1) > 0)
                            {
                                for (int column = 0; column <= checkData.arrExtraCountResults.GetUpperBound(1); column++)
                                {
                                    checkData.arrExtraCountResults[i, column] = checkData.arrExtraCountResults[j, column];
                                    checkData.arrExtraCountResults[j, column] = 0;
                                }
                            }
                            // Only the first suitable later row is pulled up for each skipped row.
                            break;
                        }
                    }
                }
                else
                {
                    iCountMatches++;
                }
            }
            // arrResultsCount.Length counts every cell, rows times columns, so this test compares
            // iCountMatches with the total cell count rather than the row count.
            if (iCountMatches < checkData.arrResultsCount.Length)
            {
                int[,] resultsCount = new int[iCountMatches, checkData.arrResultsCount.GetUpperBound(1) + 1];
                // The new extra-count array takes its column count from arrResultsCount, and only
                // rows that exist in the old extra array are copied.
                int[,] extraCountResults = new int[iCountMatches, checkData.arrResultsCount.GetUpperBound(1) + 1];
                string[,] resultsString = new string[iCountMatches, checkData.arrResultsString.GetUpperBound(1) + 1];
                for (int row = 0; row <= resultsCount.GetUpperBound(0); row++)
                {
                    for (int column = 0; column <= checkData.arrResultsCount.GetUpperBound(1); column++)
                    {
                        resultsCount[row, column] = checkData.arrResultsCount[row, column];
                    }
                    if (row <= checkData.arrExtraCountResults.GetUpperBound(0))
                    {
                        for (int column = 0; column <= checkData.arrExtraCountResults.GetUpperBound(1); column++)
                        {
                            extraCountResults[row, column] = checkData.arrExtraCountResults[row, column];
                        }
                    }
                    for (int column = 0; column <= checkData.arrResultsString.GetUpperBound(1); column++)
                    {
                        if (!string.IsNullOrEmpty(checkData.arrResultsString[row, column]))
                        {
                            resultsString[row, column] = string.Copy(checkData.arrResultsString[row, column]);
                        }
                    }
                }
                // Only the count and string arrays are replaced; the Range arrays keep their size.
                checkData.arrResultsCount = resultsCount;
                checkData.arrResultsString = resultsString;
                checkData.arrExtraCountResults = extraCountResults;
            }
            return checkData;
        }

        /// <summary>
        /// Wraps RunSelection to cope with Word's 255-character limit on find text, characters that
        /// need escaping, and hits inside table cells. A true result means rng now spans the found
        /// text.
        /// </summary>
        public bool SelectionFind(Document docTesting, bool blnSelectionSearch, CheckType checkType, ref Range rng, string strFindText, string strTitle, bool blnMatchCase = false, bool blnMatchWild = false)
        {
            bool found = false;
            Range searchRange = rng.Duplicate;
            searchRange.Collapse(WdCollapseDirection.wdCollapseStart);
            int extraSelection = 0;
            // Word Find takes at most 255 characters, so longer text is cut and the remainder is
            // re-added by extending the hit. Example: 300 characters gives 45 extra characters
            // appended after the find.
            if (strFindText.Length > 255)
            {
                extraSelection = strFindText.Length - 255;
                strFindText = strFindText.Substring(0, 255);
            }
            // Text containing resource 564440088 has it replaced with resource 564461443. In
            // wildcard mode this happens only when neither of two patterns matches the find text
            // and the replacement is not already there.
            if (strFindText.IndexOf(StringResources.GetString(564440088)) > -1)
            {
                if (blnMatchWild)
                {
                    if (strFindText.IndexOf(StringResources.GetString(564461443)) == -1)
                    {
                        Regex regex = new Regex(StringResources.GetString(564460666));
                        MatchCollection matchCollection = regex.Matches(strFindText);
                        if (matchCollection.Count == 0)
                        {
                            regex = new Regex(StringResources.GetString(564460640));
                            matchCollection = regex.Matches(strFindText);
                            if (matchCollection.Count == 0)
                            {
                                strFindText = strFindText.Replace(StringResources.GetString(564440088), StringResources.GetString(564461443));
                            }
                        }
                    }
                }
                else if (strFindText.IndexOf(StringResources.GetString(564461443)) == -1)
                {
                    strFindText = strFindText.Replace(StringResources.GetString(564440088), StringResources.GetString(564461443));
                }
            }
            // When the search starts inside a table, the search is first limited to a cell.
            // Positions with no cell are stepped over one character at a time, and the cell's last
            // position is excluded through End - 1.
            if (searchRange.Tables.Count > 0)
            {
                if (searchRange.End < searchRange.Tables[1].Range.End)
                {
                    try
                    {
                        while (searchRange.Cells.Count == 0)
                        {
                            searchRange.Move(WdUnits.wdCharacter, 1);
                        }
                        if (searchRange.Start >= searchRange.Cells[1].Range.Start)
                        {
                            searchRange.End = searchRange.Cells[1].Range.End - 1;
                            if (RunSelection(docTesting, blnSelectionSearch, checkType, ref searchRange, strFindText, extraSelection, strTitle, blnMatchCase, blnMatchWild, false))
                            {
                                rng = searchRange.Duplicate;
                                found = true;
                            }
                            else if ((int)checkType.Id != 35)
                            {
                                // If the current cell gives nothing, the search moves one cell on
                                // and runs from there to the end of rng; check 35 skips this
                                // second try.
                                searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                                searchRange.Move(WdUnits.wdCell, 1);
                                searchRange.End = rng.End;
                                if (RunSelection(docTesting, blnSelectionSearch, checkType, ref searchRange, strFindText, extraSelection, strTitle, blnMatchCase, blnMatchWild, false))
                                {
                                    rng = searchRange.Duplicate;
                                    found = true;
                                }
                            }
                        }
                        else if (RunSelection(docTesting, blnSelectionSearch, checkType, ref rng, strFindText, extraSelection, strTitle, blnMatchCase, blnMatchWild, false))
                        {
                            found = true;
                        }
                    }
                    catch
                    {
                        if (RunSelection(docTesting, blnSelectionSearch, checkType, ref rng, strFindText, extraSelection, strTitle, blnMatchCase, blnMatchWild, false))
                        {
                            found = true;
                        }
                    }
                }
                else if (RunSelection(docTesting, blnSelectionSearch, checkType, ref rng, strFindText, extraSelection, strTitle, blnMatchCase, blnMatchWild, false))
                {
                    found = true;
                }
            }
            else if (RunSelection(docTesting, blnSelectionSearch, checkType, ref rng, strFindText, extraSelection, strTitle, blnMatchCase, blnMatchWild, false))
            {
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Returns the range text upper-cased, except for check 35, whose comparisons keep the
        /// original case.
        /// </summary>
        private static string GetTextToCompare(Range range, CheckType checkType)
        {
            string text = range.Text;
            if ((int)checkType.Id != 35)
            {
                text = text.ToUpper();
            }
            return text;
        }

        /// <summary>
        /// Takes as many leading characters as exclusion has. Check 35 keeps case and all others
        /// upper-case it; a range shorter than exclusion makes Substring throw.
        /// </summary>
        public static string GetTextToCheckBefore(Range range, CheckType checkType, string exclusion)
        {
            string text = range.Text.Substring(0, exclusion.Length);
            return (int)checkType.Id == 35 ? text : text.ToUpper();
        }

        /// <summary>
        /// Takes as many trailing characters as exclusion has, with the same case rule as
        /// GetTextToCheckBefore.
        /// </summary>
        public static string GetTextToCheckAfter(Range range, CheckType checkType, string exclusion)
        {
            string text = range.Text.Substring(range.Text.Length - exclusion.Length, exclusion.Length);
            return (int)checkType.Id == 35 ? text : text.ToUpper();
        }

        /// <summary>
        /// Runs one Word Find. In range mode rng's own Find is used; in selection mode the
        /// application Selection is used and its result copied into rng. Case matching is always
        /// off, and iExtraSelection extends a hit by the characters cut from long find text.
        /// </summary>
        public bool RunSelection(Document docTesting, bool blnSelectionSearch, CheckType checkType, ref Range rng, string strFindText, int iExtraSelection, string strTitle, bool blnMC = false, bool blnMW = false, bool blnOverRideCollapse = false)
        {
            bool found = false;
            if (!blnSelectionSearch)
            {
                try
                {
                    // Whole-word matching is decided per check by
                    // SearchFunctions.AllowWholeWordSearch.
                    rng.Find.MatchWholeWord = SearchFunctions.AllowWholeWordSearch(checkType);
                    rng.Find.MatchCase = false;
                    rng.Find.MatchWildcards = blnMW;
                    rng.Find.Wrap = WdFindWrap.wdFindStop;
                    // Collapsing to the start means the find begins where rng begins;
                    // blnOverRideCollapse keeps the current span instead.
                    if (!blnOverRideCollapse)
                    {
                        rng.Collapse(WdCollapseDirection.wdCollapseStart);
                    }
                    if (rng.Find.Execute(strFindText))
                    {
                        found = true;
                        if (iExtraSelection > 0)
                        {
                            rng.MoveEnd(WdUnits.wdCharacter, iExtraSelection);
                        }
                    }
                    else if (blnMW)
                    {
                        rng.Find.Execute(StringResources.GetString(564419369), null, null, false);
                    }
                }
                catch (Exception ex)
                {
                    // When the exception message contains resource 564462201 past index 3, a
                    // message box shows the find text and title; any other error is swallowed and
                    // the search reports not found.
                    if (ex.Message.IndexOf(StringResources.GetString(564462201)) > 3)
                    {
                        DialogHelper.ShowBox(null, StringResources.GetString(564462185) + strFindText + StringResources.GetString(564462173) + strTitle + StringResources.GetString(564462137) + strTitle + StringResources.GetString(564462293), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            else
            {
                if (blnOverRideCollapse)
                {
                    // With the override, the selection is set to rng itself; otherwise it moves to
                    // the main story if needed and is collapsed at rng.Start.
                    rng.Select();
                }
                else
                {
                    try
                    {
                        if (_wordApp.Selection.StoryType != WdStoryType.wdMainTextStory)
                        {
                            _wordApp.Selection.HomeKey(WdUnits.wdStory);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    _wordApp.Selection.SetRange(rng.Start, rng.Start);
                }
                _wordApp.Selection.Find.MatchWholeWord = SearchFunctions.AllowWholeWordSearch(checkType);
                _wordApp.Selection.Find.ClearFormatting();
                _wordApp.Selection.Find.MatchCase = false;
                // In selection mode wildcards are always off, and the blnMW argument has no
                // effect.
                _wordApp.Selection.Find.MatchWildcards = false;
                _wordApp.Selection.Find.Wrap = WdFindWrap.wdFindStop;
                if (_wordApp.Selection.Find.Execute(strFindText))
                {
                    rng.SetRange(_wordApp.Selection.Start, _wordApp.Selection.End);
                    found = true;
                    if (iExtraSelection > 0)
                    {
                        rng.MoveEnd(WdUnits.wdCharacter, iExtraSelection);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Reports whether the hit is followed by a non-word character. The end is pushed forward
        /// until the text grows, at most 20 times. Two resource characters are judged by the
        /// character after them, and two others always count as acceptable followers.
        /// </summary>
        public bool IsCharacterAfterAnApostropheOrSOrPunc(ref Range rng)
        {
            bool result = false;
            string originalText = rng.Text;
            int extended = 0;
            for (int i = 0; i < 20; i++)
            {
                rng.End = rng.End + 1;
                extended = i + 1;
                if (rng.Text.Length > originalText.Length)
                {
                    break;
                }
            }
            string lastChar = rng.Text.Substring(rng.Text.Length - 1, 1);
            // For resource 564432617 or 564460306, the character after it decides. A letter, digit
            // or foreign letter gives false and the end returns to the original end; anything else
            // gives true and leaves the hit one position longer.
            if (lastChar == StringResources.GetString(564432617) || lastChar == StringResources.GetString(564460306))
            {
                rng.End = rng.End + 1;
                if (originalText != rng.Text)
                {
                    char nextChar = rng.Text.Last();
                    if (nextChar.IsUppercase())
                    {
                        result = false;
                    }
                    else if (nextChar.IsLowercase())
                    {
                        result = false;
                    }
                    else if (nextChar.IsNumeric())
                    {
                        result = false;
                    }
                    else if (nextChar.IsForeignLetter())
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                    if (!result)
                    {
                        rng.End = rng.End - (extended + 1);
                    }
                    else
                    {
                        rng.End = rng.End - extended;
                    }
                }
            }
            else if (lastChar == StringResources.GetString(564443757) || lastChar == StringResources.GetString(564460466))
            {
                rng.End = rng.End - extended;
                result = true;
            }
            else
            {
                // Any other next character gives false if it is a letter or digit and true
                // otherwise; the end returns to where it started.
                if (originalText != rng.Text)
                {
                    char nextChar = rng.Text.Last();
                    if (nextChar.IsUppercase())
                    {
                        result = false;
                    }
                    else if (nextChar.IsLowercase())
                    {
                        result = false;
                    }
                    else if (nextChar.IsNumeric())
                    {
                        result = false;
                    }
                    else if (nextChar.IsForeignLetter())
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                rng.End = rng.End - extended;
            }
            return result;
        }

        /// <summary>
        /// Finds where the tracked change around a range ends, and returns the position after it.
        /// The range passed in is expanded to its paragraph, so the caller's range object is
        /// changed too.
        /// </summary>
        public int fnTrackChangeEnd(Range rngInTrackedChange)
        {
            int changeEnd = 0;
            int previousStart = 0;
            int previousEnd = 0;
            int start = rngInTrackedChange.Start;
            int end = rngInTrackedChange.End;
            rngInTrackedChange.Expand(WdUnits.wdParagraph);
            int visited = 0;
            // Revisions are visited at most twice their count. A repeated start or end also ends
            // the loop; because previousStart starts at 0, a first revision beginning at position
            // 0 ends it at once.
            int maxVisits = 2 * rngInTrackedChange.Revisions.Count;
            try
            {
                foreach (Revision revision in rngInTrackedChange.Revisions)
                {
                    visited++;
                    int revisionStart = revision.Range.Start;
                    int revisionEnd = revision.Range.End;
                    if (revisionStart == previousStart)
                    {
                        break;
                    }
                    if (revisionEnd == previousEnd)
                    {
                        break;
                    }
                    if (visited > maxVisits)
                    {
                        if (maxVisits != 0)
                        {
                            break;
                        }
                    }
                    // Only a revision that starts before and ends after the original span counts.
                    // Example: original 150-150 inside revision 140-160 gives 160, so 161 is
                    // returned.
                    if (revisionStart < start)
                    {
                        if (revisionEnd > end)
                        {
                            changeEnd = revision.Range.End;
                            break;
                        }
                    }
                    previousStart = revision.Range.Start;
                    previousEnd = revision.Range.End;
                }
            }
            catch (Exception)
            {
            }
            // With no enclosing revision, the paragraph end is used, so the caller still moves
            // past the paragraph.
            if (changeEnd == 0)
            {
                changeEnd = rngInTrackedChange.End;
            }
            return changeEnd + 1;
        }

        /// <summary>
        /// Drops a trailing cell-end character (code 7) from the range; returns false only when
        /// that leaves no text.
        /// </summary>
        public bool CheckForTableRange(ref Range rngToCheck)
        {
            bool result = true;
            string text = rngToCheck.Text;
            if (!string.IsNullOrEmpty(text))
            {
                if (Convert.ToInt32(Convert.ToChar(text.Substring(text.Length - 1, 1))) == 7)
                {
                    rngToCheck.MoveEnd(WdUnits.wdCharacter, -1);
                    if (string.IsNullOrEmpty(rngToCheck.Text))
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes strToUse into ReplaceRng with one of four strategies. Character-by-character
        /// replacement is used when only some characters differ, special punctuation handling for
        /// checks 44, 45 and 48, a direct overwrite for check 33, and otherwise replacement of the
        /// tail from the first differing character. It ends with the range selected.
        /// </summary>
        public void ReplaceFunction(CheckType checkType, ref Range ReplaceRng, string strToUse)
        {
            bool replaceCharacters = false;
            int length = 0;
            if (!string.IsNullOrEmpty(ReplaceRng.Text))
            {
                length = ReplaceRng.Text.Length;
                // Character-by-character replacement requires no revisions, equal lengths, more
                // than one character and a check other than 7, 59 or 60; with Word version 9 it
                // also requires that revisions are not being tracked.
                if (ReplaceRng.Revisions.Count == 0)
                {
                    if (length == strToUse.Length)
                    {
                        if ((int)checkType.Id != 7 && (int)checkType.Id != 59 && (int)checkType.Id != 60)
                        {
                            if (length > 1)
                            {
                                if (gbLngWordVer != 9)
                                {
                                    replaceCharacters = true;
                                }
                                else if (!docTesting.TrackRevisions)
                                {
                                    replaceCharacters = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                replaceCharacters = false;
            }
            if (replaceCharacters)
            {
                _wordApp.ScreenUpdating = false;
                string originalText = ReplaceRng.Text;
                // Characters is indexed from 1. Up to two leading entries whose text is null push
                // offset further, so later indexes skip them.
                int offset = 1;
                for (int i = 0; i < length; i++)
                {
                    if (i == 0)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (ReplaceRng.Characters[i + j + 1].Text == null)
                            {
                                offset++;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    string currentChar = originalText.Substring(i, 1);
                    // Only characters that differ are written, so the unchanged characters and
                    // their formatting stay in place. A single Character whose text equals the
                    // whole range is written through the range instead.
                    if (currentChar != strToUse.Substring(i, 1))
                    {
                        if (ReplaceRng.Characters[i + offset].Text != ReplaceRng.Text)
                        {
                            ReplaceRng.Characters[i + offset].Text = strToUse.Substring(i, 1);
                        }
                        else
                        {
                            ReplaceRng.Text = strToUse.Substring(i, 1);
                        }
                    }
                }
                // If the length changed, the end is extended by one, and the extension is dropped
                // again when it is a control character or space.
                if (ReplaceRng.Text.Length != originalText.Length)
                {
                    ReplaceRng.MoveEnd(WdUnits.wdCharacter, 1);
                    string lastChar = ReplaceRng.Text.Substring(ReplaceRng.Text.Length - 1, 1);
                    if (Convert.ToInt32(Convert.ToChar(lastChar)) <= 32)
                    {
                        ReplaceRng.MoveEnd(WdUnits.wdCharacter, -1);
                    }
                }
                ReplaceRng.Select();
                _wordApp.ScreenUpdating = true;
            }
            else if ((int)checkType.Id == 44 || (int)checkType.Id == 45 || (int)checkType.Id == 48)
            {
                string punctuationBefore = string.Empty;
                if (!string.IsNullOrEmpty(ReplaceRng.Text))
                {
                    // The punctuation already at the range is read by code from
                    // GatherPunctuationCode, as an index into the symbol list, and
                    // ReplacePunctuation builds the replacement text from it.
                    int gatherPunctuationCode = TextAdjuster.GetGatherPunctuationCode(ReplaceRng.Text);
                    PunctuationSigns punctuationSigns = new PunctuationSigns();
                    string[] symbols = punctuationSigns.PunctuationSymbols(false);
                    punctuationBefore = symbols[gatherPunctuationCode];
                }
                strToUse = ReplacePunctuation(ReplaceRng, punctuationBefore, strToUse, 0);
                bool insertLast = false;
                bool deleteLast = false;
                // insertLast means only the last character of the new text needs adding;
                // deleteLast means only the range's last character needs removing. Both are
                // confirmed by the TextAdjuster end-character tests before use.
                if (string.IsNullOrEmpty(strToUse))
                {
                    deleteLast = true;
                }
                else if (string.IsNullOrEmpty(ReplaceRng.Text))
                {
                    insertLast = true;
                }
                else
                {
                    char lastChar = ReplaceRng.Text.Last();
                    if (lastChar.IsUppercase())
                    {
                        insertLast = true;
                    }
                    else if (lastChar.IsLowercase())
                    {
                        // A lowercase end with either resource string in the range leads to
                        // insertion only when the new text lacks both, does not start the range,
                        // the range does not begin with a delimiter, and the first three
                        // characters differ. New text that keeps a resource string is also
                        // inserted.
                        if (ReplaceRng.Text.IndexOf(StringResources.GetString(564462079)) > -1 | ReplaceRng.Text.IndexOf(StringResources.GetString(564462056)) > -1)
                        {
                            if (strToUse.IndexOf(StringResources.GetString(564462079)) == -1 && strToUse.IndexOf(StringResources.GetString(564462056)) == -1)
                            {
                                string firstChar = ReplaceRng.Text.Substring(0, 1);
                                if (ReplaceRng.Text.IndexOf(strToUse) != 0)
                                {
                                    if (firstChar != StringResources.GetString(564424590) & firstChar != StringResources.GetString(564424582))
                                    {
                                        if (strToUse.Length > 3)
                                        {
                                            if (strToUse.Substring(0, 3) != ReplaceRng.Text.Substring(0, 3))
                                            {
                                                insertLast = true;
                                            }
                                        }
                                        else
                                        {
                                            insertLast = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                insertLast = true;
                            }
                        }
                        else
                        {
                            insertLast = true;
                        }
                    }
                    else if (lastChar.IsForeignLetter())
                    {
                        insertLast = true;
                    }
                    else if (strToUse.IndexOf(StringResources.GetString(564462079)) > -1 || strToUse.IndexOf(StringResources.GetString(564462056)) > -1)
                    {
                        if (lastChar == ';' || lastChar == ',')
                        {
                            insertLast = true;
                        }
                    }
                    else
                    {
                        deleteLast = true;
                    }
                }
                if (insertLast)
                {
                    insertLast = false;
                    if (TextAdjuster.EndPuncForFix(strToUse))
                    {
                        if (TextAdjuster.EndLetterForFix(ReplaceRng.Text))
                        {
                            insertLast = true;
                        }
                    }
                }
                else if (deleteLast)
                {
                    deleteLast = false;
                    if (TextAdjuster.EndPuncForFix(ReplaceRng.Text))
                    {
                        if (TextAdjuster.EndLetterForFix(strToUse))
                        {
                            deleteLast = true;
                        }
                    }
                }
                if (insertLast)
                {
                    ReplaceRng.InsertAfter(strToUse.Substring(strToUse.Length - 1, 1));
                }
                else if (deleteLast)
                {
                    // The last character of the range is deleted, and the range is reset to its
                    // old bounds shortened by one.
                    int start = ReplaceRng.Start;
                    int end = ReplaceRng.End;
                    ReplaceRng.Collapse(WdCollapseDirection.wdCollapseEnd);
                    ReplaceRng.MoveStart(WdUnits.wdCharacter, -1);
                    ReplaceRng.Delete();
                    ReplaceRng.SetRange(start, end - 1);
                }
                else
                {
                    ReplaceRng.Text = strToUse;
                }
                ReplaceRng.Select();
            }
            else if ((int)checkType.Id == 33)
            {
                ReplaceRng.Text = strToUse;
                ReplaceRng.Select();
            }
            else
            {
                _wordApp.ScreenUpdating = false;
                string originalText = ReplaceRng.Text;
                int start = ReplaceRng.Start;
                // characterCount is the smaller of the two lengths, raised to the range's span if
                // that is larger. Example: "colour" replaced by "color" gives min 5, span 6, so 6
                // positions are walked.
                int characterCount = length;
                if (strToUse.Length < characterCount)
                {
                    characterCount = strToUse.Length;
                }
                int rangeLength = ReplaceRng.End - ReplaceRng.Start;
                if (rangeLength > characterCount)
                {
                    characterCount = rangeLength;
                }
                if (characterCount == 0 && (int)checkType.Id == 60)
                {
                    ReplaceRng.Text = string.Empty;
                }
                int textIndex = 0;
                Range characterRange = ReplaceRng.Duplicate;
                for (int k = 0; k < characterCount; k++)
                {
                    // Positions whose text is null do not advance textIndex, so document positions
                    // and string indexes can drift apart.
                    characterRange.SetRange(start + k, start + k + 1);
                    if (characterRange.Text != null)
                    {
                        string currentChar = originalText.Substring(textIndex, 1);
                        if (textIndex < strToUse.Length && currentChar != strToUse.Substring(textIndex, 1))
                        {
                            // At the first difference, if the range from there still reads as the
                            // remaining old text, that tail is replaced with the rest of strToUse.
                            // Example: at "u" of "colour" the tail "ur" becomes "r". Otherwise the
                            // whole range is overwritten from the start.
                            ReplaceRng.SetRange(start + k, ReplaceRng.End);
                            if (ReplaceRng.Text == originalText.Substring(textIndex, originalText.Length - textIndex))
                            {
                                try
                                {
                                    // In main text, a range holding footnotes is not overwritten
                                    // and a debug line is logged; footnote and endnote stories are
                                    // written normally.
                                    if (ReplaceRng.StoryType == WdStoryType.wdFootnotesStory || ReplaceRng.StoryType == WdStoryType.wdEndnotesStory || ReplaceRng.Footnotes.Count == 0)
                                    {
                                        ReplaceRng.Text = strToUse.Substring(textIndex, strToUse.Length - textIndex);
                                    }
                                    else
                                    {
                                        _loggerService.LogDebug(StringResources.GetString(564462050));
                                    }
                                }
                                catch (COMException ex)
                                {
                                    // A COMException sets blnHitError. One particular error code
                                    // in footnote or endnote stories logs a fixed message; all
                                    // others log the message and stack trace.
                                    blnHitError = true;
                                    if (ReplaceRng.StoryType == WdStoryType.wdFootnotesStory | ReplaceRng.StoryType == WdStoryType.wdEndnotesStory)
                                    {
                                        if (ex.ErrorCode == -2146823036)
                                        {
                                            _loggerService.LogDebug(StringResources.GetString(564409907));
                                        }
                                        else
                                        {
                                            _loggerService.LogDebug(ex.Message + ex.StackTrace);
                                        }
                                    }
                                    else
                                    {
                                        _loggerService.LogDebug(ex.Message + ex.StackTrace);
                                    }
                                }
                            }
                            else
                            {
                                ReplaceRng.SetRange(start, ReplaceRng.End);
                                ReplaceRng.Text = strToUse;
                            }
                            break;
                        }
                        // If the last position is reached without a difference yet the texts
                        // differ, the rest of strToUse is written after it, or the whole range is
                        // overwritten when it is longer than the new text.
                        if (k == characterCount - 1 && strToUse != ReplaceRng.Text)
                        {
                            if (ReplaceRng.Text.Length <= strToUse.Length)
                            {
                                ReplaceRng.SetRange(start + k + 1, ReplaceRng.End);
                                ReplaceRng.Text = strToUse.Substring(textIndex + 1, strToUse.Length - textIndex - 1);
                            }
                            else
                            {
                                ReplaceRng.Text = strToUse;
                            }
                            break;
                        }
                        textIndex++;
                    }
                }
                ReplaceRng.SetRange(start, ReplaceRng.End);
                ReplaceRng.Select();
                _wordApp.ScreenUpdating = true;
            }
        }

        /// <summary>
        /// Builds the replacement text for a range, in which strPunctuationBefore is swapped for
        /// strPunctuationAfter. Both strings are first adjusted around two resource marks, then the
        /// swap is done by string replace, by trimming matching trailing characters, or by
        /// appending to the last word.
        /// </summary>
        public string ReplacePunctuation(Range rngSelected, string strPunctuationBefore, string strPunctuationAfter, int lngOptionalReverseCode = 0)
        {
            string result = string.Empty;
            bool noPunctuationBefore = false;
            if (string.IsNullOrEmpty(strPunctuationBefore))
            {
                noPunctuationBefore = true;
            }
            else
            {
                string trimmedBefore = strPunctuationBefore.Trim();
                string trimmedAfter = strPunctuationAfter.Trim();
                // When the old punctuation is one of the two resource marks, a short selection
                // that holds only spaces, commas and semicolons besides it (codes 32, 44, 59)
                // becomes the old text; otherwise one of three resource prefixes is added if it is
                // present.
                if (trimmedBefore == StringResources.GetString(564424621) | trimmedBefore == StringResources.GetString(564424626))
                {
                    string selectedText = rngSelected.Text;
                    int selectedLength = selectedText.Length;
                    int beforeLength = strPunctuationBefore.Length;
                    if (selectedLength > beforeLength)
                    {
                        if (selectedLength < beforeLength + 5)
                        {
                            string remainder = selectedText.Replace(strPunctuationBefore, string.Empty);
                            bool onlySeparators = true;
                            for (int i = 0; i < remainder.Length; i++)
                            {
                                switch (Convert.ToInt32(Convert.ToChar(remainder.Substring(i, 1))))
                                {
                                    case 32:
                                    case 44:
                                    case 59:
                                        break;
                                    default:
                                        onlySeparators = false;
                                        break;
                                }
                            }
                            if (onlySeparators)
                            {
                                strPunctuationBefore = string.Copy(selectedText);
                            }
                        }
                        else if (rngSelected.Text.IndexOf(StringResources.GetString(564459869) + strPunctuationBefore) > -1)
                        {
                            strPunctuationBefore = StringResources.GetString(564459869) + strPunctuationBefore;
                        }
                        else if (rngSelected.Text.IndexOf(StringResources.GetString(564459783) + strPunctuationBefore) > -1)
                        {
                            strPunctuationBefore = StringResources.GetString(564459783) + strPunctuationBefore;
                        }
                        else if (rngSelected.Text.IndexOf(StringResources.GetString(564419369) + strPunctuationBefore) > -1)
                        {
                            strPunctuationBefore = StringResources.GetString(564419369) + strPunctuationBefore;
                        }
                    }
                }
                else if (trimmedAfter == StringResources.GetString(564424621) | trimmedAfter == StringResources.GetString(564424626))
                {
                    if (trimmedAfter == strPunctuationAfter)
                    {
                        strPunctuationAfter = StringResources.GetString(564419369) + strPunctuationAfter;
                    }
                    if (strPunctuationBefore == StringResources.GetString(564424590) | strPunctuationBefore == StringResources.GetString(564424582))
                    {
                        strPunctuationAfter = strPunctuationBefore + strPunctuationAfter;
                    }
                    else
                    {
                        switch (lngOptionalReverseCode)
                        {
                            case 0:
                            case 1:
                            case 2:
                                strPunctuationAfter = StringResources.GetString(564424582) + strPunctuationAfter;
                                break;
                            case 7:
                                strPunctuationAfter = StringResources.GetString(564424590) + strPunctuationAfter;
                                break;
                            case 9:
                                strPunctuationAfter = StringResources.GetString(564424582) + strPunctuationAfter;
                                break;
                        }
                    }
                }
            }
            string text = rngSelected.Text;
            if (!noPunctuationBefore)
            {
                if (text.IndexOf(strPunctuationBefore) > -1)
                {
                    // If the new text already sits right before the old, the old is simply
                    // removed, so the new punctuation is not doubled.
                    if (text.IndexOf(strPunctuationAfter + strPunctuationBefore) == -1)
                    {
                        if (text.Length > 5 & strPunctuationAfter.Length > 5)
                        {
                            // For longer strings that share their first three characters, prefixes
                            // are compared from length 2. The first mismatch gives a replacement
                            // tail; otherwise the walk stops at the first non-letter. Only a found
                            // tail is used with Replace.
                            if (text.Substring(0, 3) == strPunctuationAfter.Substring(0, 3))
                            {
                                string replacement = string.Empty;
                                int compareLength = text.Length;
                                if (strPunctuationAfter.Length < compareLength)
                                {
                                    compareLength = strPunctuationAfter.Length;
                                }
                                for (int j = 2; j <= compareLength; j++)
                                {
                                    if (text.Substring(0, j) != strPunctuationAfter.Substring(0, j))
                                    {
                                        replacement = strPunctuationAfter.Substring(j - 1, strPunctuationAfter.Length - j + 1);
                                        break;
                                    }
                                    if (j >= text.Length)
                                    {
                                        break;
                                    }
                                    char nextChar = text[j];
                                    if (nextChar.IsEnglishLetter())
                                    {
                                        continue;
                                    }
                                    if (nextChar.IsForeignLetter())
                                    {
                                        continue;
                                    }
                                    result = strPunctuationAfter.Substring(0, j + 1);
                                    break;
                                }
                                if (!string.IsNullOrEmpty(replacement))
                                {
                                    result = text.Replace(strPunctuationBefore, replacement);
                                }
                            }
                            else
                            {
                                result = text.Replace(strPunctuationBefore, strPunctuationAfter);
                            }
                        }
                        else
                        {
                            result = text.Replace(strPunctuationBefore, strPunctuationAfter);
                        }
                    }
                    else
                    {
                        result = text.Replace(strPunctuationBefore, string.Empty);
                    }
                }
                else
                {
                    // When the old text is absent, matching trailing characters are counted from
                    // the end, ignoring case. Example: text "word ." with old ";." matches 1
                    // character, then the space is taken too, giving "word" followed by the new
                    // punctuation.
                    int matchingCount = 0;
                    for (int k = 0; k < text.Length; k++)
                    {
                        if (k < strPunctuationBefore.Length)
                        {
                            string textChar = text.Substring(text.Length - k - 1, 1).ToUpper();
                            string punctuationChar = strPunctuationBefore.Substring(strPunctuationBefore.Length - k - 1, 1).ToUpper();
                            if (textChar == punctuationChar)
                            {
                                matchingCount++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (matchingCount > 0)
                    {
                        if (text.Length - matchingCount > 0)
                        {
                            // Up to three more characters to the left are taken: spaces keep
                            // going, a single mark among ! , . : ; ? and the ellipsis (codes 33,
                            // 44, 46, 58, 59, 63, 8230) is taken and ends it, and anything else
                            // ends it.
                            for (int l = 1; l <= 3 && matchingCount < text.Length; l++)
                            {
                                bool stop = false;
                                switch (Convert.ToInt32(Convert.ToChar(text.Substring(text.Length - matchingCount - 1, 1))))
                                {
                                    case 32:
                                        matchingCount++;
                                        break;
                                    case 33:
                                    case 44:
                                    case 46:
                                    case 58:
                                    case 59:
                                    case 63:
                                    case 8230:
                                        stop = true;
                                        matchingCount++;
                                        break;
                                    default:
                                        stop = true;
                                        break;
                                }
                                if (stop)
                                {
                                    break;
                                }
                            }
                            result = text.Substring(0, text.Length - matchingCount) + strPunctuationAfter;
                        }
                    }
                }
            }
            else if (rngSelected.Words.Count > 1)
            {
                string lastWord = rngSelected.Words[rngSelected.Words.Count].Text;
                if (lastWord.Length > 1)
                {
                    result = rngSelected.Text + strPunctuationAfter;
                }
                else if (lastWord.First().IsBelow32())
                {
                    result = rngSelected.Text.Replace(rngSelected.Words[rngSelected.Words.Count - 1].Text, rngSelected.Words[rngSelected.Words.Count - 1].Text + strPunctuationAfter);
                }
                else
                {
                    result = rngSelected.Text + strPunctuationAfter;
                }
            }
            else if (!string.IsNullOrEmpty(rngSelected.Text))
            {
                // For one word, a two-character new text that starts like the word replaces it
                // whole; otherwise it is attached to the trimmed last word inside the text. Empty
                // text gives the new punctuation alone.
                if (strPunctuationAfter.Length == 2)
                {
                    if (strPunctuationAfter.Substring(0, 1) == rngSelected.Text.Substring(0, 1))
                    {
                        result = strPunctuationAfter;
                    }
                    else
                    {
                        result = rngSelected.Text.Replace(rngSelected.Words[rngSelected.Words.Count].Text.Trim(), rngSelected.Words[rngSelected.Words.Count].Text.Trim() + strPunctuationAfter);
                    }
                }
                else
                {
                    result = rngSelected.Text.Replace(rngSelected.Words[rngSelected.Words.Count].Text.Trim(), rngSelected.Words[rngSelected.Words.Count].Text.Trim() + strPunctuationAfter);
                }
            }
            else
            {
                result = strPunctuationAfter;
            }
            return result;
        }

        /// <summary>
        /// Raises UpdateForm with the given values when a handler is attached.
        /// </summary>
        private void RaiseUpdateForm(int count, int topValue, int proportionOfBar, int countDirect)
        {
            UpdateForm?.Invoke(count, topValue, proportionOfBar, countDirect);
        }

        public static bool CheckInclusionFilter(IStyleService styleService, StyleId styleId, CheckType checkType, int[,] arrCountResults, int iGroup)
        {
            // The style service returns either a Failure or an inclusion setting for this style
            // and check. Map turns the setting into a yes or no, and a failure defaults to
            // including the results.
            Either<Failure, CheckResultsInclusion> inclusion = styleService.GetCheckResultsInclusion(styleId, checkType);
            Either<Failure, bool> wanted = inclusion.Map(e => WantCheckForSet(checkType, arrCountResults, iGroup, e));
            return wanted.IfLeft(() => true);
        }

        /// <summary>
        /// Never excludes the check, OnlyInBespoke asks CheckTypeExtensions.IsItBespoke about the
        /// row, and every other setting includes it.
        /// </summary>
        private static bool WantCheckForSet(CheckType checkType, int[,] arrCountResults, int iGroup, CheckResultsInclusion inclusion)
        {
            switch (inclusion)
            {
                case CheckResultsInclusion.OnlyInBespoke:
                    return CheckTypeExtensions.IsItBespoke(checkType, arrCountResults, iGroup);
                case CheckResultsInclusion.Never:
                    return false;
            }
            return true;
        }
    }
}
