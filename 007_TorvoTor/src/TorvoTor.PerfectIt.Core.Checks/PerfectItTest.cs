using System.Linq;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// The base of a check: what it runs on (the gathered document and the run's data) and the
/// progress callback it reports to.
/// </summary>
public class PerfectItTest
{
    /// <summary>Progress of a step: <paramref name="count"/> of <paramref name="topValue"/> done.</summary>
    public delegate void ProgressUpdateHandler(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

    protected PerfectItTest(CheckType checkType) => CheckType = checkType ?? CheckType.Empty;

    public CheckType CheckType { get; }

    public bool blnHitError { get; set; }

    public string docTextForRegex { get; set; }

    /// <summary>The text the check reads, paragraphs ended by '\r'.</summary>
    public string InputText { get; set; }

    /// <summary>The style's instructions for the check.</summary>
    public StyleResults StyleData { get; set; }

    /// <summary>The text the check reads, as gathered paragraphs (paragraph n at index n).</summary>
    protected TextScanner ScanInputText() =>
        new TextScanner(new GatherData { arrParagraphStrings = new[] { string.Empty }.Concat((InputText ?? string.Empty).Split('\r')).ToArray() });
}
