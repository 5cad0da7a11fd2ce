namespace TorvoTor.PerfectIt.Core.DataTypes.Options;

/// <summary>
/// A page of the options the edition offers (tests, sections, styles).
/// </summary>
public sealed class OptionCategoryType
{
    public OptionCategoryType(int id, string name)
    {
        Id = id;
        Name = name;
    }

    public int Id { get; }

    public string Name { get; }

    public override string ToString() => Name;
}
