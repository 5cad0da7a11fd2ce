using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.Services;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Checks that compare whole paragraphs of one kind: the capitalisation of headings and of table
/// cells, the punctuation and capitals of list items, and the titles of tables and figures.
/// A group's locations are paragraphs: string columns 2 and 3 list the paragraphs of the main
/// and the reverse way.
/// </summary>
public static class ParagraphChecks
{
    private static readonly HashSet<string> MinorWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "a", "an", "the", "and", "or", "but", "nor", "of", "in", "on", "at", "to", "for", "by", "with", "from", "as", "vs", "via", "per",
    };

    /// <summary>How a heading is capitalised: 1 title case, 2 sentence case, 0 can't tell.</summary>
    public static int HeadingCase(string text)
    {
        var words = TextScanner.WordPattern.Matches(TextAdjuster.CleanUpParaText(text)).Cast<Match>().Select(m => m.Value).ToList();
        var later = words.Skip(1).Where(w => !MinorWords.Contains(w) && !w.All(char.IsUpper)).ToList();
        if (later.Count == 0) return 0;
        if (later.All(w => char.IsUpper(w[0]))) return 1;
        if (later.All(w => char.IsLower(w[0]))) return 2;
        return later.Count(w => char.IsUpper(w[0])) * 2 > later.Count ? 1 : 2;
    }

    /// <summary>
    /// One group from paragraphs classified by <paramref name="classify"/> (0 = no class): the
    /// class of most paragraphs is the main way, the others the reverse way.
    /// </summary>
    private static ResultGroup Split(IEnumerable<ScannedParagraph> paragraphs, Func<ScannedParagraph, int> classify, int code)
    {
        var classified = paragraphs.Select(p => (p, c: classify(p))).Where(x => x.c != 0).ToList();
        var classes = classified.GroupBy(x => x.c).OrderByDescending(g => g.Count()).ThenBy(g => g.First().p.Index).ToList();
        if (classes.Count < 2) return null;
        var main = classes[0].Select(x => x.p).ToList();
        var reverse = classes.Skip(1).SelectMany(g => g).Select(x => x.p).OrderBy(p => p.Index).ToList();
        return new ResultGroup
        {
            Main = TextAdjuster.CleanUpParaText(main[0].Text),
            Reverse = TextAdjuster.CleanUpParaText(reverse[0].Text),
            Extra = ResultTable.ParagraphList(main.Select(p => p.Index)),
            Extra2 = ResultTable.ParagraphList(reverse.Select(p => p.Index)),
            MainCount = main.Count,
            ReverseCount = reverse.Count,
            Code = code,
            Preference = classes[0].Key,
            Paragraph = reverse[0].Index,
            MatchCase = true,
            Display = TextAdjuster.CleanUpParaText(reverse[0].Text),
        };
    }

    /// <summary>Headings of one level capitalised two ways (title case and sentence case).</summary>
    public static List<ResultGroup> HeadingCapitalisation(TextScanner scanner) =>
        scanner.Paragraphs.Where(p => SectionParagraphTypes.IsHeading(p.Type))
            .GroupBy(p => p.Type)
            .Select(level => Split(level, p => HeadingCase(p.Text), level.Key))
            .Where(g => g != null).ToList();

    private static int FirstLetterCase(string text)
    {
        var t = TextAdjuster.CleanUpParaText(text);
        var letter = t.FirstOrDefault(char.IsLetter);
        if (letter == default(char)) return 0;
        // Text before the first letter other than spaces, bullets and brackets (e.g. a number) leaves the case untold.
        var lead = t.Substring(0, t.IndexOf(letter));
        if (lead.Any(char.IsDigit)) return 0;
        return char.IsUpper(letter) ? 1 : 2;
    }

    /// <summary>Cells of tables whose text starts with a capital in some and lower case in others.</summary>
    public static List<ResultGroup> TableCapitalisation(TextScanner scanner) =>
        new[] { Split(scanner.Paragraphs.Where(p => p.Type == SectionParagraphTypes.TableCell), p => FirstLetterCase(p.Text), SectionParagraphTypes.TableCell) }
            .Where(g => g != null).ToList();

    /// <summary>Cells of tables ending with different punctuation (counting cells of more than three words).</summary>
    public static List<ResultGroup> TablePunctuation(TextScanner scanner) =>
        new[] { Split(scanner.Paragraphs.Where(p => p.Type == SectionParagraphTypes.TableCell && TextScanner.WordPattern.Matches(p.Text).Count > 3),
                      p => TextAdjuster.GetGatherPunctuationCode(p.Text) + 1, SectionParagraphTypes.TableCell) }
            .Where(g => g != null).ToList();

    /// <summary>The runs of consecutive list items of <paramref name="type"/>.</summary>
    public static List<List<ScannedParagraph>> Lists(TextScanner scanner, int type)
    {
        var result = new List<List<ScannedParagraph>>();
        List<ScannedParagraph> current = null;
        foreach (var p in scanner.Paragraphs)
        {
            if (p.Type == type)
            {
                if (current == null) result.Add(current = new List<ScannedParagraph>());
                current.Add(p);
            }
            else if (p.Type != SectionParagraphTypes.Blank) current = null;
        }
        return result.Where(l => l.Count > 1).ToList();
    }

    /// <summary>
    /// Lists whose items end with different punctuation. The last item is left out, since it
    /// often ends the sentence the list is part of.
    /// </summary>
    public static List<ResultGroup> ListPunctuation(TextScanner scanner, int type) =>
        Lists(scanner, type).Where(l => l.Count > 2)
            .Select(l => Split(l.Take(l.Count - 1), p => TextAdjuster.GetGatherPunctuationCode(p.Text) + 1, type))
            .Where(g => g != null).ToList();

    /// <summary>Lists whose items start with a capital in some and lower case in others.</summary>
    public static List<ResultGroup> ListCapitalisation(TextScanner scanner, int type) =>
        Lists(scanner, type).Select(l => Split(l, p => FirstLetterCase(p.Text), type)).Where(g => g != null).ToList();

    private static readonly Regex Title = new Regex(@"^(Table|Figure|Box|Chart|Exhibit)\s+(\d+)(?:\.(\d+))?\s*([.:\-–—]?)", RegexOptions.Compiled);

    private static IEnumerable<(ScannedParagraph Paragraph, Match Match)> Titles(TextScanner scanner) =>
        scanner.Paragraphs.Where(p => p.Type == SectionParagraphTypes.Caption || p.Type == SectionParagraphTypes.Body)
            .Select(p => (p, m: Title.Match(TextAdjuster.CleanUpParaText(p.Text))))
            .Where(x => x.m.Success && (x.p.Type == SectionParagraphTypes.Caption || x.m.Groups[4].Value.Length > 0));

    /// <summary>Titles of one kind (tables, figures…) written with different separators after the number.</summary>
    public static List<ResultGroup> TitleConsistency(TextScanner scanner) =>
        Titles(scanner).GroupBy(t => t.Match.Groups[1].Value)
            .Select(kind => Split(kind.Select(k => k.Paragraph), p => " .:-–—".IndexOf(Title.Match(TextAdjuster.CleanUpParaText(p.Text)).Groups[4].Value is var s && s.Length > 0 ? s[0] : ' ') + 1, 0))
            .Where(g => g != null).ToList();

    /// <summary>Titles of one kind whose numbers do not run 1, 2, 3… in document order.</summary>
    public static List<ResultGroup> TitleOrder(TextScanner scanner)
    {
        var result = new List<ResultGroup>();
        foreach (var kind in Titles(scanner).GroupBy(t => t.Match.Groups[1].Value))
        {
            int expected = 1;
            foreach (var (paragraph, match) in kind)
            {
                int number = int.Parse(match.Groups[2].Value);
                if (match.Groups[3].Success && match.Groups[3].Value.Length > 0) { continue; }
                if (number != expected)
                {
                    var title = TextAdjuster.CleanUpParaText(paragraph.Text);
                    result.Add(new ResultGroup
                    {
                        Main = title, Reverse = kind.Key + " " + expected, MainCount = 1, Code = expected, Preference = number,
                        Paragraph = paragraph.Index, Extra = ResultTable.ParagraphList(new[] { paragraph.Index }), MatchCase = true, Display = title,
                    });
                }
                expected = number + 1;
            }
        }
        return result;
    }

    private static readonly Regex Mention = new Regex(@"\b(Table|Figure|Box|Chart|Exhibit)\s+(\d+)\b", RegexOptions.Compiled);

    /// <summary>Tables and figures the text refers to ("see Table 3") that have no title.</summary>
    public static List<ResultGroup> MissingTitles(TextScanner scanner)
    {
        var titled = new HashSet<string>(Titles(scanner).Select(t => t.Match.Groups[1].Value + " " + t.Match.Groups[2].Value));
        var titleParagraphs = new HashSet<int>(Titles(scanner).Select(t => t.Paragraph.Index));
        return scanner.Find(Mention, scanner.BodyParagraphs.Where(p => !titleParagraphs.Contains(p.Index)))
            .GroupBy(m => m.Match.Groups[1].Value + " " + m.Match.Groups[2].Value)
            .Where(g => !titled.Contains(g.Key))
            .Select(g => new ResultGroup
            {
                Main = g.Key, MainCount = g.Count(), Paragraph = g.First().Paragraph.Index,
                Extra = ResultTable.ParagraphList(g.Select(m => m.Paragraph.Index)), MatchCase = true, Display = g.Key,
            }).ToList();
    }
}
