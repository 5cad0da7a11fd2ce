using System.Threading.Tasks;
using LanguageExt;
using PerfectIt;
using PerfectIt.Licensing;
using PerfectIt.MultiDoc;
using PerfectIt.Services;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;

namespace TorvoTor.PerfectIt.Core.Helpers;

/// <summary>
/// Runs one check on a document without the task pane (for the regression harness).
/// </summary>
public static class CheckRunHelper
{
    /// <summary>
    /// Runs <paramref name="checkType"/> over the gathered data of <paramref name="document"/>
    /// with an empty style, as a single-document run; the licence's style locks apply. Gives the
    /// gather data after the run, the working copy the check read, and the results.
    /// </summary>
    public static async Task<Either<Failure, (GatherData, GatherData, TestData)>> RunCheckAsync(Document document, CheckType checkType,
        GatherData gatherData, SectionsData sections, GatherInfo gatherInfo, LicenseDataModel license)
    {
        var logger = new MemoryLoggerService();
        var testData = new TestData { TestType = checkType, docTextForRegex = gatherData?.DocumentText };
        var result = await CheckRunnerService.RunCheckImpl(s => s, _ => { }, (a, b, c, d) => { }, logger, global::PerfectIt.Configuration.SingletonServices.SpellingService, gatherInfo,
            gatherData, sections, testData, StyleDefinition.Empty, document, document.Range(), 16, false, string.Empty,
            new MultiDocSettingsModel(), _ => { }, license);
        return result.Map(x => (x.Item1, x.Item4, x.Item3));
    }
}
