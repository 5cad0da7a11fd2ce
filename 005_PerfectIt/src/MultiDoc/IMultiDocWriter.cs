using PerfectIt.MultiDoc.Results;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Wrappers;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace PerfectIt.MultiDoc
{
    /// <summary>
    /// Collects the results of one document of a multi-document run and writes them out. Every
    /// method returns the writer so calls can be chained.
    /// </summary>
    public interface IMultiDocWriter
    {
        /// <summary>Forgets what was collected, ready for the next document.</summary>
        IMultiDocWriter Clear();

        IMultiDocWriter AddGatherResults(GatherData gatherData);

        IMultiDocWriter AddSections(SectionsData sections);

        IMultiDocWriter AddPreferences(DefinitionPreferences preferences);

        IMultiDocWriter AddServerTestResult(TestData testResult);

        IMultiDocWriter AddClientTestResult(CheckType testType, DefinitionTestResult testResult);

        IMultiDocWriter AddFixResult(CheckType testType, int issue, LocationTypes locationType, DefinitionFixResultItem fixResult);

        IMultiDocWriter AddError(string error);

        /// <summary>Writes the collected results of the document.</summary>
        IMultiDocWriter Save(string document, string style, string product, string path);

        /// <summary>Writes the collected errors of the document.</summary>
        IMultiDocWriter SaveError(string document, string style, string product, string path);
    }
}
