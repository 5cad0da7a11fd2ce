using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.Helpers;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// The abbreviation checks. Definitions are read from the text: an abbreviation in brackets
/// after the words whose initials it is made of ("World Health Organization (WHO)").
/// </summary>
public static class AbbreviationChecks
{
    private static readonly Regex Bracketed = new Regex(@"\((\p{Lu}[\p{L}&]*\p{Lu}s?)\)", RegexOptions.Compiled);
    private static readonly Regex Capitals = new Regex(@"(?<![\p{L}\p{N}.])\p{Lu}[\p{Lu}\p{N}&]*\p{Lu}s?(?![\p{L}\p{N}])", RegexOptions.Compiled);
    private static readonly HashSet<string> Linking = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "of", "and", "the", "for", "on", "in", "to", "a", "an", "&",
    };

    private static string Letters(string abbreviation) =>
        new string(abbreviation.TrimEnd('s').Where(char.IsUpper).ToArray());

    /// <summary>The definitions in the document, in document order.</summary>
    public static List<AbbreviationDefinition> Definitions(TextScanner scanner)
    {
        var result = new List<AbbreviationDefinition>();
        foreach (var (paragraph, match) in scanner.Find(Bracketed))
        {
            var abbreviation = match.Groups[1].Value;
            var letters = Letters(abbreviation);
            var before = TextScanner.WordPattern.Matches(paragraph.Text.Substring(0, match.Index)).Cast<Match>().ToList();
            // Walk back over the words before the bracket, matching the abbreviation's letters
            // from the last; linking words ("of", "the") may stand between them. A hyphenated word
            // gives the first letters of its parts ("Know-How" KH) or its own first letter alone
            // ("Co-operation" C).
            int letter = letters.Length - 1, w = before.Count - 1, first = -1;
            while (letter >= 0 && w >= 0)
            {
                var word = before[w].Value;
                var parts = word.Split('-');
                if (parts.Length > 1 && parts.Length <= letter + 1
                    && parts.Select((p, i) => char.ToUpperInvariant(p[0]) == letters[letter - parts.Length + 1 + i]).All(x => x))
                {
                    letter -= parts.Length; first = w; w--;
                }
                else if (char.ToUpperInvariant(word[0]) == letters[letter])
                {
                    letter--; first = w; w--;
                }
                else if (Linking.Contains(word) && first >= 0) w--;
                else break;
            }
            if (letter >= 0 || first < 0) continue;
            var definitionStart = before[first].Index;
            result.Add(new AbbreviationDefinition
            {
                Abbreviation = abbreviation,
                Definition = paragraph.Text.Substring(definitionStart, match.Index - definitionStart).Trim(),
                Paragraph = paragraph.Index,
                Position = (paragraph.Index, match.Index),
                AbbreviationIndex = match.Groups[1].Index,
            });
        }
        return result;
    }

    /// <summary>The uses of <paramref name="abbreviation"/> outside its definitions, in document order.</summary>
    private static List<(int Paragraph, int Index)> Uses(TextScanner scanner, string abbreviation, List<AbbreviationDefinition> definitions)
    {
        var pattern = new Regex(@"(?<![\p{L}\p{N}])" + Regex.Escape(abbreviation) + @"(?![\p{L}\p{N}])");
        return scanner.Find(pattern)
            .Select(m => (m.Paragraph.Index, m.Match.Index))
            .Where(u => !definitions.Any(d => d.Paragraph == u.Item1 && d.AbbreviationIndex == u.Item2))
            .ToList();
    }

    private static ResultGroup Group(string abbreviation, string definition, int count, int paragraph, IEnumerable<int> paragraphs, string reverse = "") =>
        new ResultGroup
        {
            Main = abbreviation, Reverse = reverse, Extra = ResultTable.ParagraphList(paragraphs), Extra2 = definition ?? string.Empty,
            MainCount = count, Paragraph = paragraph, MatchCase = true,
            Display = string.IsNullOrEmpty(definition) ? abbreviation : abbreviation + " (" + definition + ")",
        };

    /// <summary>
    /// Abbreviations defined more than once with the same words. The pane's fix reads them as
    /// its locations (main form: each definition with its bracket), the abbreviation a later
    /// definition becomes (string column 1) and the definition (column 4).
    /// </summary>
    public static List<ResultGroup> DefinedTwice(TextScanner scanner) =>
        Definitions(scanner).GroupBy(d => (d.Abbreviation, d.Definition.ToLowerInvariant()))
            .Where(g => g.Count() > 1)
            .Select(g =>
            {
                var group = Group(g.First().Definition + " (" + g.Key.Abbreviation + ")", g.First().Definition, g.Count(), g.ElementAt(1).Paragraph, g.Select(d => d.Paragraph), g.Key.Abbreviation);
                group.Display = g.First().Definition;
                return group;
            }).ToList();

    /// <summary>Abbreviations defined with different words in different places.</summary>
    public static List<ResultGroup> WithTwoDefinitions(TextScanner scanner) =>
        Definitions(scanner).GroupBy(d => d.Abbreviation)
            .Where(g => g.Select(d => d.Definition.ToLowerInvariant()).Distinct().Count() > 1)
            .Select(g =>
            {
                var forms = g.GroupBy(d => d.Definition.ToLowerInvariant()).OrderByDescending(f => f.Count()).ToList();
                var group = Group(g.Key, forms[0].First().Definition, forms[0].Count(), forms[1].First().Paragraph, g.Select(d => d.Paragraph), forms[1].First().Definition);
                group.ReverseCount = forms.Skip(1).Sum(f => f.Count());
                group.Display = g.Key + ": " + string.Join(" / ", forms.Select(f => f.First().Definition));
                return group;
            }).ToList();

    /// <summary>
    /// Abbreviations used before the place they are defined. The pane lists the uses before the
    /// first definition (main form: the abbreviation), fixed to the definition with its bracket
    /// (reverse form), and that definition as the last line, fixed to the abbreviation alone; its
    /// fix reads the abbreviation from string column 3 and the definition from column 4.
    /// </summary>
    public static List<ResultGroup> UsedBeforeDefinition(TextScanner scanner)
    {
        var definitions = Definitions(scanner);
        var result = new List<ResultGroup>();
        foreach (var first in definitions.GroupBy(d => d.Abbreviation).Select(g => g.First()))
        {
            var early = Uses(scanner, first.Abbreviation, definitions).Where(u => u.CompareTo(first.Position) < 0).ToList();
            if (early.Count == 0) continue;
            var group = Group(first.Abbreviation, first.Abbreviation, early.Count, early[0].Paragraph, early.Select(u => u.Paragraph), first.Definition + " (" + first.Abbreviation + ")");
            group.Display = first.Definition;
            result.Add(group);
        }
        return result;
    }

    /// <summary>Abbreviations (two or more capitals) used without a definition anywhere.</summary>
    public static List<ResultGroup> WithoutDefinitions(TextScanner scanner)
    {
        var defined = new HashSet<string>(Definitions(scanner).Select(d => d.Abbreviation.TrimEnd('s')));
        return scanner.Find(Capitals, scanner.BodyParagraphs)
            .Where(m => !m.Match.Value.AllRomanNumerals())
            .Where(m => !defined.Contains(m.Match.Value.TrimEnd('s')))
            // A paragraph written all in capitals (a shouted heading) holds no abbreviations.
            .Where(m => m.Paragraph.Text.Any(char.IsLower))
            .GroupBy(m => m.Match.Value.TrimEnd('s'))
            .Select(g => Group(g.Key, string.Empty, g.Count(), g.First().Paragraph.Index, g.Select(m => m.Paragraph.Index)))
            .ToList();
    }

    /// <summary>Abbreviations defined but not used anywhere else.</summary>
    public static List<ResultGroup> NotUsed(TextScanner scanner)
    {
        var definitions = Definitions(scanner);
        return definitions.GroupBy(d => d.Abbreviation)
            .Where(g => Uses(scanner, g.Key, definitions).Count == 0)
            .Select(g => Group(g.Key, g.First().Definition, g.Count(), g.First().Paragraph, g.Select(d => d.Paragraph)))
            .ToList();
    }

    /// <summary>Abbreviations defined and then used only once.</summary>
    public static List<ResultGroup> UsedOnlyOnce(TextScanner scanner)
    {
        var definitions = Definitions(scanner);
        return definitions.GroupBy(d => d.Abbreviation)
            .Select(g => (g, uses: Uses(scanner, g.Key, definitions)))
            .Where(x => x.uses.Count == 1)
            .Select(x => Group(x.g.Key, x.g.First().Definition, 1, x.uses[0].Paragraph, new[] { x.uses[0].Paragraph }))
            .ToList();
    }

    private static readonly Regex AbbreviationForms = new Regex(@"(?<![\p{L}.])(?:\p{Lu}\.){2,}|(?<![\p{L}\p{N}])\p{Lu}[\p{L}]*\p{Lu}(?![\p{L}\p{N}])", RegexOptions.Compiled);

    /// <summary>Abbreviations written in two forms ("U.S." and "US", "PhD" and "PHD").</summary>
    public static List<ResultGroup> InTwoForms(TextScanner scanner) =>
        VariantGrouping.Build(
            scanner.Find(AbbreviationForms).Select(m => (new string(m.Match.Value.Where(char.IsLetter).ToArray()).ToUpperInvariant(), m.Match.Value, m.Paragraph.Index)),
            true);

    /// <summary>
    /// The table of abbreviations: every abbreviation the text uses, in alphabetical order, with
    /// its first definition (string column 3; empty where the text defines it nowhere).
    /// </summary>
    public static List<ResultGroup> Table(TextScanner scanner)
    {
        var definitions = Definitions(scanner);
        return scanner.Find(Capitals, scanner.BodyParagraphs)
            .Where(m => !m.Match.Value.AllRomanNumerals() && m.Paragraph.Text.Any(char.IsLower))
            .Select(m => m.Match.Value.TrimEnd('s'))
            .Concat(definitions.Select(d => d.Abbreviation.TrimEnd('s')))
            .Distinct()
            .OrderBy(a => a, StringComparer.OrdinalIgnoreCase)
            .Select(a => Group(a, definitions.Where(d => d.Abbreviation.TrimEnd('s') == a).Select(d => d.Definition).FirstOrDefault() ?? string.Empty,
                Uses(scanner, a, definitions).Count, -1, Enumerable.Empty<int>()))
            .ToList();
    }
}
