using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Sections;
using Word = TorvoTor.PerfectIt.Interop.Word;

namespace PerfectIt
{
    /// <summary>
    /// The search half of WildcardFR: finding a style pattern in a story, reading a range's
    /// formatting, and removing spaces at the ends of paragraphs.
    /// </summary>
    public partial class WildcardFR
    {
        /// <summary>
        /// Finds every match of <paramref name="findPattern"/> (a Word wildcard pattern when
        /// searchWild is set) in <paramref name="storyRange"/>. Each match allowed by oSections and
        /// carrying the formats the pattern asks for is kept in arrMainMatches at row
        /// <paramref name="resultRow"/> (at most <paramref name="maxMatches"/>), counted in
        /// arrCountResults and named in arrStringResults (found text, replacement, pattern). For
        /// Cleanup and AutoFix the match is replaced at once with the style's replacement
        /// by Word (replacements "paraMark" and empty mark the place only); column 3 counts the changes.
        /// </summary>
        private void SearchLoop(Ranges ranges, string findPattern, int resultRow, int findRow, string[,] formatPatterns, bool allowUserVerify,
            int maxMatches, string strTitle, Word.Range storyRange)
        {
            if (string.IsNullOrEmpty(findPattern) || storyRange == null) return;
            try
            {
                SearchOne(findPattern, resultRow, findRow, formatPatterns, maxMatches, storyRange);
            }
            catch (ArgumentException ex)
            {
                // A pattern Word can't read is skipped.
                loggerService.LogDebug(ex);
            }
        }

        private void SearchOne(string findPattern, int resultRow, int findRow, string[,] formatPatterns, int maxMatches, Word.Range storyRange)
        {
            bool isCleanup = FunctionChooser != null && FunctionChooser == CheckTypes.Cleanup;
            bool replaceNow = isCleanup || (FunctionChooser != null && FunctionChooser == CheckTypes.AutoFix);
            int row = isCleanup ? findRow : resultRow;
            string replacement = oStyle.FindReplace.GetUpperBound(1) >= 1 ? oStyle.FindReplace[findRow, 1] ?? string.Empty : string.Empty;
            bool matchCase = oStyle.FindReplace.GetUpperBound(1) >= 3 && oStyle.FindReplace[findRow, 3] == "1";
            bool replace = replaceNow && replacement.Length > 0 && replacement != "paraMark";

            int end = storyRange.End;
            var rng = storyRange.Duplicate;
            rng.SetRange(Math.Max(storyRange.Start, docRange?.Start ?? storyRange.Start), Math.Min(end, docRange?.End ?? end));
            int limit = rng.End;
            rng.Find.ClearFormatting();
            rng.Find.Text = findPattern;
            rng.Find.MatchWildcards = searchWild;
            rng.Find.MatchCase = matchCase;
            rng.Find.Forward = true;
            rng.Find.Wrap = Word.WdFindWrap.wdFindStop;
            int found = arrMainMatches != null && row <= arrMainMatches.GetUpperBound(0) ? Enumerable.Range(0, arrMainMatches.GetLength(1)).Count(k => arrMainMatches[row, k] != null) : 0;
            int lastStart = -1;
            while (rng.Find.Execute())
            {
                if (rng.Start <= lastStart || rng.Start >= limit) break;
                lastStart = rng.Start;
                bool allowed = oSections == null || oSections.IsRangeAllowed(TextBounds.New(rng.Start, rng.End));
                if (allowed && HasFormats(rng, formatPatterns))
                {
                    if (arrCountResults != null && row <= arrCountResults.GetUpperBound(0))
                    {
                        if (arrMainMatches != null && row <= arrMainMatches.GetUpperBound(0) && found < Math.Min(maxMatches, arrMainMatches.GetUpperBound(1) + 1))
                            arrMainMatches[row, found] = rng.Duplicate;
                        found++;
                        if (!isCleanup) arrCountResults[row, 0]++;
                        if (arrStringResults != null && !isCleanup)
                        {
                            arrStringResults[row, 0] = rng.Text;
                            if (arrStringResults.GetUpperBound(1) >= 2)
                            {
                                arrStringResults[row, 1] = replacement;
                                arrStringResults[row, 2] = oStyle.FindReplace[findRow, 0];
                            }
                        }
                    }
                    if (replace)
                    {
                        // Word replaces the hit itself, so its replacement codes (\1, ^45, ^+…) keep
                        // their meaning; the search limit moves by the change in length.
                        int start = rng.Start, before = docTesting.Range().End, length = rng.End - rng.Start;
                        var hit = rng.Duplicate;
                        if (hit.Find.Execute(findPattern, matchCase, false, searchWild, false, false, true, Word.WdFindWrap.wdFindStop, false,
                                replacement, Word.WdReplace.wdReplaceOne))
                        {
                            int delta = docTesting.Range().End - before;
                            limit += delta;
                            rng.SetRange(start, start + length + delta);
                            if (arrCountResults != null && row <= arrCountResults.GetUpperBound(0) && arrCountResults.GetUpperBound(1) >= 3)
                                arrCountResults[row, 3]++;
                        }
                    }
                }
                rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                rng.SetRange(rng.Start, limit);
                if (rng.Start >= limit) break;
            }
        }

        /// <summary>Whether every character of the range has each format the pattern asks for.</summary>
        private static bool HasFormats(Word.Range rng, string[,] formatPatterns)
        {
            if (formatPatterns == null || formatPatterns.GetLength(0) == 0) return true;
            for (int i = 0; i <= formatPatterns.GetUpperBound(0); i++)
            {
                var font = rng.Font;
                bool has;
                switch (formatPatterns[i, 0])
                {
                    case "bold": has = font.Bold == -1 || font.Bold == 1; break;
                    case "italic": has = font.Italic == -1 || font.Italic == 1; break;
                    case "underline": has = font.Underline != Word.WdUnderline.wdUnderlineNone; break;
                    case "superscript": has = font.Superscript == -1 || font.Superscript == 1; break;
                    case "subscript": has = font.Subscript == -1 || font.Subscript == 1; break;
                    case "smallcaps": has = font.SmallCaps == -1 || font.SmallCaps == 1; break;
                    case "allcaps": has = font.AllCaps == -1 || font.AllCaps == 1; break;
                    default: has = true; break;
                }
                if (!has) return false;
            }
            return true;
        }

        /// <summary>
        /// The range cut into runs of like formatting: column 0 a run's text, column 1 its
        /// format marker ("bold", "italic", "bolditalic", "superscript", "subscript", or empty for
        /// plain text).
        /// </summary>
        public string[,] GetCurrentFormat(Word.Range rng)
        {
            var runs = new List<(string Text, string Marker)>();
            if (rng != null && !string.IsNullOrEmpty(rng.Text))
            {
                var sb = new System.Text.StringBuilder();
                string current = null;
                var ch = rng.Duplicate;
                for (int position = rng.Start; position < rng.End; position++)
                {
                    ch.SetRange(position, position + 1);
                    var font = ch.Font;
                    bool bold = font.Bold == -1 || font.Bold == 1, italic = font.Italic == -1 || font.Italic == 1;
                    string marker = font.Superscript == -1 || font.Superscript == 1 ? "superscript"
                        : font.Subscript == -1 || font.Subscript == 1 ? "subscript"
                        : (bold ? "bold" : string.Empty) + (italic ? "italic" : string.Empty);
                    if (current != null && marker != current)
                    {
                        runs.Add((sb.ToString(), current));
                        sb.Clear();
                    }
                    current = marker;
                    sb.Append(ch.Text);
                }
                if (current != null) runs.Add((sb.ToString(), current));
            }
            if (runs.Count == 0) runs.Add((string.Empty, string.Empty));
            var result = new string[runs.Count, 2];
            for (int i = 0; i < runs.Count; i++)
            {
                result[i, 0] = runs[i].Text;
                result[i, 1] = runs[i].Marker;
            }
            return result;
        }

        /// <summary>
        /// Deletes the spaces and tabs before each paragraph mark of the range, counting the
        /// paragraphs changed in <paramref name="iLocations"/>. A failure sets
        /// <paramref name="hitError"/> and leaves the rest of the range as it is.
        /// </summary>
        public void RemoveTrailingSpaces(ref int iLocations, ref bool hitError, Word.Range rng)
        {
            try
            {
                if (FunctionChooser == CheckTypes.Cleanup && docRange != null) rng.SetRange(docRange.Start, docRange.End);
                var text = rng.Text ?? string.Empty;
                int offset = rng.Start;
                // From the end backwards, so the positions of earlier paragraphs stay right.
                var marks = Regex.Matches(text, "[ \t]+(?=\r)").Cast<Match>().Reverse().ToList();
                foreach (var m in marks)
                {
                    var spaces = rng.Duplicate;
                    spaces.SetRange(offset + m.Index, offset + m.Index + m.Length);
                    spaces.Text = string.Empty;
                    iLocations++;
                }
                if (arrCountResults != null && cleanupIndex <= arrCountResults.GetUpperBound(0) && arrCountResults.GetUpperBound(1) >= 3)
                    arrCountResults[cleanupIndex, 3] += marks.Count;
            }
            catch (Exception ex)
            {
                hitError = true;
                loggerService.LogDebug(ex);
            }
        }
    }
}
