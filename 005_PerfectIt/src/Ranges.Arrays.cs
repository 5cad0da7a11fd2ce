using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PerfectIt.Models;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using Document = TorvoTor.PerfectIt.Interop.Word.Document;
using Range = TorvoTor.PerfectIt.Interop.Word.Range;

namespace PerfectIt
{
    /// <summary>
    /// The half of Ranges that turns a check's results into Word ranges, and the search helpers
    /// its range search uses.
    /// </summary>
    public partial class Ranges
    {
        /// <summary>The most locations kept for one form of one result group.</summary>
        private const int MaxLocationsPerGroup = 500;

        /// <summary>The checks whose result groups are located by paragraph (string columns 2 and 3 list them).</summary>
        private static bool IsParagraphCheck(CheckType checkType) =>
            checkType == CheckTypes.CapOfHeadings || checkType == CheckTypes.CapInTbls || checkType == CheckTypes.TablePunc
            || checkType == CheckTypes.BulletPuncWithinAList || checkType == CheckTypes.PuncWithinANoList
            || checkType == CheckTypes.BulletCapWithinAList || checkType == CheckTypes.CapWithinANoList
            || checkType == CheckTypes.TableTitlesConsistency || checkType == CheckTypes.TableBoxFigureOrder;

        /// <summary>
        /// Finds in the document the locations of each result group of the check: the main form's
        /// in arrMainMatches and the reverse form's in arrReverseRanges (one row per group), and
        /// sets the groups' counts to the locations found. Groups of paragraph checks are located
        /// by the paragraphs they list; the others by searching their texts (whole words, in the
        /// group's letter case where it asks for it). A location outside the checked range or in
        /// a skipped section is left out.
        /// </summary>
        public CheckDataModel GetRangeArrays(IFeaturesService featuresService, StyleId currentStyle, CheckType checkType,
            CommonCheckDataModel commonCheckData, CheckDataModel checkDataModel, int[] arrExpected, SectionsData oSections,
            bool blnSelectionSearch, string documentName, string regexPattern, string documentText)
        {
            var groups = ResultTable.Read(checkDataModel.arrResultsString, checkDataModel.arrResultsCount);
            int rows = Math.Max(groups.Count, 1);
            var main = new List<Range>[rows];
            var reverse = new List<Range>[rows];
            var text = docTesting.Range().Text ?? string.Empty;
            oSections ??= SectionsData.Empty;
            bool byParagraph = IsParagraphCheck(checkType);

            UpdateForm?.Invoke(0, rows, 50, 0);
            for (int g = 0; g < groups.Count; g++)
            {
                UpdateForm?.Invoke(1, 0, 0, 0);
                var group = groups[g];
                if (byParagraph)
                {
                    main[g] = ParagraphRanges(ResultTable.ParseParagraphList(group.Extra), oSections, checkType);
                    reverse[g] = ParagraphRanges(ResultTable.ParseParagraphList(group.Extra2), oSections, checkType);
                }
                else
                {
                    bool wholeWord = SearchFunctions.AllowWholeWordSearch(checkType);
                    main[g] = TextRanges(text, group.Main, group.MatchCase, wholeWord, oSections, checkType);
                    reverse[g] = TextRanges(text, group.Reverse, group.MatchCase, wholeWord, oSections, checkType);
                    // Italics (check 20): a use in italics is the reverse form, an upright one the main form, as SearchRange reads them.
                    if (checkType == CheckTypes.Italics)
                    {
                        main[g] = main[g].Where(r => r.Font.Italic == 0).ToList();
                        reverse[g] = reverse[g].Where(r => r.Font.Italic != 0).ToList();
                    }
                    // Superscript (check 42): under the consistency preference (count column 3) a scripted use is the reverse
                    // form and a plain one the main form; under a choice only the uses against it stay, as SearchRange reads them.
                    if (checkType == CheckTypes.Superscript)
                    {
                        var preference = (SuperscriptPreferenceTypes)checkDataModel.arrResultsCount[g, 3];
                        main[g] = main[g].Where(r => preference == SuperscriptPreferenceTypes.Consistency
                            ? ScriptOf(r) == SuperscriptPreferenceTypes.NoSuperOrSubscript : ScriptOf(r) != preference).ToList();
                        reverse[g] = reverse[g].Where(r => ScriptOf(r) != SuperscriptPreferenceTypes.NoSuperOrSubscript).ToList();
                    }
                    // An abbreviation used before its definition: the uses before the first definition, then that definition.
                    if (checkType == CheckTypes.AbbrevUsedBeforeDefinition && reverse[g].Count > 0)
                    {
                        main[g] = main[g].Where(r => r.Start < reverse[g][0].Start).Concat(reverse[g].Take(1)).ToList();
                        reverse[g].Clear();
                    }
                }
            }

            int width = Math.Max(1, Math.Min(MaxLocationsPerGroup, main.Concat(reverse).Where(l => l != null).Select(l => l.Count).DefaultIfEmpty(0).Max()));
            checkDataModel.arrMainMatches = new Range[rows, width];
            checkDataModel.arrReverseRanges = new Range[rows, width];
            checkDataModel.arrExtraMainMatches = new Range[rows, 1];
            checkDataModel.arrExtraReverseRanges = new Range[rows, 1];
            for (int g = 0; g < groups.Count; g++)
            {
                for (int k = 0; k < Math.Min(width, main[g].Count); k++) checkDataModel.arrMainMatches[g, k] = main[g][k];
                for (int k = 0; k < Math.Min(width, reverse[g].Count); k++) checkDataModel.arrReverseRanges[g, k] = reverse[g][k];
                if (checkDataModel.arrResultsCount != null)
                {
                    checkDataModel.arrResultsCount[g, 0] = Math.Min(width, main[g].Count);
                    if (checkDataModel.arrResultsCount.GetUpperBound(1) >= 1)
                        checkDataModel.arrResultsCount[g, 1] = Math.Min(width, reverse[g].Count);
                }
            }
            return checkDataModel;
        }

        /// <summary>
        /// The script of a use as SearchRange reads check 42: that of its last superscript or
        /// subscript character, else none.
        /// </summary>
        private static SuperscriptPreferenceTypes ScriptOf(Range rng)
        {
            for (int i = rng.Characters.Count; i > 0; i--)
            {
                if (rng.Characters[i].Font.Superscript == -1) return SuperscriptPreferenceTypes.Superscript;
                if (rng.Characters[i].Font.Subscript == -1) return SuperscriptPreferenceTypes.Subscript;
            }
            return SuperscriptPreferenceTypes.NoSuperOrSubscript;
        }

        /// <summary>The ranges of the listed paragraphs, without their paragraph marks.</summary>
        private List<Range> ParagraphRanges(IEnumerable<int> paragraphs, SectionsData sections, CheckType checkType)
        {
            var result = new List<Range>();
            foreach (var p in paragraphs)
            {
                sections.ParagraphRanges.Find(ParagraphKey.New(p)).IfSome(bounds =>
                {
                    int start = bounds.StartValue, end = Math.Max(bounds.StartValue, bounds.EndValue - 1);
                    if (start >= sections.Start.Value && end <= sections.End.Value && !IsInSkippedSection(docTesting.Range(start, end), checkType)) result.Add(docTesting.Range(start, end));
                });
            }
            return result;
        }

        /// <summary>
        /// Whether the sections the style skips hold the range, as <see cref="SearchRange"/> reads
        /// them: text marked not to be proofed, italics (not for check 20, which concerns italics
        /// itself; always for check 12), or a paragraph style to ignore.
        /// </summary>
        private bool IsInSkippedSection(Range rng, CheckType checkType)
        {
            var sections = oStyle?.TextSectionPreferences;
            if (sections == null) return false;
            var delimiter = StringResources.GetString(564407993);
            return sections.IgnoreSectionsWithDoNotCheckSpelling && rng.NoProofing == -1
                || checkType != CheckTypes.Italics && (sections.IgnoreItalics || checkType == CheckTypes.CommonTypos) && rng.Font.Italic == -1
                || !string.IsNullOrEmpty(sections.StyleToIgnore) && sections.StyleToIgnore != StringResources.GetString(564455763)
                   && (delimiter + sections.StyleToIgnore.ToUpper() + delimiter).IndexOf(delimiter + rng.Style.NameLocal.ToUpper() + delimiter) > -1;
        }

        /// <summary>The places <paramref name="find"/> stands in the text, as document ranges.</summary>
        private List<Range> TextRanges(string text, string find, bool matchCase, bool wholeWord, SectionsData sections, CheckType checkType)
        {
            var result = new List<Range>();
            if (string.IsNullOrEmpty(find)) return result;
            var pattern = Regex.Escape(find);
            if (wholeWord) pattern = @"(?<![\p{L}\p{N}])" + pattern + @"(?![\p{L}\p{N}])";
            foreach (Match m in Regex.Matches(text, pattern, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase))
            {
                if (result.Count >= MaxLocationsPerGroup) break;
                if (!sections.IsRangeAllowed(TextBounds.New(m.Index, m.Index + m.Length)) || IsInSkippedSection(docTesting.Range(m.Index, m.Index + m.Length), checkType)) continue;
                result.Add(docTesting.Range(m.Index, m.Index + m.Length));
            }
            return result;
        }

        /// <summary>
        /// Whether a search has landed on <paramref name="start"/> before. A new point is
        /// remembered (up to the size of <paramref name="visitedPoints"/>); a point seen before
        /// counts another <paramref name="occurrence"/> and marks the search as going round.
        /// </summary>
        private static bool HaveWeFoundPointBefore(ref int[] visitedPoints, ref int visitedCount, int start, ref bool foundInFound,
            ref bool foundInReverse, ref int occurrence)
        {
            for (int i = 0; i < visitedCount; i++)
            {
                if (visitedPoints[i] == start)
                {
                    occurrence++;
                    foundInFound = true;
                    return true;
                }
            }
            if (visitedCount < visitedPoints.Length) visitedPoints[visitedCount++] = start;
            return false;
        }

        /// <summary>
        /// Moves a search that keeps landing on the same place past it: the range is collapsed
        /// beyond the found text. Returns true (stop searching) when that is past the end of the
        /// document or the search has gone round more than twenty times.
        /// </summary>
        private bool EmergencyEscapeJump(Document document, ref bool foundInFound, ref bool foundInReverse, ref Range rng, int[] arrExpected,
            int occurrence, string findText)
        {
            int documentEnd = document.Range().End;
            int next = Math.Max(rng.End, rng.Start + Math.Max(1, findText?.Length ?? 0));
            foundInFound = false;
            foundInReverse = false;
            if (occurrence > 20 || next >= documentEnd) return true;
            rng.SetRange(next, next);
            return false;
        }

        /// <summary>
        /// Whether the character before the range (or after it, with <paramref name="checkAfter"/>)
        /// is a letter or digit, so the hit is part of a longer word; <paramref name="wasLetter"/>
        /// tells whether it was a letter.
        /// </summary>
        private bool IsCharacterBeforeRangeALetterOrNumber(Range rng, ref bool wasLetter, bool checkAfter)
        {
            var text = docTesting.Range().Text ?? string.Empty;
            int at = checkAfter ? rng.End : rng.Start - 1;
            if (at < 0 || at >= text.Length) return false;
            char c = text[at];
            wasLetter = char.IsLetter(c);
            return char.IsLetterOrDigit(c);
        }

        /// <summary>
        /// Adds the text of Word comments on a found range to the text shown for its group, so the
        /// reader sees what reviewers said there. The hit stays valid.
        /// </summary>
        private void GetComments(Range rng, ref bool isValid, string[,] arrResultsString, int group, string findText, CheckType checkType)
        {
            try
            {
                foreach (Comment comment in docTesting.Range().Comments)
                {
                    var scope = comment.Scope;
                    if (scope.Start <= rng.Start && rng.End <= scope.End)
                        TestDataExtensions.WriteToComment(checkType, group, arrResultsString, comment.Range.Text);
                }
            }
            catch (Exception ex)
            {
                _loggerService.LogDebug(ex);
            }
        }
    }
}
