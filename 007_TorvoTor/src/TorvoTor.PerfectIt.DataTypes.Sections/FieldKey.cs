namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a reference field in <see cref="SectionsData"/>.
/// </summary>
public sealed class FieldKey : IndexKey<FieldKey>
{
    private FieldKey(int value) : base(value) { }

    public static FieldKey New(int value) => new FieldKey(value);
}
