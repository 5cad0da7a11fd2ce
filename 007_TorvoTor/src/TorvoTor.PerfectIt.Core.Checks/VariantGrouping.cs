using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Groups the forms found in a document by what they stand for, and makes a result group of
/// every key written in more than one form: the form used most is the main form, the next the
/// reverse form.
/// </summary>
public static class VariantGrouping
{
    /// <summary>
    /// The spelling that stands for a form written in several letter cases: the one used most,
    /// and of equals the one in lower case (a capital may only start a sentence).
    /// </summary>
    private static string Representative(IEnumerable<string> spellings) =>
        spellings.GroupBy(s => s, StringComparer.Ordinal)
            .OrderByDescending(g => g.Count())
            .ThenBy(g => g.Key.Length > 0 && char.IsUpper(g.Key[0]) ? 1 : 0)
            .First().Key;

    public static List<ResultGroup> Build(IEnumerable<(string Key, string Form, int Paragraph)> occurrences, bool matchCase, int code = 0)
    {
        var result = new List<ResultGroup>();
        var comparer = matchCase ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
        foreach (var byKey in occurrences.GroupBy(o => o.Key, StringComparer.OrdinalIgnoreCase))
        {
            var forms = byKey.GroupBy(o => o.Form, comparer)
                .Select(f => (Form: Representative(f.Select(x => x.Form)), Count: f.Count(), Paragraphs: f.Select(x => x.Paragraph).ToList(), First: f.Min(x => x.Paragraph)))
                .OrderByDescending(f => f.Count).ThenBy(f => f.First).ToList();
            if (forms.Count < 2) continue;
            var main = forms[0];
            var reverse = forms[1];
            result.Add(new ResultGroup
            {
                Main = main.Form,
                Reverse = reverse.Form,
                MainCount = main.Count,
                ReverseCount = forms.Skip(1).Sum(f => f.Count),
                Extra = ResultTable.ParagraphList(main.Paragraphs),
                Extra2 = ResultTable.ParagraphList(forms.Skip(1).SelectMany(f => f.Paragraphs)),
                Display = main.Form + " / " + string.Join(" / ", forms.Skip(1).Select(f => f.Form)),
                Code = code,
                MatchCase = matchCase,
                Paragraph = main.First,
            });
        }
        return result.OrderBy(g => g.Paragraph).ToList();
    }
}
