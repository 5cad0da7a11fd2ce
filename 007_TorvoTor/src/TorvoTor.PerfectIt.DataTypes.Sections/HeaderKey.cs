namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a heading paragraph in <see cref="SectionsData"/>.
/// </summary>
public sealed class HeaderKey : IndexKey<HeaderKey>
{
    private HeaderKey(int value) : base(value) { }

    public static HeaderKey New(int value) => new HeaderKey(value);
}
