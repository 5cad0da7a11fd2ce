using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Checks that read phrases and sentences: capitalisation of phrases, the comma before the last
/// "and"/"or" of a list, brackets and quotes left open, editorial comments, long sentences and
/// long quotations.
/// </summary>
public static class PhraseChecks
{
    private static readonly HashSet<string> MinorWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "a", "an", "the", "and", "or", "but", "nor", "of", "in", "on", "at", "to", "for", "by", "with", "from", "as", "into", "per", "via",
    };

    private static bool IsCapitalised(string word) => word.Length > 0 && char.IsUpper(word[0]);

    private static bool StartsSentence(string text, int index)
    {
        var before = text.Substring(0, index).TrimEnd();
        return before.Length == 0 || ".!?:\"“(".IndexOf(before[before.Length - 1]) >= 0;
    }

    /// <summary>
    /// Phrases of two or three words written with capitals in one place and in lower case in
    /// another ("Prime Minister" and "prime minister"); occurrences that start a sentence are
    /// not counted, since their capital says nothing.
    /// </summary>
    public static List<ResultGroup> CapitalisationOfPhrases(TextScanner scanner)
    {
        var occurrences = new List<(string Key, string Form, int Paragraph)>();
        foreach (var paragraph in scanner.BodyParagraphs)
        {
            var words = TextScanner.WordPattern.Matches(paragraph.Text).Cast<Match>().ToList();
            for (int length = 2; length <= 3; length++)
            {
                for (int i = 0; i + length <= words.Count; i++)
                {
                    var span = words.Skip(i).Take(length).ToList();
                    bool joined = true;
                    for (int k = 0; k + 1 < span.Count; k++)
                    {
                        var gap = paragraph.Text.Substring(span[k].Index + span[k].Length, span[k + 1].Index - span[k].Index - span[k].Length);
                        if (gap != " ") joined = false;
                    }
                    if (!joined || MinorWords.Contains(span[0].Value) || MinorWords.Contains(span[span.Count - 1].Value)) continue;
                    if (StartsSentence(paragraph.Text, span[0].Index)) continue;
                    bool allCaps = span.Where(w => !MinorWords.Contains(w.Value)).All(w => IsCapitalised(w.Value));
                    bool allLower = span.All(w => !IsCapitalised(w.Value));
                    if (!allCaps && !allLower) continue;
                    var form = paragraph.Text.Substring(span[0].Index, span[span.Count - 1].Index + span[span.Count - 1].Length - span[0].Index);
                    occurrences.Add((form.ToLowerInvariant(), form, paragraph.Index));
                }
            }
        }
        // A key needs a capitalised and a lower-case form; longer phrases are kept over the
        // shorter phrases inside them.
        var groups = VariantGrouping.Build(occurrences, true);
        return groups.Where(g => !groups.Any(o => o != g && o.Main.Length > g.Main.Length
                                                && o.Main.IndexOf(g.Main, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
    }

    private static readonly Regex SerialList = new Regex(
        @"\b[\p{L}\-]+, (?:(?!(?:and|or)\b)[\p{L}\-]+(?: (?!(?:and|or)\b)[\p{L}\-]+){0,2}, )*(?!(?:and|or)\b)[\p{L}\-]+(?: (?!(?:and|or)\b)[\p{L}\-]+){0,2}?(,?) (and|or) [\p{L}\-]+", RegexOptions.Compiled);

    /// <summary>
    /// Lists of three or more items written against the style's <paramref name="preference"/>
    /// for a comma before the last "and"/"or"; with no preference (consistency), lists written
    /// with the comma in one place and without it in another, each list written the way used
    /// less a group. The preferred way is the reverse form (count column 2 holds it).
    /// </summary>
    public static List<ResultGroup> OxfordComma(TextScanner scanner, OxfordCommaPreferenceTypes preference)
    {
        var lists = scanner.Find(SerialList, scanner.BodyParagraphs).ToList();
        var withComma = lists.Where(l => l.Match.Groups[1].Value == ",").ToList();
        var without = lists.Where(l => l.Match.Groups[1].Value != ",").ToList();
        if ((withComma.Count == 0 || without.Count == 0) && preference == OxfordCommaPreferenceTypes.Consistency) return new List<ResultGroup>();
        bool useComma = preference == OxfordCommaPreferenceTypes.Consistency ? withComma.Count >= without.Count : preference == OxfordCommaPreferenceTypes.UseOxfordComma;
        var minority = useComma ? without : withComma;
        return minority.Select(l =>
        {
            var text = l.Match.Value;
            var conj = l.Match.Groups[2];
            var fixedText = useComma
                ? text.Insert(conj.Index - l.Match.Index - 1, ",")
                : text.Remove(l.Match.Groups[1].Index - l.Match.Index, 1);
            return new ResultGroup
            {
                Main = text,
                Reverse = fixedText,
                MainCount = 1,
                ReverseCount = useComma ? withComma.Count : without.Count,
                Code = (int)(useComma ? OxfordCommaPreferenceTypes.UseOxfordComma : OxfordCommaPreferenceTypes.DoNotUseOxfordComma),
                Paragraph = l.Paragraph.Index,
                Extra = ResultTable.ParagraphList(new[] { l.Paragraph.Index }),
                MatchCase = true,
                Display = text,
            };
        }).ToList();
    }

    private static readonly (char Open, char Close)[] Pairs = { ('(', ')'), ('[', ']'), ('{', '}'), ('“', '”') };

    /// <summary>
    /// Paragraphs where a bracket or a quotation mark is opened and not closed (or the reverse).
    /// A group has no replacement form: the fix area describes the issue.
    /// </summary>
    public static List<ResultGroup> OpenBrackets(TextScanner scanner)
    {
        var result = new List<ResultGroup>();
        foreach (var paragraph in scanner.Paragraphs)
        {
            foreach (var (open, close) in Pairs)
            {
                int opened = paragraph.Text.Count(c => c == open), closed = paragraph.Text.Count(c => c == close);
                if (opened == closed) continue;
                var symbol = opened > closed ? open : close;
                result.Add(new ResultGroup
                {
                    Main = symbol.ToString(),
                    MainCount = Math.Abs(opened - closed),
                    Paragraph = paragraph.Index,
                    Extra = ResultTable.ParagraphList(new[] { paragraph.Index }),
                    MatchCase = true,
                    Display = paragraph.Text.Length > 60 ? paragraph.Text.Substring(0, 60) : paragraph.Text,
                });
            }
            if (paragraph.Text.Count(c => c == '"') % 2 == 1)
                result.Add(new ResultGroup { Main = "\"", MainCount = 1, Paragraph = paragraph.Index, MatchCase = true,
                    Extra = ResultTable.ParagraphList(new[] { paragraph.Index }), Display = paragraph.Text });
        }
        return result;
    }

    private static readonly Regex Comments = new Regex(
        @"\[(?:TBC|TBD|TK|TODO|check|citation needed|ref|query|\?+)[^\]]*\]|\b(?:TODO|TBC|TBD|FIXME|XXX+)\b|\?\?+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>Notes left in the text for the author or editor ("[TBC]", "XXX", "??").</summary>
    public static List<ResultGroup> EditorialComments(TextScanner scanner) =>
        scanner.Find(Comments).GroupBy(m => m.Match.Value, StringComparer.OrdinalIgnoreCase).Select(g => new ResultGroup
        {
            Main = g.First().Match.Value,
            MainCount = g.Count(),
            Paragraph = g.First().Paragraph.Index,
            Extra = ResultTable.ParagraphList(g.Select(x => x.Paragraph.Index)),
            MatchCase = true,
            Display = g.First().Match.Value,
        }).ToList();

    private static readonly Regex Sentence = new Regex(@"[^.!?]+(?:[.!?]+[""”’)]*|$)", RegexOptions.Compiled);

    private static int WordCount(string text) => TextScanner.WordPattern.Matches(text).Count;

    /// <summary>Sentences longer than <paramref name="maxWords"/> words.</summary>
    public static List<ResultGroup> LongSentences(TextScanner scanner, int maxWords) =>
        scanner.Find(Sentence, scanner.BodyParagraphs)
            .Select(s => (s.Paragraph, Text: s.Match.Value.Trim()))
            .Where(s => WordCount(s.Text) > maxWords)
            .Select(s => new ResultGroup
            {
                Main = s.Text, MainCount = 1, Code = WordCount(s.Text), Paragraph = s.Paragraph.Index,
                Extra = ResultTable.ParagraphList(new[] { s.Paragraph.Index }), MatchCase = true,
                Display = s.Text.Length > 80 ? s.Text.Substring(0, 80) : s.Text,
            }).ToList();

    private static readonly Regex Quotation = new Regex(@"“[^”]+”|""[^""]+""", RegexOptions.Compiled);

    /// <summary>Quotations longer than <paramref name="maxWords"/> words (candidates to set off as a block).</summary>
    public static List<ResultGroup> LongQuotes(TextScanner scanner, int maxWords) =>
        scanner.Find(Quotation, scanner.BodyParagraphs)
            .Where(q => WordCount(q.Match.Value) > maxWords)
            .Select(q => new ResultGroup
            {
                Main = q.Match.Value, MainCount = 1, Code = WordCount(q.Match.Value), Paragraph = q.Paragraph.Index,
                Extra = ResultTable.ParagraphList(new[] { q.Paragraph.Index }), MatchCase = true,
                Display = q.Match.Value.Length > 80 ? q.Match.Value.Substring(0, 80) : q.Match.Value,
            }).ToList();
}
