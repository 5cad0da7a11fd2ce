namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a table, box or figure title in <see cref="SectionsData"/>.
/// </summary>
public sealed class FigureTitleKey : IndexKey<FigureTitleKey>
{
    private FigureTitleKey(int value) : base(value) { }

    public static FigureTitleKey New(int value) => new FigureTitleKey(value);
}
