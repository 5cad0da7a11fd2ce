namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a reference-list paragraph in <see cref="SectionsData"/>.
/// </summary>
public sealed class ReferenceKey : IndexKey<ReferenceKey>
{
    private ReferenceKey(int value) : base(value) { }

    public static ReferenceKey New(int value) => new ReferenceKey(value);
}
