namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a paragraph (1-based, key 0 repeats the first paragraph) in <see cref="SectionsData"/>.
/// </summary>
public sealed class ParagraphKey : IndexKey<ParagraphKey>
{
    private ParagraphKey(int value) : base(value) { }

    public static ParagraphKey New(int value) => new ParagraphKey(value);
}
