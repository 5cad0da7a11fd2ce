namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The key of a table paragraph in <see cref="SectionsData"/>.
/// </summary>
public sealed class TableKey : IndexKey<TableKey>
{
    private TableKey(int value) : base(value) { }

    public static TableKey New(int value) => new TableKey(value);
}
