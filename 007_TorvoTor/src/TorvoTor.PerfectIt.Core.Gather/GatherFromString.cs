using System;
using System.Linq;
using System.Text.RegularExpressions;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.Gather;

/// <summary>
/// Gather steps that work on text already read from the document: telling a legal document,
/// and taking the reference list out of the text the checks read.
/// </summary>
public static class GatherFromString
{
    private static readonly Regex LegalMarkers = new Regex(
        @"\b(?:v\.?|vs\.?)\s+\p{Lu}|\bplaintiffs?\b|\bdefendants?\b|\bappell(?:ant|ee)s?\b|\bhereinafter\b|\bwhereas\b|\bstatute\b|\b(?:Section|Article|Clause)\s+\d|§",
        RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// Whether the text reads as a legal document: legal terms and case citations make up at
    /// least one in a thousand words, and at least five are found.
    /// </summary>
    public static bool IsItALegalDocument(string text)
    {
        if (string.IsNullOrEmpty(text)) return false;
        int markers = LegalMarkers.Matches(text).Count;
        int words = Regex.Matches(text, @"\w+").Count;
        return markers >= 5 && markers * 1000 >= words;
    }

    /// <summary>
    /// The text without the reference-list entries listed in <paramref name="delimitedRefs"/>
    /// (each between '|').
    /// </summary>
    public static string RemoveRefsWithDelimitedString(string text, string delimitedRefs)
    {
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(delimitedRefs)) return text;
        foreach (var reference in delimitedRefs.Split('|').Where(r => r.Trim().Length > 0).OrderByDescending(r => r.Length))
        {
            text = text.Replace(reference, string.Empty);
        }
        return text;
    }

    /// <summary>
    /// Which paragraphs to take out of the checked text as references: each paragraph of the
    /// reference type, marked in <paramref name="removeReferences"/> (1) and in the result
    /// (true), by paragraph number.
    /// </summary>
    public static Seq<bool> MakeDocArryToRemoveReferencesList(int[] expectedParaTypes, string[] paragraphStrings, int[] removeReferences)
    {
        var count = Math.Min(expectedParaTypes?.Length ?? 0, removeReferences?.Length ?? 0);
        var result = new bool[count];
        for (int i = 0; i < count; i++)
        {
            bool isReference = expectedParaTypes[i] == SectionParagraphTypes.Reference
                               && paragraphStrings != null && i < paragraphStrings.Length && !string.IsNullOrWhiteSpace(paragraphStrings[i]);
            removeReferences[i] = isReference ? 1 : 0;
            result[i] = isReference;
        }
        return result.ToSeq();
    }
}
