using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// The style's own terms for a check (its find/replace table: find, replace, instructions,
/// match case "1"/"0", never find "1"/"0"): every term the document holds is a group, the found
/// text as main form and the style's replacement as reverse form; count column 2 is -1, which
/// marks a group as the style's own. Terms marked "never find" take found groups of the same
/// text out of a check's results.
/// </summary>
public static class StyleTermChecks
{
    public const int StyleTermCode = -1;

    private static string Cell(string[,] table, int row, int column) =>
        table != null && column <= table.GetUpperBound(1) ? table[row, column] ?? string.Empty : string.Empty;

    /// <summary>The rows of the style's find/replace table.</summary>
    public static IEnumerable<(string Find, string Replace, string Instructions, bool MatchCase, bool NeverFind)> Terms(StyleResults style)
    {
        var table = style?.FindReplace;
        if (table == null) yield break;
        for (int r = 0; r <= table.GetUpperBound(0); r++)
        {
            var find = Cell(table, r, 0);
            if (find.Length == 0) continue;
            yield return (find, Cell(table, r, 1), Cell(table, r, 2), Cell(table, r, 3) == "1", Cell(table, r, 4) == "1");
        }
    }

    /// <summary>
    /// A Word wildcard pattern as a .NET regex: ? one character, * any run, @ one or more of the
    /// previous, {n,m} counts, &lt; and &gt; word starts and ends, [!…] negated sets, \( \) plain
    /// brackets, ^-codes, and "a|b" alternatives as style patterns write them.
    /// </summary>
    public static string WildcardToRegex(string pattern)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < pattern.Length; i++)
        {
            char c = pattern[i];
            switch (c)
            {
                case '?': sb.Append('.'); break;
                case '*': sb.Append(".*?"); break;
                case '@': sb.Append('+'); break;
                case '<': sb.Append(@"\b(?=\w)"); break;
                case '>': sb.Append(@"\b(?<=\w)"); break;
                case '(':
                case ')':
                case '|':
                case '{':
                case '}': sb.Append(c); break;
                case '[':
                    int end = pattern.IndexOf(']', i + 1);
                    if (end < 0) { sb.Append(@"\["); break; }
                    var set = pattern.Substring(i + 1, end - i - 1);
                    sb.Append('[').Append(set.StartsWith("!") ? "^" + set.Substring(1) : set).Append(']');
                    i = end;
                    break;
                case '\\':
                    if (i + 1 < pattern.Length) { sb.Append(Regex.Escape(pattern[++i].ToString())); }
                    else sb.Append(@"\\");
                    break;
                case '^':
                    // Word's special characters: ^p paragraph mark, ^t tab, ^s non-breaking space,
                    // ^# a digit, ^$ a letter, ^nnn the character with that code.
                    if (i + 1 < pattern.Length)
                    {
                        char s = pattern[++i];
                        if (char.IsDigit(s))
                        {
                            int j = i;
                            while (j < pattern.Length && char.IsDigit(pattern[j]) && j - i < 5) j++;
                            sb.Append(Regex.Escape(((char)int.Parse(pattern.Substring(i, j - i))).ToString()));
                            i = j - 1;
                        }
                        else
                        {
                            sb.Append(s == 'p' ? @"\r" : s == 't' ? @"\t" : s == 's' ? @"\u00A0" : s == '#' ? @"\d" : s == '$' ? @"\p{L}" : Regex.Escape(s.ToString()));
                        }
                    }
                    break;
                default: sb.Append(Regex.Escape(c.ToString())); break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// The style's terms found in the document. With <paramref name="wildcards"/> the find texts
    /// are Word wildcard patterns; otherwise they are words or phrases matched whole.
    /// </summary>
    public static List<ResultGroup> Find(TextScanner scanner, StyleResults style, bool wildcards)
    {
        var result = new List<ResultGroup>();
        foreach (var term in Terms(style).Where(t => !t.NeverFind))
        {
            Regex pattern;
            try
            {
                var body = wildcards ? WildcardToRegex(term.Find) : Regex.Escape(term.Find);
                pattern = new Regex(wildcards ? body : @"(?<![\p{L}\p{N}])" + body + @"(?![\p{L}\p{N}])",
                    term.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                continue;
            }
            var found = scanner.Find(pattern).Where(m => m.Match.Length > 0).ToList();
            if (found.Count == 0) continue;
            foreach (var form in found.GroupBy(m => m.Match.Value, term.MatchCase ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase))
            {
                var sample = form.First().Match;
                result.Add(new ResultGroup
                {
                    Main = sample.Value,
                    Reverse = wildcards ? pattern.Replace(sample.Value, term.Replace.Replace(@"\", "$")) : term.Replace,
                    Extra = ResultTable.ParagraphList(form.Select(m => m.Paragraph.Index)),
                    Extra2 = term.Instructions,
                    MainCount = form.Count(),
                    Code = StyleTermCode,
                    Paragraph = form.First().Paragraph.Index,
                    MatchCase = term.MatchCase,
                    Display = sample.Value + (term.Replace.Length > 0 ? " → " + term.Replace : string.Empty),
                });
            }
        }
        return result;
    }

    /// <summary>
    /// The groups of a check with the style applied: the style's terms first, then the found
    /// groups that no term covers and no "never find" term rules out.
    /// </summary>
    public static List<ResultGroup> Apply(TextScanner scanner, StyleResults style, List<ResultGroup> found)
    {
        var terms = Terms(style).ToList();
        var own = Find(scanner, style, false);
        bool Covered(ResultGroup g) => terms.Any(t =>
            string.Equals(t.Find, g.Main, StringComparison.OrdinalIgnoreCase) || string.Equals(t.Find, g.Reverse, StringComparison.OrdinalIgnoreCase)
            || string.Equals(t.Replace, g.Main, StringComparison.OrdinalIgnoreCase) || string.Equals(t.Replace, g.Reverse, StringComparison.OrdinalIgnoreCase));
        return own.Concat(found.Where(g => !Covered(g))).ToList();
    }
}
