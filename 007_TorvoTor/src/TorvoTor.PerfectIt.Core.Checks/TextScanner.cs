using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// The gathered paragraphs as the checks read them: text, type and the words in each.
/// </summary>
public sealed class TextScanner
{
    /// <summary>A word: letters, with inner hyphens and apostrophes.</summary>
    public static readonly Regex WordPattern = new Regex(@"\p{L}[\p{L}\p{M}]*(?:['’\-][\p{L}\p{M}]+)*", RegexOptions.Compiled);

    public TextScanner(GatherData gatherData)
    {
        // Without gathered paragraphs the document text is read, one paragraph per '\r'
        // (paragraph n at index n, as in the gather).
        var strings = gatherData?.arrParagraphStrings
                      ?? (string.IsNullOrEmpty(gatherData?.DocumentText) ? new string[0] : new[] { string.Empty }.Concat(gatherData.DocumentText.Split('\r')).ToArray());
        var types = gatherData?.arrExpectedParaTypes ?? new int[0];
        for (int i = 0; i < strings.Length; i++)
        {
            var text = Services.TextAdjuster.CleanUpParaText(strings[i]);
            int type = i < types.Length ? types[i] : SectionParagraphTypes.Body;
            if (text.Length == 0 && type == SectionParagraphTypes.None) continue;
            Paragraphs.Add(new ScannedParagraph(i, text, type));
            var italics = gatherData?.arrItalicRuns;
            if (italics != null && i < italics.Length && !string.IsNullOrEmpty(italics[i]))
                ItalicRuns.AddRange(italics[i].Split('|').Where(r => r.Trim().Length > 0).Select(r => (Paragraphs[Paragraphs.Count - 1], r)));
            var scripted = gatherData?.arrScriptedTerms;
            if (scripted != null && i < scripted.Length && !string.IsNullOrEmpty(scripted[i]))
                ScriptedTerms.AddRange(scripted[i].Split('|').Where(t => t.Length > 1).Select(t => (Paragraphs[Paragraphs.Count - 1], t.Substring(0, t.Length - 1), t[t.Length - 1])));
        }
    }

    public List<ScannedParagraph> Paragraphs { get; } = new List<ScannedParagraph>();

    /// <summary>The runs of italic text of each paragraph, as gathered for the italics check.</summary>
    public List<(ScannedParagraph Paragraph, string Run)> ItalicRuns { get; } = new List<(ScannedParagraph, string)>();

    /// <summary>The terms of each paragraph with a superscript ('^') or subscript ('_') digit, as gathered for check 42.</summary>
    public List<(ScannedParagraph Paragraph, string Term, char Script)> ScriptedTerms { get; } = new List<(ScannedParagraph, string, char)>();

    /// <summary>The paragraphs of ordinary text (not headings, titles, tables or references).</summary>
    public IEnumerable<ScannedParagraph> BodyParagraphs =>
        Paragraphs.Where(p => p.Type == SectionParagraphTypes.Body || SectionParagraphTypes.IsList(p.Type) || p.Type == SectionParagraphTypes.None);

    /// <summary>Every word of every paragraph, in document order.</summary>
    public IEnumerable<(ScannedParagraph Paragraph, Match Word)> Words =>
        Paragraphs.SelectMany(p => WordPattern.Matches(p.Text).Cast<Match>().Select(m => (p, m)));

    /// <summary>Occurrences of <paramref name="pattern"/> in every paragraph, in document order.</summary>
    public IEnumerable<(ScannedParagraph Paragraph, Match Match)> Find(Regex pattern, IEnumerable<ScannedParagraph> paragraphs = null) =>
        (paragraphs ?? Paragraphs).SelectMany(p => pattern.Matches(p.Text).Cast<Match>().Select(m => (p, m)));

    /// <summary>How often each word occurs, by its exact spelling.</summary>
    public Dictionary<string, int> WordCounts(StringComparer comparer)
    {
        var counts = new Dictionary<string, int>(comparer);
        foreach (var (_, word) in Words)
        {
            counts.TryGetValue(word.Value, out var n);
            counts[word.Value] = n + 1;
        }
        return counts;
    }
}
