namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a document section in <see cref="SectionsData"/>.
/// </summary>
public sealed class SectionKey : IndexKey<SectionKey>
{
    private SectionKey(int value) : base(value) { }
}
