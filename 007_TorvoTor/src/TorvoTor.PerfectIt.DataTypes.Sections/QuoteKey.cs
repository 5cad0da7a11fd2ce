namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a quotation to skip in <see cref="SectionsData"/>.
/// </summary>
public sealed class QuoteKey : IndexKey<QuoteKey>
{
    private QuoteKey(int value) : base(value) { }

    public static QuoteKey New(int value) => new QuoteKey(value);
}
