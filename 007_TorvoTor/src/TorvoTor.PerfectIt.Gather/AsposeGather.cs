/*
 * Turns a document loaded through Aspose.Words into parallel per-paragraph arrays, with paragraph
 * k stored at index k. RunGather visits every paragraph once in order. For each one it cleans the
 * text, classifies it with ParagraphType, strips any typed list label with WithoutLabel and fills
 * the arrays. Two flags carried through the loop mark paragraphs that follow a references heading
 * or an abstract heading. RemoveRevisions can be called first, so that the text read is the
 * accepted text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.Spelling;

namespace TorvoTor.PerfectIt.Gather;

/// <summary>
/// The fast gather: reads every paragraph of a document held by the document library (text and
/// paragraph style) and fills the per-paragraph gather arrays – text, first words, word counts,
/// paragraph type (see <see cref="SectionParagraphTypes"/>), list and punctuation codes,
/// abstract and reference flags. Slot 0 of each array is the blank before the first paragraph.
/// </summary>
public sealed class AsposeGather
{
    private readonly ISpellingService spellingService;
    private readonly ILoggerService logger;

    public AsposeGather(ISpellingService spellingService, ILoggerService logger)
    {
        this.spellingService = spellingService;
        this.logger = logger;
    }

    /// <summary>Accepts the tracked changes, so the gather reads the text as it will stand.</summary>
    public void RemoveRevisions(Aspose.Words.Document document) => document?.AcceptAllRevisions();

    /// <summary>
    /// Matches style names such as "Heading 2" or "heading2" in any case. Group 1 is the level
    /// digit, which ParagraphType returns directly as the type.
    /// </summary>
    private static readonly Regex HeadingStyle = new Regex(@"^heading\s*([1-6])$", RegexOptions.IgnoreCase);
    /// <summary>
    /// A bullet glyph, hyphen, dash or asterisk at the start, followed by whitespace, as in "•
    /// Apples" or "- Apples". WithoutLabel uses the same pattern to strip the label.
    /// </summary>
    private static readonly Regex BulletText = new Regex(@"^\s*[•●▪◦‣\-–*]\s+");
    /// <summary>
    /// A number, a single letter or a run of i, v and x, with an optional "(" before it and a "."
    /// or ")" plus whitespace after it. "3. ", "(b) " and "iv) " all match.
    /// </summary>
    private static readonly Regex NumberText = new Regex(@"^\s*(?:\(?\d+[.)]|\(?[a-z][.)]|\(?[ivx]+[.)])\s+", RegexOptions.IgnoreCase);
    /// <summary>
    /// Caption text such as "Figure 3.2: Sales" or "Table 4 – Costs". The match is case-sensitive,
    /// so "table 4:" does not count.
    /// </summary>
    private static readonly Regex TitleText = new Regex(@"^(Table|Figure|Box|Chart|Exhibit)\s+\d+(\.\d+)?\s*[.:\-–—]", RegexOptions.Compiled);
    /// <summary>
    /// Must match the whole cleaned text in any case, so "References" opens a references section
    /// but "5 References" does not.
    /// </summary>
    private static readonly Regex ReferencesHeading = new Regex(@"^(references|bibliography|works cited|sources)$", RegexOptions.IgnoreCase);

    /// <summary>The paragraph type of a paragraph, from its style and its text.</summary>
    public static int ParagraphType(string styleName, string text)
    {
        // A null style name becomes empty, so the style tests below fail and only the text tests
        // can match.
        var style = (styleName ?? string.Empty).Trim();
        // Empty text is Blank whatever its style.
        if (text.Length == 0) return SectionParagraphTypes.Blank;
        var heading = HeadingStyle.Match(style);
        if (heading.Success) return int.Parse(heading.Groups[1].Value);
        if (style.Equals("Title", StringComparison.OrdinalIgnoreCase)) return SectionParagraphTypes.Heading1;
        // Tests run in priority order and the first match wins. A "Table Grid" paragraph reading
        // "Table 2: Results" is a Caption, because the caption test comes before the Table-style
        // test.
        if (style.Equals("Caption", StringComparison.OrdinalIgnoreCase) || TitleText.IsMatch(text)) return SectionParagraphTypes.Caption;
        if (style.StartsWith("Bibliography", StringComparison.OrdinalIgnoreCase)) return SectionParagraphTypes.Reference;
        if (style.StartsWith("Table", StringComparison.OrdinalIgnoreCase)) return SectionParagraphTypes.TableCell;
        // Either the list style or a typed label is enough, so a plainly styled "- Apples" is a
        // Bullet and "1. Apples" is a NumberedList.
        if (style.StartsWith("List Bullet", StringComparison.OrdinalIgnoreCase) || BulletText.IsMatch(text)) return SectionParagraphTypes.Bullet;
        if (style.StartsWith("List Number", StringComparison.OrdinalIgnoreCase) || NumberText.IsMatch(text)) return SectionParagraphTypes.NumberedList;
        return SectionParagraphTypes.Body;
    }

    /// <summary>The text of a list item without its typed label ("• ", "1. ").</summary>
    private static string WithoutLabel(string text, int type) =>
        type == SectionParagraphTypes.Bullet ? BulletText.Replace(text, string.Empty)
        : type == SectionParagraphTypes.NumberedList ? NumberText.Replace(text, string.Empty)
        : text;

    /// <summary>Gathers the paragraphs of <paramref name="document"/>.</summary>
    public GatherData RunGather(Aspose.Words.Document document, GatherOptions options, IProgressUpdateService progress)
    {
        // A deep search collects every paragraph node under the document in document order,
        // including paragraphs inside tables.
        var paragraphs = document.GetChildNodes(Aspose.Words.NodeType.Paragraph, true).Cast<Aspose.Words.Paragraph>().ToList();
        // One extra slot lets paragraph k, counting from 1, sit at index k. For an empty document
        // n is 1 and the loop never runs.
        int n = paragraphs.Count + 1;
        var data = new GatherData
        {
            arrParagraphStrings = new string[n],
            arrStrFirstWordsSplit = new string[n],
            arrStrUcaseFirstWordsSplit = new string[n],
            arrStrFirstForBullets = new string[n],
            arrStringFontName = new string[n],
            arrExpectedParaTypes = new int[n + 1],
            WordCountInEachParaFromSplit = new int[n],
            arrIntRangeCountWords = new int[n],
            arrIntSignsOfReference = new int[n],
            arrIsAbstract = new bool[n],
            arrFigurePoints = new int[n + 1],
            arrSimpleHeadingCase = new int[n],
            arrHeaderNumbers = new int[n],
            arrOutsideBorder = new bool[n],
            arrLngInABorder = new int[n],
            arrBorderColour = new bool[n],
            arrLngParaStop = new int[n],
            arrLngParaTableCell = new int[n],
            arrBlnBoldBullet = new bool[n],
            arrParaPunctuationCode = new int[n],
            arrLngTypeOfCharacter = new int[n],
            arrBlnNumbersInTable = new bool[n],
            arrColumnNumber = new int[n],
            arrRowNumber = new int[n],
            arrPlaceInTable = new int[n],
            arrBlnColouredCell = new bool[n],
            arrTrackGraphics = new int[n],
            arrLngRangeEnd = new int[n],
            arrTableNoAndHeading = new int[n, 2],
        };
        // Slot 0 of the text arrays holds empty strings, not null, to match the blank it stands
        // for.
        data.arrParagraphStrings[0] = string.Empty;
        data.arrStrFirstWordsSplit[0] = string.Empty;
        data.arrStrUcaseFirstWordsSplit[0] = string.Empty;

        var references = new List<string>();
        // These flags carry from one paragraph to the next until the next heading resets them.
        bool inReferences = false, inAbstract = false;
        // Running total of the raw paragraph lengths, which gives each paragraph's end offset.
        int end = 0;
        for (int i = 1; i < n; i++)
        {
            var paragraph = paragraphs[i - 1];
            var raw = paragraph.GetText();
            // The regexes and the word split below see the cleaned text, while the end offsets
            // count the raw text.
            var text = TextAdjuster.CleanUpParaText(raw);
            int type = ParagraphType(paragraph.ParagraphFormat.StyleName, text);
            if (SectionParagraphTypes.IsHeading(type))
            {
                // Every heading decides the section again. A references heading turns the flag on
                // and any other heading turns it off; an "Abstract" heading controls inAbstract
                // the same way.
                inReferences = ReferencesHeading.IsMatch(text);
                inAbstract = text.Equals("Abstract", StringComparison.OrdinalIgnoreCase);
            }
            else if (inReferences && type != SectionParagraphTypes.Blank)
            {
                // Non-blank paragraphs under a references heading become references whatever their
                // own type, so a numbered entry "1. Smith" is a Reference here.
                type = SectionParagraphTypes.Reference;
            }

            // Splitting with null separators splits on whitespace, and empty entries are dropped,
            // so a double space does not add a word.
            var words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var first = TextAdjuster.GetStrFirstWordFromSplit(words);
            // List items lose their typed label; every other type keeps its text unchanged.
            var item = WithoutLabel(text, type);

            data.arrParagraphStrings[i] = text;
            data.arrExpectedParaTypes[i] = type;
            data.arrStrFirstWordsSplit[i] = first;
            data.arrStrUcaseFirstWordsSplit[i] = first.ToUpperInvariant();
            // For "1. Apples are red" this first word is taken from "Apples are red", not from the
            // labelled text.
            data.arrStrFirstForBullets[i] = TextAdjuster.GetStrFirstWordFromSplit(item.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            data.WordCountInEachParaFromSplit[i] = words.Length;
            data.arrIntRangeCountWords[i] = words.Length;
            // The punctuation code is taken from the text without its label.
            data.arrParaPunctuationCode[i] = TextAdjuster.GetGatherPunctuationCode(item);
            // The label is the text minus the label-free text, so "(b) pears" passes "(b) " to the
            // classifier. A list-styled paragraph with no typed label passes an empty string, and
            // non-list paragraphs get 0.
            data.arrLngTypeOfCharacter[i] = SectionParagraphTypes.IsList(type) ? GatherMethods.fnClassifyListType(text.Substring(0, text.Length - item.Length)) : 0;
            // True only for non-heading, non-blank paragraphs after an "Abstract" heading, until
            // the next heading.
            data.arrIsAbstract[i] = inAbstract && !SectionParagraphTypes.IsHeading(type) && type != SectionParagraphTypes.Blank;
            data.arrIntSignsOfReference[i] = type == SectionParagraphTypes.Reference ? 1 : 0;
            data.arrSimpleHeadingCase[i] = SectionParagraphTypes.IsHeading(type) ? Core.Checks.ParagraphChecks.HeadingCase(text) : 0;
            data.arrFigurePoints[i] = words.Length;
            end += raw.Length;
            // Raw lengths of 6 and 11 give ends of 6 and 17.
            data.arrLngRangeEnd[i] = end;
            if (type == SectionParagraphTypes.Reference) references.Add(text);
            // List items also copy their punctuation code into the paragraph-stop array.
            if (SectionParagraphTypes.IsList(type)) data.arrLngParaStop[i] = data.arrParaPunctuationCode[i];

            // Progress is reported every 50 paragraphs, not after each one.
            if (i % 50 == 0) progress?.TrackProgress(i, n, 20, 0);
        }

        // The cleaned paragraphs are joined with "\r" and a closing "\r" is added, so "A" and "B"
        // give "A\rB\r". An empty document gives a single "\r".
        data.DocumentText = string.Join("\r", data.arrParagraphStrings.Skip(1)) + "\r";
        // Each reference has a pipe on both sides, as in "|R1|R2|". The value is empty when there
        // are no references.
        data.DelimitedTextOfRefs = references.Count == 0 ? string.Empty : "|" + string.Join("|", references) + "|";
        data.FootnoteAndEndnoteText = string.Empty;
        logger?.LogDebug($"Gathered {n - 1} paragraph(s)");
        return data;
    }
}
