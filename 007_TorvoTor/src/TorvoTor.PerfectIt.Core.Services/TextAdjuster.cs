using System;
using System.Linq;
using System.Text;

namespace TorvoTor.PerfectIt.Core.Services;

/// <summary>
/// Text clean-up shared by the gather, the checks and the result lists: paragraph text without
/// Word's control marks, first words, end punctuation and the context text shown in lists.
/// </summary>
public static class TextAdjuster
{
    /// <summary>The characters that end a sentence or a list item.</summary>
    private const string EndPunctuation = ".,;:!?";

    /// <summary>
    /// The text of a paragraph as the checks read it: without the paragraph mark, cell marks,
    /// field and object marks and other control characters; tabs, line breaks and non-breaking
    /// spaces become spaces. With <paramref name="trim"/> the result is also trimmed.
    /// </summary>
    public static string CleanUpParaText(string text, bool trim = true)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;
        var sb = new StringBuilder(text.Length);
        foreach (var c in text)
        {
            if (c == '\t' || c == '\v' || c == '\u00A0' || c == '\n') sb.Append(' ');
            else if (c == '\r' || c == '\a' || c < ' ' || c == '\uFFFC') continue;
            else sb.Append(c);
        }
        var result = sb.ToString();
        return trim ? result.Trim() : result.TrimEnd();
    }

    /// <summary>The first non-empty word of a split paragraph, or an empty string.</summary>
    public static string GetStrFirstWordFromSplit(string[] words) =>
        words?.FirstOrDefault(w => !string.IsNullOrWhiteSpace(w))?.Trim() ?? string.Empty;

    /// <summary>
    /// A first word as Word's word range would give it: the word without the punctuation that
    /// follows it ("1." stays "1." for list labels, "Word," gives "Word").
    /// </summary>
    public static string GetFirstWordLikeRange(string word)
    {
        if (string.IsNullOrEmpty(word)) return string.Empty;
        var end = word.Length;
        while (end > 1 && EndPunctuation.IndexOf(word[end - 1]) >= 0 && !char.IsDigit(word[end - 2])) end--;
        return word.Substring(0, end);
    }

    /// <summary>Whether <paramref name="text"/> ends in punctuation a fix may change.</summary>
    public static bool EndPuncForFix(string text)
    {
        var t = (text ?? string.Empty).TrimEnd();
        return t.Length > 0 && EndPunctuation.IndexOf(t[t.Length - 1]) >= 0;
    }

    /// <summary>Whether <paramref name="text"/> ends in a letter or digit, so a fix may add punctuation.</summary>
    public static bool EndLetterForFix(string text)
    {
        var t = (text ?? string.Empty).TrimEnd();
        return t.Length > 0 && char.IsLetterOrDigit(t[t.Length - 1]);
    }

    /// <summary>
    /// The punctuation code of a paragraph's end, as the list and table checks compare it:
    /// 0 none, 1 full stop, 2 comma, 3 semicolon, 4 colon, 5 other end mark (? !), 6 "and"/"or"
    /// after a semicolon or comma.
    /// </summary>
    public static int GetGatherPunctuationCode(string text)
    {
        var t = CleanUpParaText(text);
        if (t.Length == 0) return 0;
        var lower = t.ToLowerInvariant();
        if (lower.EndsWith("; and") || lower.EndsWith("; or") || lower.EndsWith(", and") || lower.EndsWith(", or")) return 6;
        switch (t[t.Length - 1])
        {
            case '.': return 1;
            case ',': return 2;
            case ';': return 3;
            case ':': return 4;
            case '?':
            case '!': return 5;
            default: return 0;
        }
    }

    /// <summary>
    /// The text shown in a result list for one location: the sentence around the match, cleaned
    /// up, with the match marked. <paramref name="context"/> is the match with up to two
    /// characters on each side, as the document has them: the occurrence it stands in is the one
    /// marked (at a sentence's edge, the one its start or end stands in), else the first.
    /// </summary>
    public static string GetTextForListbox(string sentence, string match, string context)
    {
        var text = CleanUpParaText(sentence);
        if (!string.IsNullOrEmpty(match))
        {
            var m = CleanUpParaText(match);
            var at = m.Length > 0 ? text.IndexOf(m, StringComparison.Ordinal) : -1;
            var inContext = m.Length > 0 && context != null ? context.IndexOf(m, StringComparison.Ordinal) : -1;
            if (inContext >= 0)
            {
                int found;
                if ((found = text.IndexOf(context, StringComparison.Ordinal)) >= 0) at = found + inContext;
                else if ((found = text.IndexOf(context.Substring(0, inContext + m.Length), StringComparison.Ordinal)) >= 0) at = found + inContext;
                else if ((found = text.IndexOf(context.Substring(inContext), StringComparison.Ordinal)) >= 0) at = found;
            }
            if (at >= 0) text = text.Substring(0, at) + "[" + m + "]" + text.Substring(at + m.Length);
        }
        return text;
    }
}
