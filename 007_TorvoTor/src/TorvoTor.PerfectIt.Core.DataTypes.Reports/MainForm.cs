using System.Windows.Forms;

namespace TorvoTor.PerfectIt.Core.DataTypes.Reports;

/// <summary>
/// The options of the list of all issues: list every result, and leave abbreviations out.
/// </summary>
public static class MainForm
{
    /// <summary>List every result (rather than one per group).</summary>
    public static RadioButton rdoAllResults { get; } = new RadioButton { Text = "All results", Checked = true };

    /// <summary>Leave the abbreviation checks out of the list.</summary>
    public static CheckBox cbzIgnoreAbbrev { get; } = new CheckBox { Text = "Ignore abbreviations" };
}
