using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.Spelling;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// The base of a check: what it runs on (the gathered document and the run's data) and the
/// progress callback it reports to.
/// </summary>
public abstract class PerfectItTest
{
    /// <summary>Progress of a step: <paramref name="count"/> of <paramref name="topValue"/> done.</summary>
    public delegate void ProgressUpdateHandler(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

    protected PerfectItTest(CheckType checkType) => CheckType = checkType ?? CheckType.Empty;

    public CheckType CheckType { get; }

    public ILoggerService Logger { get; set; }

    public ISpellingService Spelling { get; set; }

    public ProgressUpdateHandler UpdateProgress { get; set; }

    public bool blnHitError { get; set; }

    public string docTextForRegex { get; set; }

    /// <summary>Finds this check's inconsistencies and writes them into <paramref name="testData"/>.</summary>
    public abstract void Run(GatherData gatherData, TestData testData);
}
