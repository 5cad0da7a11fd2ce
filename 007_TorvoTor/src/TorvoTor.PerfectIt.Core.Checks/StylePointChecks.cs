using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.DataTypes.Configuration;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// The style points: ways of writing numbers, dashes and symbols that a document should keep to
/// one way. Each occurrence written the way the document uses less is a group; its code (count
/// column 2) is the style point.
/// </summary>
public static class StylePointChecks
{
    private sealed class Point
    {
        public StyleTypes Type;
        public Regex First;
        public Regex Second;
        public System.Func<string, string> ToFirst;
        public System.Func<string, string> ToSecond;
    }

    private static readonly Point[] Points =
    {
        new Point
        {
            Type = StyleTypes.ThousandSeparator,
            First = new Regex(@"(?<![\d.,])\d{1,3}(?:,\d{3})+(?![\d,]|\.\d)"),
            Second = new Regex(@"(?<![\d.,])\d{5,}(?![\d.,])"),
            ToFirst = s => long.Parse(s).ToString("N0", System.Globalization.CultureInfo.InvariantCulture),
            ToSecond = s => s.Replace(",", string.Empty),
        },
        new Point
        {
            Type = StyleTypes.Percentages,
            First = new Regex(@"(?<=\d)\s?%"),
            Second = new Regex(@"(?<=\d)\s(?:per cent|percent)\b"),
            ToFirst = s => "%",
            ToSecond = s => " per cent",
        },
        new Point
        {
            Type = StyleTypes.Decimals,
            First = new Regex(@"(?<![\d.])0\.\d+"),
            Second = new Regex(@"(?<![\d.\w])\.\d+"),
            ToFirst = s => "0" + s,
            ToSecond = s => s.Substring(1),
        },
        new Point
        {
            Type = StyleTypes.ConvertHyphenToEnDash,
            First = new Regex(@"(?<=\d)–(?=\d)"),
            Second = new Regex(@"(?<=\b\d{1,4})-(?=\d{1,4}\b)"),
            ToFirst = s => "–",
            ToSecond = s => "-",
        },
        new Point
        {
            Type = StyleTypes.SpacingAroundDashes,
            First = new Regex(@"(?<=\p{L}) [–—] (?=\p{L})"),
            Second = new Regex(@"(?<=\p{L})[–—](?=\p{L})"),
            ToFirst = s => " " + s.Trim() + " ",
            ToSecond = s => s.Trim(),
        },
    };

    /// <summary>
    /// The style points over the given paragraphs. <paramref name="only"/> limits them to some
    /// points (the dash checks use one point each). <paramref name="firstPreferred"/> is the
    /// style's choice between a point's two forms (the first form, as the dash spacing's
    /// "Spaced en dash"); without it the form used more wins.
    /// </summary>
    public static List<ResultGroup> Run(TextScanner scanner, bool? firstPreferred, params StyleTypes[] only)
    {
        var result = new List<ResultGroup>();
        foreach (var point in Points.Where(p => only.Length == 0 || only.Contains(p.Type)))
        {
            var first = scanner.Find(point.First, scanner.BodyParagraphs).ToList();
            var second = scanner.Find(point.Second, scanner.BodyParagraphs).ToList();
            if ((first.Count == 0 || second.Count == 0) && firstPreferred == null) continue;
            bool firstWins = firstPreferred ?? first.Count >= second.Count;
            foreach (var (paragraph, match) in firstWins ? second : first)
            {
                result.Add(new ResultGroup
                {
                    Main = match.Value,
                    Reverse = firstWins ? point.ToFirst(match.Value) : point.ToSecond(match.Value),
                    MainCount = 1,
                    ReverseCount = firstWins ? first.Count : second.Count,
                    Code = (int)point.Type,
                    Paragraph = paragraph.Index,
                    Extra = ResultTable.ParagraphList(new[] { paragraph.Index }),
                    Extra2 = match.Index.ToString(),
                    MatchCase = true,
                    Display = paragraph.Text.Substring(System.Math.Max(0, match.Index - 20), System.Math.Min(paragraph.Text.Length - System.Math.Max(0, match.Index - 20), match.Length + 40)),
                });
            }
        }
        return result;
    }
}
