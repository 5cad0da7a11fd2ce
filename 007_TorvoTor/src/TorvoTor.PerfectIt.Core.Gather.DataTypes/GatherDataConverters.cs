using System.Linq;
using TorvoTor.PerfectIt.Core.DataTypes;

namespace TorvoTor.PerfectIt.Core.Gather.DataTypes;

/// <summary>
/// Gathered data in the form written to files: one entry per paragraph.
/// </summary>
public static class GatherDataConverters
{
    /// <summary>The paragraphs of the gather with their type, first word and word count.</summary>
    public static object ToDocumentModel(GatherData gatherData)
    {
        var texts = gatherData?.arrParagraphStrings ?? new string[0];
        return new
        {
            Paragraphs = texts.Select((text, i) => new
            {
                Index = i,
                Type = gatherData.arrExpectedParaTypes != null && i < gatherData.arrExpectedParaTypes.Length ? gatherData.arrExpectedParaTypes[i] : 0,
                FirstWord = gatherData.arrStrUcaseFirstWordsSplit != null && i < gatherData.arrStrUcaseFirstWordsSplit.Length ? gatherData.arrStrUcaseFirstWordsSplit[i] : null,
                WordCount = gatherData.WordCountInEachParaFromSplit != null && i < gatherData.WordCountInEachParaFromSplit.Length ? gatherData.WordCountInEachParaFromSplit[i] : 0,
                Text = text,
            }).ToList(),
            References = gatherData?.DelimitedTextOfRefs,
        };
    }
}
