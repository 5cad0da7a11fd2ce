namespace TorvoTor.PerfectIt.Core.Gather.Alignment;

/// <summary>
/// One paragraph as one reader (the fast gather or the Word host) sees it: its expected type,
/// word count, first word, cleaned text, simple word count and its index in that reader's list.
/// </summary>
public sealed class ParagraphAlignment
{
    public ParagraphAlignment(int expectedParagraphType, int vstoStyleWordCount, string firstWord, string text, int simpleWordCount, int originalIndex)
    {
        this.expectedParagraphType = expectedParagraphType;
        this.vstoStyleWordCount = vstoStyleWordCount;
        this.firstWord = firstWord ?? string.Empty;
        this.text = text ?? string.Empty;
        this.simpleWordCount = simpleWordCount;
        this.originalIndex = originalIndex;
    }

    /// <summary>The slot before the first paragraph (the gather arrays start at 1).</summary>
    public static ParagraphAlignment Blank() => new ParagraphAlignment(0, 0, string.Empty, string.Empty, 0, 0);

    public int expectedParagraphType { get; }
    public int vstoStyleWordCount { get; }
    public string firstWord { get; }
    public string text { get; }
    public int simpleWordCount { get; }
    public int originalIndex { get; }

    public ParagraphAlignment WithIndex(int index) =>
        new ParagraphAlignment(expectedParagraphType, vstoStyleWordCount, firstWord, text, simpleWordCount, index);

    public override string ToString() => $"{originalIndex}: [{expectedParagraphType}] {text}";
}
