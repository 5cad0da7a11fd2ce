namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>A gathered paragraph: its number (index in the gather arrays), text and type.</summary>
public sealed class ScannedParagraph
{
    public ScannedParagraph(int index, string text, int type)
    {
        Index = index;
        Text = text;
        Type = type;
    }

    public int Index { get; }
    public string Text { get; }
    public int Type { get; }
}
