using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Checks of words written in more than one form in the same document: hyphenation, compound
/// words, spelling variants, accents, numbers, scripted digits, contractions and doubled words.
/// </summary>
public static class WordFormChecks
{
    /// <summary>Prefixes that make compound words (co-operate, non-profit…).</summary>
    private static readonly string[] Prefixes =
    {
        "anti", "co", "counter", "cross", "de", "inter", "micro", "mid", "multi", "non", "over", "post", "pre",
        "pro", "re", "self", "semi", "sub", "super", "trans", "ultra", "un", "under",
    };

    private static bool IsPrefix(string part) => Prefixes.Contains(part.ToLowerInvariant());

    /// <summary>
    /// Words written hyphenated in one place and closed up ("email") or open ("e mail") in
    /// another. With <paramref name="compounds"/> only words made with a prefix count (the
    /// compound words check); without it only the others (the hyphenation check).
    /// </summary>
    public static List<ResultGroup> Hyphenation(TextScanner scanner, bool compounds)
    {
        var hyphenated = scanner.Words.Where(w => w.Word.Value.IndexOf('-') > 0)
            .Where(w => w.Word.Value.Split('-').Length == 2 && IsPrefix(w.Word.Value.Split('-')[0]) == compounds)
            .ToList();
        var keys = new HashSet<string>(hyphenated.Select(w => w.Word.Value.Replace("-", string.Empty).ToLowerInvariant()));
        if (keys.Count == 0) return new List<ResultGroup>();

        var occurrences = hyphenated.Select(w => (w.Word.Value.Replace("-", string.Empty), w.Word.Value, w.Paragraph.Index)).ToList();
        foreach (var (paragraph, word) in scanner.Words)
        {
            if (word.Value.IndexOf('-') < 0 && keys.Contains(word.Value.ToLowerInvariant()))
                occurrences.Add((word.Value, word.Value, paragraph.Index));
        }
        foreach (var paragraph in scanner.Paragraphs)
        {
            var words = TextScanner.WordPattern.Matches(paragraph.Text).Cast<Match>().ToList();
            for (int i = 0; i + 1 < words.Count; i++)
            {
                var between = paragraph.Text.Substring(words[i].Index + words[i].Length, words[i + 1].Index - words[i].Index - words[i].Length);
                if (between != " ") continue;
                var key = (words[i].Value + words[i + 1].Value).ToLowerInvariant();
                if (keys.Contains(key)) occurrences.Add((key, words[i].Value + " " + words[i + 1].Value, paragraph.Index));
            }
        }
        return VariantGrouping.Build(occurrences, false, compounds ? (int)CompoundTypes.Prefix : (int)CompoundTypes.Hyphenated);
    }

    /// <summary>
    /// Words joined by a hyphen with a space beside it ("well - known") that the document also
    /// writes closed ("well-known"): each spaced form is a group, the closed form its reverse.
    /// </summary>
    public static List<ResultGroup> SpacedHyphens(TextScanner scanner)
    {
        var closed = scanner.Words.Where(w => w.Word.Value.IndexOf('-') > 0)
            .GroupBy(w => w.Word.Value, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.Count(), StringComparer.OrdinalIgnoreCase);
        return scanner.Find(new Regex(@"(?<![\p{L}\-])\p{L}+(?: +- *| *- +)\p{L}+(?![\p{L}\-])"))
            .Select(m => (m.Paragraph, m.Match, Closed: Regex.Replace(m.Match.Value, @"\s*-\s*", "-")))
            .Where(m => closed.ContainsKey(m.Closed))
            .GroupBy(m => m.Match.Value, StringComparer.OrdinalIgnoreCase)
            .Select(g => new ResultGroup
            {
                Main = g.First().Match.Value,
                Reverse = g.First().Closed,
                MainCount = g.Count(),
                ReverseCount = closed[g.First().Closed],
                Extra = ResultTable.ParagraphList(g.Select(x => x.Paragraph.Index)),
                Paragraph = g.First().Paragraph.Index,
                MatchCase = true,
                Display = g.First().Match.Value,
            }).ToList();
    }

    /// <summary>
    /// Terms written in italics in one place and upright in another: each italic run of up to
    /// four words is a term, and its occurrences outside the italic runs are upright. The
    /// upright occurrences are the main form, the italic ones the reverse (count column 3 is the
    /// consistency preference, under which the search tells them apart by their italics).
    /// </summary>
    public static List<ResultGroup> Italics(TextScanner scanner)
    {
        var result = new List<ResultGroup>();
        var terms = scanner.ItalicRuns.Select(r => r.Run.Trim(' ', '.', ',', ';', ':', '!', '?', '(', ')', '"', '“', '”', '‘', '’', '\''))
            .Where(t => t.Any(char.IsLetter) && t.Split(' ').Length <= 4).Distinct(StringComparer.OrdinalIgnoreCase);
        foreach (var term in terms)
        {
            var pattern = new Regex(@"(?<![\p{L}\p{N}])" + Regex.Escape(term) + @"(?![\p{L}\p{N}])", RegexOptions.IgnoreCase);
            var italic = scanner.ItalicRuns.SelectMany(r => pattern.Matches(r.Run).Cast<Match>().Select(m => r.Paragraph.Index)).ToList();
            var upright = scanner.Paragraphs.SelectMany(p => Enumerable.Repeat(p.Index, Math.Max(0, pattern.Matches(p.Text).Count - italic.Count(i => i == p.Index)))).ToList();
            if (italic.Count == 0 || upright.Count == 0) continue;
            result.Add(new ResultGroup
            {
                Main = term,
                Reverse = term,
                MainCount = upright.Count,
                ReverseCount = italic.Count,
                Extra = ResultTable.ParagraphList(upright),
                Extra2 = ResultTable.ParagraphList(italic),
                Preference = (int)ItalicsPreferenceTypes.Consistency,
                Paragraph = Math.Min(upright.Min(), italic.Min()),
                Display = term,
            });
        }
        return result;
    }

    /// <summary>The British and American endings a spelling variant differs by.</summary>
    private static readonly (Regex Pattern, string Us)[] VariantEndings =
    {
        (new Regex(@"is(e|ed|es|ing|ation|ations)$", RegexOptions.IgnoreCase), "iz$1"),
        (new Regex(@"ys(e|ed|es|ing)$", RegexOptions.IgnoreCase), "yz$1"),
        (new Regex(@"our(s|ed|ing|ful|ite|ites|able)?$", RegexOptions.IgnoreCase), "or$1"),
        (new Regex(@"([^aeiou])re(s|d)?$", RegexOptions.IgnoreCase), "$1er$2"),
        (new Regex(@"ogue(s)?$", RegexOptions.IgnoreCase), "og$1"),
        (new Regex(@"ll(ed|ing|er|ers)$", RegexOptions.IgnoreCase), "l$1"),
    };

    /// <summary>Words that end in -ise in every spelling (they have no -ize form).</summary>
    private static readonly HashSet<string> IseOnly = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "advise", "arise", "chastise", "comprise", "compromise", "concise", "despise", "devise", "disguise", "enterprise",
        "excise", "exercise", "expertise", "franchise", "improvise", "incise", "merchandise", "noise", "otherwise",
        "paradise", "precise", "premise", "promise", "raise", "revise", "rise", "supervise", "surprise", "televise", "wise",
        "praise", "poise", "cruise", "bruise", "treatise", "vise", "guise", "likewise", "clockwise", "demise",
    };

    private static bool HasIseOnlyStem(string word) =>
        IseOnly.Any(w => word.StartsWith(w.Substring(0, w.Length - 1), StringComparison.OrdinalIgnoreCase) && word.Length <= w.Length + 3);

    /// <summary>The American form of <paramref name="word"/>, or null when it has no variant ending.</summary>
    public static string UsForm(string word)
    {
        if (word.Length < 5 || HasIseOnlyStem(word)) return null;
        foreach (var (pattern, us) in VariantEndings)
        {
            if (pattern.IsMatch(word)) return pattern.Replace(word, us);
        }
        return null;
    }

    /// <summary>
    /// The same word spelt two ways ("organise" and "organize", "colour" and "color"): words
    /// with a variant ending are grouped with every word that equals their other form.
    /// </summary>
    public static List<ResultGroup> SpellingVariants(TextScanner scanner)
    {
        var words = scanner.Words.Select(w => (Word: w.Word.Value, Paragraph: w.Paragraph.Index)).ToList();
        var present = new HashSet<string>(words.Select(w => w.Word), StringComparer.OrdinalIgnoreCase);
        var occurrences = new List<(string, string, int)>();
        foreach (var (word, paragraph) in words)
        {
            var us = UsForm(word);
            if (us != null && present.Contains(us)) occurrences.Add((us.ToLowerInvariant(), word, paragraph));
            else if (us == null && words.Any(o => !o.Word.Equals(word, StringComparison.OrdinalIgnoreCase) && string.Equals(UsForm(o.Word), word, StringComparison.OrdinalIgnoreCase)))
                occurrences.Add((word.ToLowerInvariant(), word, paragraph));
        }
        return VariantGrouping.Build(occurrences, false);
    }

    /// <summary>
    /// Different words following different spelling conventions (-ise in one word, -ize in
    /// another): each word of the convention used less is a group, with its form in the
    /// convention used more as the reverse form.
    /// </summary>
    public static List<ResultGroup> InternationalSpelling(TextScanner scanner)
    {
        var ise = new Regex(@"[^\W\d]{3,}is(e|ed|es|ing|ation|ations)$", RegexOptions.IgnoreCase);
        var ize = new Regex(@"[^\W\d]{3,}iz(e|ed|es|ing|ation|ations)$", RegexOptions.IgnoreCase);
        var uk = scanner.Words.Where(w => ise.IsMatch(w.Word.Value) && !HasIseOnlyStem(w.Word.Value)).ToList();
        var us = scanner.Words.Where(w => ize.IsMatch(w.Word.Value)).ToList();
        if (uk.Count == 0 || us.Count == 0) return new List<ResultGroup>();
        bool ukWins = uk.Count >= us.Count;
        var minority = ukWins ? us : uk;
        return minority.GroupBy(w => w.Word.Value, StringComparer.OrdinalIgnoreCase).Select(g => new ResultGroup
        {
            Main = g.First().Word.Value,
            Reverse = ukWins ? Regex.Replace(g.First().Word.Value, "iz", "is") : UsForm(g.First().Word.Value),
            MainCount = g.Count(),
            Code = ukWins ? 1 : 2,
            Extra = ResultTable.ParagraphList(g.Select(w => w.Paragraph.Index)),
            Paragraph = g.First().Paragraph.Index,
            Display = g.First().Word.Value,
        }).ToList();
    }

    private static string WithoutAccents(string word)
    {
        var sb = new StringBuilder();
        foreach (var c in word.Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sb.Append(c);
        }
        return sb.ToString().Normalize(NormalizationForm.FormC);
    }

    /// <summary>Words written with and without accents ("café" and "cafe").</summary>
    public static List<ResultGroup> Accents(TextScanner scanner)
    {
        var words = scanner.Words.Select(w => (Word: w.Word.Value, Paragraph: w.Paragraph.Index)).ToList();
        var accentedKeys = new HashSet<string>(words.Where(w => WithoutAccents(w.Word) != w.Word).Select(w => WithoutAccents(w.Word).ToLowerInvariant()));
        return VariantGrouping.Build(
            words.Where(w => accentedKeys.Contains(WithoutAccents(w.Word).ToLowerInvariant()))
                 .Select(w => (WithoutAccents(w.Word).ToLowerInvariant(), w.Word, w.Paragraph)), false);
    }

    private static readonly string[] NumberWords = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten" };

    /// <summary>Numbers from one to ten written both in words and in figures ("five" and "5").</summary>
    public static List<ResultGroup> Numbers(TextScanner scanner)
    {
        var figure = new Regex(@"(?<![\d.,:/\-–£$€%])\b([1-9]|10)\b(?![\d.,:/%]\d|\s*%)");
        var occurrences = new List<(string, string, int)>();
        foreach (var (paragraph, word) in scanner.Words)
        {
            var n = Array.IndexOf(NumberWords, word.Value.ToLowerInvariant());
            if (n > 0) occurrences.Add((n.ToString(), word.Value, paragraph.Index));
        }
        foreach (var (paragraph, match) in scanner.Find(figure, scanner.BodyParagraphs))
            occurrences.Add((match.Value, match.Value, paragraph.Index));
        return VariantGrouping.Build(occurrences, false, (int)StyleTypes.Decimals);
    }

    /// <summary>
    /// Terms holding digits written with a superscript or subscript digit in one place and plain
    /// in another ("m²" and "m2"), or against the style's <paramref name="preference"/> (count
    /// column 3). Under the consistency preference the plain uses are the main form and the
    /// scripted ones the reverse; under a choice the uses against it are the main form alone.
    /// </summary>
    public static List<ResultGroup> ScriptedDigits(TextScanner scanner, SuperscriptPreferenceTypes preference)
    {
        var result = new List<ResultGroup>();
        foreach (var term in scanner.ScriptedTerms.Select(t => t.Term).Distinct())
        {
            var pattern = new Regex(@"(?<![\p{L}\p{N}])" + Regex.Escape(term) + @"(?![\p{L}\p{N}])");
            var scripted = scanner.ScriptedTerms.Where(t => t.Term == term).ToList();
            var uses = scripted.Select(t => (t.Paragraph.Index, t.Script)).Concat(scanner.Paragraphs.SelectMany(p =>
                Enumerable.Repeat((Index: p.Index, Script: ' '), Math.Max(0, pattern.Matches(p.Text).Count - scripted.Count(t => t.Paragraph == p))))).ToList();
            bool consistency = preference == SuperscriptPreferenceTypes.Consistency;
            // The script the style's choice asks for; under consistency the plain uses are the main form.
            char wanted = preference == SuperscriptPreferenceTypes.Superscript ? '^' : preference == SuperscriptPreferenceTypes.Subscript ? '_' : ' ';
            var issues = uses.Where(u => consistency ? u.Script == ' ' : u.Script != wanted).Select(u => u.Index).ToList();
            if (issues.Count == 0 || consistency && issues.Count == uses.Count) continue;
            result.Add(new ResultGroup
            {
                Main = term,
                Reverse = consistency ? term : string.Empty,
                MainCount = issues.Count,
                ReverseCount = consistency ? scripted.Count : 0,
                Extra = ResultTable.ParagraphList(issues),
                Extra2 = consistency ? ResultTable.ParagraphList(scripted.Select(t => t.Paragraph.Index)) : string.Empty,
                Preference = (int)preference,
                Paragraph = issues.Min(),
                MatchCase = true,
                Display = term,
            });
        }
        return result;
    }

    /// <summary>The full form of a contraction ("don't" → "do not"), or null.</summary>
    public static string Expand(string word)
    {
        var w = word.Replace('’', '\'').ToLowerInvariant();
        switch (w)
        {
            case "can't": return "cannot";
            case "won't": return "will not";
            case "shan't": return "shall not";
            case "it's": return "it is";
            case "let's": return "let us";
            case "that's": return "that is";
            case "there's": return "there is";
            case "what's": return "what is";
        }
        if (w.EndsWith("n't")) return w.Substring(0, w.Length - 3) + " not";
        if (w.EndsWith("'re")) return w.Substring(0, w.Length - 3) + " are";
        if (w.EndsWith("'ve")) return w.Substring(0, w.Length - 3) + " have";
        if (w.EndsWith("'ll")) return w.Substring(0, w.Length - 3) + " will";
        if (w == "i'm") return "i am";
        return null;
    }

    /// <summary>Contractions used where the same words also stand written out ("don't" and "do not").</summary>
    public static List<ResultGroup> Contractions(TextScanner scanner)
    {
        var occurrences = new List<(string, string, int)>();
        var expansions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var (paragraph, word) in scanner.Words)
        {
            var full = Expand(word.Value);
            if (full == null) continue;
            occurrences.Add((full, word.Value, paragraph.Index));
            expansions.Add(full);
        }
        foreach (var full in expansions)
        {
            foreach (var (paragraph, match) in scanner.Find(new Regex(@"\b" + Regex.Escape(full).Replace(@"\ ", @"\s+") + @"\b", RegexOptions.IgnoreCase)))
                occurrences.Add((full, match.Value, paragraph.Index));
        }
        return VariantGrouping.Build(occurrences, false);
    }

    /// <summary>A word typed twice in a row ("the the").</summary>
    public static List<ResultGroup> DoubledWords(TextScanner scanner)
    {
        var doubled = new Regex(@"\b(\p{L}+)\s+\1\b", RegexOptions.IgnoreCase);
        return scanner.Find(doubled)
            .Where(m => !m.Match.Groups[1].Value.Equals("had", StringComparison.OrdinalIgnoreCase) && !m.Match.Groups[1].Value.Equals("that", StringComparison.OrdinalIgnoreCase))
            .GroupBy(m => m.Match.Value, StringComparer.OrdinalIgnoreCase)
            .Select(g => new ResultGroup
            {
                Main = g.First().Match.Value,
                Reverse = g.First().Match.Groups[1].Value,
                MainCount = g.Count(),
                Extra = ResultTable.ParagraphList(g.Select(x => x.Paragraph.Index)),
                Paragraph = g.First().Paragraph.Index,
                Display = g.First().Match.Value,
            }).ToList();
    }

    /// <summary>Pairs of words often mistaken for each other.</summary>
    private static readonly (string, string)[] ConfusablePairs =
    {
        ("affect", "effect"), ("complement", "compliment"), ("principal", "principle"), ("stationary", "stationery"),
        ("discreet", "discrete"), ("lose", "loose"), ("council", "counsel"), ("ensure", "insure"), ("farther", "further"),
        ("elicit", "illicit"), ("accept", "except"), ("adverse", "averse"), ("breach", "breech"), ("dependant", "dependent"),
    };

    /// <summary>Both words of a pair often confused used in one document ("affect" and "effect"), for review.</summary>
    public static List<ResultGroup> ConfusedWords(TextScanner scanner)
    {
        var counts = scanner.WordCounts(StringComparer.OrdinalIgnoreCase);
        var result = new List<ResultGroup>();
        foreach (var (a, b) in ConfusablePairs)
        {
            counts.TryGetValue(a, out var ca);
            counts.TryGetValue(b, out var cb);
            if (ca == 0 || cb == 0) continue;
            var (main, reverse, cm, cr) = ca >= cb ? (a, b, ca, cb) : (b, a, cb, ca);
            result.Add(new ResultGroup { Main = main, Reverse = reverse, MainCount = cm, ReverseCount = cr, Display = main + " / " + reverse });
        }
        return result;
    }
}
