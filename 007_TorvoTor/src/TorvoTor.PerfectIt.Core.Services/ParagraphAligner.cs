using System;
using LanguageExt;
using TorvoTor.PerfectIt.Core.Gather.Alignment;

namespace TorvoTor.PerfectIt.Core.Services;

/// <summary>
/// Pairs the paragraphs the fast gather read with the paragraphs the Word host shows. Paragraphs
/// pair by their cleaned text, in order; a host paragraph with no partner within a few gathered
/// paragraphs keeps its own data and an index of -1 (nothing gathered to copy from).
/// </summary>
public sealed class ParagraphAligner
{
    private const int LookAhead = 8;

    private static string Key(string text) => (text ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();

    public Seq<ParagraphAlignment> Align(Seq<ParagraphAlignment> gathered, Seq<ParagraphAlignment> host)
    {
        var g = gathered.ToArray();
        var h = host.ToArray();
        var result = new System.Collections.Generic.List<ParagraphAlignment>();
        int j = 0;
        // Slot 0 of both lists is the blank before the first paragraph.
        if (h.Length > 0)
        {
            result.Add(g.Length > 0 && Key(g[0].text).Length == 0 ? h[0].WithIndex(g[0].originalIndex) : h[0].WithIndex(-1));
            if (g.Length > 0 && Key(g[0].text).Length == 0) j = 1;
        }
        for (int i = 1; i < h.Length; i++)
        {
            var key = Key(h[i].text);
            int found = -1;
            for (int k = j; k < Math.Min(g.Length, j + LookAhead); k++)
            {
                if (Key(g[k].text) == key) { found = k; break; }
            }
            if (found < 0)
            {
                result.Add(h[i].WithIndex(-1));
                continue;
            }
            var match = g[found];
            result.Add(new ParagraphAlignment(match.expectedParagraphType, h[i].vstoStyleWordCount,
                string.IsNullOrEmpty(match.firstWord) ? h[i].firstWord : match.firstWord, h[i].text, h[i].simpleWordCount, match.originalIndex));
            j = found + 1;
        }
        return result.ToSeq();
    }
}
