using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.DataTypes.Reports;

/// <summary>
/// A report the add-in can build from a document (changes, abbreviations, comments).
/// </summary>
public sealed class ReportType
{
    public ReportType(int id, string displayName)
    {
        Id = id;
        DisplayName = CheckText.New(displayName);
    }

    public int Id { get; }

    public CheckText DisplayName { get; }

    public override string ToString() => DisplayName.Value;
}
