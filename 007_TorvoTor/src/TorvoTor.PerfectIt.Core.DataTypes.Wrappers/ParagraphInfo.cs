namespace TorvoTor.PerfectIt.Core.DataTypes.Wrappers;

/// <summary>
/// One paragraph of a draft: its number, first word, word count, expected kind and where it
/// starts and ends in the text.
/// </summary>
public class ParagraphInfo
{
    public int Id { get; set; }

    public string FirstWord { get; set; }

    public int WordCount { get; set; }

    public ParagraphTypes.ExpectedType ParagraphType { get; set; }

    public int StartIndex { get; set; }

    public int EndIndex { get; set; }
}
