/*
 * Splits a Word paragraph into ranges that lie between opening and closing quote marks, using
 * wildcard patterns built once per instance from the style's quote settings. Invoke first tests
 * the paragraph's plain text with a .NET Regex. It then searches the document with Word's Find,
 * either on the paragraph Range or, in selection mode, on the application Selection, and copies
 * the Selection's bounds back into the paragraph. IsNextToLetter rejects candidate marks that
 * touch a letter, and guillemets are tried when the main pattern finds nothing. At the end the
 * paragraph range is reset to its recorded bounds from SectionsData, because the search moves it.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.Styles.DataTypes.Extensions;
using LanguageExt.UnsafeValueAccess;

namespace PerfectIt.Services
{
    public class QuoteFinder
    {
        /// <summary>
        /// Set once in the constructor; when true, every Find in Invoke runs on the application
        /// Selection instead of on the paragraph Range.
        /// </summary>
        private readonly bool isSelectionSearch;
        /// <summary>
        /// The patterns are fixed at construction, while Invoke reads the style's settings again on
        /// each call for its letter checks.
        /// </summary>
        private readonly QuoteMarkSet quoteMarks;
        private readonly StyleDefinition style;
        /// <summary>
        /// Used only through its Selection, and only in selection mode.
        /// </summary>
        private readonly Application wordApplication;
        /// <summary>
        /// Used only to turn the found character positions into the returned ranges.
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// Stores the Word objects and the style, then builds the quote patterns from currentStyle;
        /// an exception while building is traced and rethrown, so no instance exists without
        /// patterns.
        /// </summary>
        public QuoteFinder(Application WordApp, Document doctesting, StyleDefinition currentStyle, bool blnSelectionSearch)
        {
            Logger.TraceEnter($@"Constructor_['{nameof(QuoteFinder)}'_Begin]", null, new[] { nameof(WordApp), nameof(doctesting), nameof(currentStyle), nameof(blnSelectionSearch) }, WordApp, doctesting, currentStyle, blnSelectionSearch); //secureHint
            var ____eetlocal_diagnosticsStopwatchTimestamp = Stopwatch.GetTimestamp();
            try
            {
                wordApplication = WordApp;
                document = doctesting;
                style = currentStyle;
                isSelectionSearch = blnSelectionSearch;
                quoteMarks = CreateQuoteMarkSet(currentStyle);
            }
            catch (Exception ____eetlocal_exception)
            {
                Logger.TraceLeave($@"Constructor_['{nameof(QuoteFinder)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(____eetlocal_exception) }, ____eetlocal_exception); //secureHint
                throw;
            }
            Logger.TraceLeave($@"Constructor_['{nameof(QuoteFinder)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), null, null); //secureHint
        }
        /// <summary>
        /// Static initializers run before any instance constructor, so the constructor above can
        /// already trace through this field.
        /// </summary>
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(QuoteFinder)); // secureHint

        /// <summary>
        /// Reads the one character just outside the range: after its end when before is false, or
        /// before its start when true. To do this it widens that side by one character, reads the
        /// character and narrows the range back, so the range ends where it began. It returns true
        /// for a letter under either the English or the foreign letter test, and callers use that
        /// to reject a mark that touches a word.
        /// </summary>
        private bool IsNextToLetter(Range range, bool before)
        {
            var process = false;
            char character;
            if (!before)
            {
                range.MoveEnd(WdUnits.wdCharacter, 1);
                character = range.Text.Last();
                range.MoveEnd(WdUnits.wdCharacter, -1);
            }
            else
            {
                range.MoveStart(WdUnits.wdCharacter, -1);
                character = range.Text.First();
                range.MoveStart(WdUnits.wdCharacter, 1);
            }

            if (character.IsEnglishLetter()) process = true;
            else if (character.IsForeignLetter()) process = true;
            return process;
        }

        /// <summary>
        /// Builds the wildcard patterns: the opening and closing patterns find the marks, and the
        /// single guillemets are a second try when the main patterns find nothing.
        /// </summary>
        private static QuoteMarkSet CreateQuoteMarkSet(StyleDefinition style)
        {
            // All four strings start empty, and they stay empty when the quotes-off setting is on;
            // Invoke skips its search on that same setting.
            var opening = string.Empty;
            var closing = string.Empty;
            var openingGuillemet = string.Empty;
            var closingGuillemet = string.Empty;
            if (!style.GlobalSettings.GetIgnoreQuotesOff())
            {
                if (style.GlobalSettings.GetIgnoreStraightSingle())
                {
                    // Each enabled setting appends its own bracketed class or character to one
                    // growing string, in this order: straight single, straight double, guillemet,
                    // smart double, smart single; with several settings on, the pieces follow each
                    // other in that order.
                    opening += "[\x2018\x2019\x201A\x201B]";
                    closing += "[\x2018\x2019\x201A\x201B]";
                }

                if (style.GlobalSettings.GetIgnoreStraightDouble())
                {
                    opening += Convert.ToString('\"');
                    closing += Convert.ToString('\"');
                }

                if (style.GlobalSettings.GetIgnoreGuillemet())
                {
                    // The fallback guillemet strings are set only here, so they stay empty unless
                    // the guillemet setting is on, and in that case Invoke skips both guillemet
                    // fallback searches.
                    opening += "[‹›]";
                    closing += "[‹›]";
                    openingGuillemet = "‹";
                    closingGuillemet = "›";
                }

                if (style.GlobalSettings.GetIgnoreSmartDouble())
                {
                    opening += "[\x201C\x201D\x201F]";
                    // The closing class omits U+201F, which only the opening class holds.
                    closing += "[\x201C\x201D]";
                }

                if (style.GlobalSettings.GetIgnoreSmartSingle())
                {
                    opening += "[\x2019]";
                    closing += "[\x2019]";
                }

                // The accumulated text is wrapped as a group followed by a bar; for example, with
                // only the smart single setting on, opening goes from [’] to ([’])|, and with no
                // setting on both strings stay empty.
                opening = string.IsNullOrEmpty(opening) ? string.Empty : "(" + opening + ")|";
                closing = string.IsNullOrEmpty(closing)
                    ? string.Empty
                    : "(" + closing + ")|";

                // With guillemets on, their class appears twice, once inside the group and once
                // after the bar; for example, guillemet plus smart single gives ([‹›][’])|[‹›].
                if (style.GlobalSettings.GetIgnoreGuillemet())
                {
                    opening += "[‹›]";
                    closing += "[‹›]";
                }
            }

            var quoteMarkSet = new QuoteMarkSet { OpeningPattern = opening, ClosingPattern = closing, OpeningGuillemet = openingGuillemet, 
                ClosingGuillemet = closingGuillemet };

            return quoteMarkSet;
        }


        //'''This function splits paragraphs based on quotes.
        //'''Keyword arguments:
        //'''paragraph -- paragraph range object
        //'''sections -- the section data of the document
        //'''paragraphText -- the text of the paragraph to be split
        //'''Output format:
        //'''A list of word range objects.
        public List<Range> Invoke(Range paragraph, SectionsData sections, string paragraphText, ParagraphKey paragraphKey)
        {
            // Entry is traced with every argument and a timestamp; the exit trace records either
            // the returned list or, on any exception, the exception before it is rethrown.
            Logger.TraceEnter($@"Function_['{nameof(Invoke)}'_Begin]", null, new[] { nameof(paragraph), nameof(sections), nameof(paragraphText), nameof(paragraphKey) }, paragraph, sections, paragraphText, paragraphKey); //secureHint
            var ____eetlocal_diagnosticsStopwatchTimestamp = Stopwatch.GetTimestamp();
            try
            {
                // The list stays empty when quotes are off or the regex test fails, so callers
                // always get a list, never null.
                var ranges = new List<Range>();
                if (!style.GlobalSettings.GetIgnoreQuotesOff())
                {
                    // The Regex run on paragraphText only decides whether the Word search runs at
                    // all; the positions used afterwards come from Word's Find on the document.
                    var match =
                        Regex.Match(paragraphText,
                            quoteMarks.OpeningPattern);
                    if (match.Success)
                    {
                        // Find options persist on the Find object between calls, so each one is
                        // set every time; MatchWildcards must be true for the bracket classes and
                        // groups in the patterns to act as wildcards.
                        paragraph.Find.MatchAlefHamza = false;
                        paragraph.Find.MatchCase = false;
                        paragraph.Find.MatchWholeWord = false;
                        paragraph.Find.MatchAllWordForms = false;
                        paragraph.Find.Format = false;
                        paragraph.Find.MatchKashida = false;
                        paragraph.Find.MatchDiacritics = false;
                        paragraph.Find
                            .MatchControl = false;
                        paragraph.Find.MatchSoundsLike = false;
                        paragraph.Find.MatchAllWordForms = false;
                        paragraph.Find.Forward = true;
                        paragraph.Find.MatchWildcards = true;

                        if (isSelectionSearch)
                        {
                            // In selection mode the Selection's Find is the one executed, so it
                            // gets the same options; ClearFormatting drops any formatting criteria
                            // left on it.
                            wordApplication.Selection.Find.ClearFormatting();
                            wordApplication.Selection.Find.MatchAlefHamza = false;
                            wordApplication.Selection.Find.MatchCase = false;
                            wordApplication.Selection.Find.MatchWholeWord = false;
                            wordApplication.Selection.Find.MatchAllWordForms = false;
                            wordApplication.Selection.Find.Format = false;
                            wordApplication.Selection.Find.MatchKashida = false;
                            wordApplication.Selection.Find.MatchDiacritics = false;
                            wordApplication.Selection.Find.MatchControl = false;
                            wordApplication.Selection.Find.MatchSoundsLike = false;
                            wordApplication.Selection.Find.MatchAllWordForms = false;
                            wordApplication.Selection.Find.Forward = true;
                            wordApplication.Selection.Find.MatchWildcards = true;
                        }

                        // At most four quoted ranges come from one paragraph: iCounter is never
                        // read, and each pass either adds one range and moves on or breaks out.
                        for (var iCounter = 0; iCounter <= 3; iCounter++)
                            try
                            {
                                // Zero stands for "not found" for both positions, so a mark at
                                // document position 0 is treated as missing.
                                var lngStart = 0;
                                var lngEnd = 0;
                                // U+2019 is stripped from the opening pattern for the Word search,
                                // so a class of U+2018 U+2019 U+201A U+201B loses U+2019; the
                                // opening search then never matches that character, while the
                                // closing pattern still does.
                                var paragraphTextSQ = quoteMarks.OpeningPattern.Replace("\x2019", string.Empty);
                                if (!isSelectionSearch)
                                {
                                    // A successful Find on a Range narrows that Range to the found
                                    // text, so paragraph.Start is then the position of the opening
                                    // mark.
                                    if (paragraph.Find.Execute(paragraphTextSQ, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing,
                                        Type.Missing))
                                    {
                                        // With a straight-mark setting on, a match containing
                                        // U+2019 or a straight double mark is kept only when no
                                        // letter sits just before it; any other match is kept as
                                        // found.
                                        if (style.GlobalSettings.GetIgnoreStraightSingle() ||
                                            style.GlobalSettings.GetIgnoreStraightDouble())
                                        {
                                            if (!string.IsNullOrEmpty(paragraph.Text))
                                            {
                                                if (paragraph.Text.IndexOf("\x2019") > -1 ||
                                                    paragraph.Text.IndexOf('\"') > -1)
                                                {
                                                    if (!IsNextToLetter(paragraph, true)) lngStart = paragraph.Start;
                                                }
                                                else
                                                {
                                                    lngStart = paragraph.Start;
                                                }
                                            }
                                            else
                                            {
                                                lngStart = paragraph.Start;
                                            }
                                        }
                                        else
                                        {
                                            lngStart = paragraph.Start;
                                        }
                                    }
                                    else
                                    {
                                        // When the main pattern finds nothing, the opening
                                        // guillemet alone is tried, and only if the style enabled
                                        // guillemets.
                                        if (!string.IsNullOrEmpty(quoteMarks.OpeningGuillemet))
                                            if (paragraph.Find.Execute(quoteMarks.OpeningGuillemet, Type.Missing, Type.Missing,
                                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                Type.Missing,
                                                Type.Missing))
                                                lngStart = paragraph.Start;
                                    }
                                }
                                else
                                {
                                    // The Selection is set to the paragraph's current bounds
                                    // before searching, and a successful find is copied back into
                                    // paragraph, so the letter checks read the matched text as
                                    // they do on the Range path.
                                    wordApplication.Selection.SetRange(paragraph.Start, paragraph.End);
                                    if (wordApplication.Selection.Find.Execute(paragraphTextSQ, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing,
                                        Type.Missing))
                                    {
                                        paragraph.SetRange(wordApplication.Selection.Start, wordApplication.Selection.End);
                                        if (style.GlobalSettings.GetIgnoreStraightSingle() ||
                                            style.GlobalSettings.GetIgnoreStraightDouble())
                                        {
                                            if (paragraph.Text.IndexOf("\x2019") > -1 ||
                                                paragraph.Text.IndexOf('\"') > -1)
                                            {
                                                if (!IsNextToLetter(paragraph, true)) lngStart = paragraph.Start;
                                            }
                                            else
                                            {
                                                lngStart = paragraph.Start;
                                            }
                                        }
                                        else
                                        {
                                            lngStart = paragraph.Start;
                                        }
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(quoteMarks.OpeningGuillemet))
                                            if (wordApplication.Selection.Find.Execute(quoteMarks.OpeningGuillemet, Type.Missing, Type.Missing,
                                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                Type.Missing,
                                                Type.Missing))
                                                lngStart = paragraph.Start;
                                    }
                                }

                                // An opening mark found beyond the paragraph's recorded end stops
                                // the loop rather than taking text from the following paragraph.
                                if (lngStart > sections.ParagraphRanges[paragraphKey].End.ValueUnsafe().Value) break;

                                if (lngStart != 0)
                                {
                                    // The closing search starts one character after the opening
                                    // mark and runs to the recorded paragraph end, so the opening
                                    // mark cannot be matched again as the closing one.
                                    paragraph.SetRange(lngStart + 1,
                                        sections.ParagraphRanges[paragraphKey].End.ValueUnsafe().Value);

                                    var paragraphTextEQ = quoteMarks.ClosingPattern;
                                    if (!isSelectionSearch)
                                    {
                                        if (paragraph.Find.Execute(paragraphTextEQ, Type.Missing, Type.Missing,
                                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                            Type.Missing,
                                            Type.Missing))
                                            if (style.GlobalSettings.GetIgnoreStraightSingle() ||
                                                style.GlobalSettings.GetIgnoreStraightDouble() ||
                                                style.GlobalSettings.GetIgnoreSmartSingle())
                                            {
                                                // A closing match is rejected when a letter follows
                                                // it; this uses the same character tests as the
                                                // opening side, with the smart single setting also
                                                // enabling the check.
                                                if (paragraph.Text.IndexOf("\x2019") > -1 ||
                                                    paragraph.Text.IndexOf('\"') > -1 ||
                                                    paragraph.Text.IndexOf('’') > -1)
                                                {
                                                    if (!IsNextToLetter(paragraph, false)) lngEnd = paragraph.Start;
                                                }
                                                else
                                                {
                                                    lngEnd = paragraph.Start;
                                                }
                                            }
                                            else
                                            {
                                                lngEnd = paragraph.Start;
                                            }
                                        else
                                        {
                                            // If the closing pattern finds nothing, the closing
                                            // guillemet alone is tried, only when guillemets are
                                            // enabled.
                                            if (!string.IsNullOrEmpty(quoteMarks.ClosingGuillemet))
                                                if (paragraph.Find.Execute(quoteMarks.ClosingGuillemet, Type.Missing, Type.Missing,
                                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                    Type.Missing, Type.Missing))
                                                    lngEnd = paragraph.Start;
                                        }
                                    }
                                    else
                                    {
                                        // As on the opening side, the Selection is aligned to
                                        // paragraph before searching and a match is copied back
                                        // into paragraph.
                                        wordApplication.Selection.SetRange(paragraph.Start, paragraph.End);
                                        if (wordApplication.Selection.Find.Execute(paragraphTextEQ, Type.Missing, Type.Missing,
                                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                            Type.Missing,
                                            Type.Missing))
                                        {
                                            paragraph.SetRange(wordApplication.Selection.Start, wordApplication.Selection.End);
                                            if (style.GlobalSettings.GetIgnoreStraightSingle() ||
                                                style.GlobalSettings.GetIgnoreStraightDouble() ||
                                                style.GlobalSettings.GetIgnoreSmartSingle())
                                            {
                                                if (paragraph.Text.IndexOf("\x2019") > -1 ||
                                                    paragraph.Text.IndexOf('\"') > -1 ||
                                                    paragraph.Text.IndexOf('’') > -1)
                                                {
                                                    if (!IsNextToLetter(paragraph, false)) lngEnd = paragraph.Start;
                                                }
                                                else
                                                {
                                                    lngEnd =
                                                        paragraph.Start;
                                                }
                                            }
                                            else
                                            {
                                                lngEnd = paragraph.Start;
                                            }
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(quoteMarks.ClosingGuillemet))
                                                if (wordApplication.Selection.Find.Execute(quoteMarks.ClosingGuillemet, Type.Missing, Type.Missing,
                                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                    Type.Missing, Type.Missing))
                                                    lngEnd = paragraph.Start;
                                        }
                                    }

                                    // A closing mark beyond the recorded paragraph end ends the
                                    // search; this pass's opening mark stays unpaired and no range
                                    // is added for it.
                                    if (lngEnd > sections.ParagraphRanges[paragraphKey].End.ValueUnsafe().Value) break;
                                }

                                // Both positions must be set. The stored range runs from the
                                // opening mark's start to the closing mark's start, so it includes
                                // the opening mark but not the closing one; for example, an
                                // opening mark at 120 and a closing mark at 135 give Range(120,
                                // 135), and the next pass searches from 136.
                                if (lngStart > 0 & lngEnd > 0)
                                {
                                    ranges.Add(document.Range(lngStart, lngEnd));
                                    // The next pass starts just after this closing mark, within
                                    // the paragraph's recorded end.
                                    paragraph.SetRange(lngEnd + 1,
                                        sections.ParagraphRanges[paragraphKey].End.ValueUnsafe()
                                            .Value);
                                }
                                else
                                {
                                    // A pass without a complete pair ends the search for this
                                    // paragraph.
                                    break;
                                }
                            }
                            catch (COMException)
                            {
                                // A COM failure in one pass breaks into an attached debugger, if
                                // any, and ends the search.
                                if (Debugger.IsAttached) Debugger.Break();
                                break;
                            }

                        // The search moved and narrowed paragraph, the caller's own Range object,
                        // so it is reset to the recorded bounds before returning.
                        paragraph.Start = sections.ParagraphRanges[paragraphKey].Start.ValueUnsafe().Value;
                        paragraph.End = sections.ParagraphRanges[paragraphKey].End.ValueUnsafe().Value;
                    }
                }

                var result = ranges;
	            Logger.TraceLeave($@"Function_['{nameof(Invoke)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, result); //secureHint
                return result;
            }
            catch (System.Exception ____eetlocal_exception)
            {
                Logger.TraceLeave($@"Function_['{nameof(Invoke)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(____eetlocal_exception) }, ____eetlocal_exception); //secureHint
                throw;
            }
        }
    }
}
