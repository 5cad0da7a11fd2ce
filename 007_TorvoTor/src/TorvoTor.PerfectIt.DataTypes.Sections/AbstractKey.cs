namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of an abstract paragraph in <see cref="SectionsData"/>.
/// </summary>
public sealed class AbstractKey : IndexKey<AbstractKey>
{
    private AbstractKey(int value) : base(value) { }

    public static AbstractKey New(int value) => new AbstractKey(value);
}
