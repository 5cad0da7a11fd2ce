using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// One run of one check: what it runs on (the check, the style's results for it, the text) and
/// what it found. Each row of <see cref="arrResultsString"/>/<see cref="arrResultsCount"/> is one
/// group of inconsistent forms: column 0 the form found most (the main form), column 1 the other
/// form (the reverse form), column 2 further text (e.g. a definition or the forms' variants);
/// the counts hold the number of main and reverse occurrences in columns 0 and 1, the kind of
/// group in column 2, the style's preference in column 3 and the paragraph in column 4.
/// </summary>
public class TestData
{
    public CheckType TestType { get; set; } = CheckType.Empty;
    public CheckRunType CheckRunType { get; set; } = CheckRunType.SingleFile;
    public StyleResults StyleResults { get; set; }

    /// <summary>True while all checks are run one after another (the summary of errors).</summary>
    public bool cycleAllTests { get; set; }
    public bool HitError { get; set; }
    public bool logOfFix { get; set; }
    public bool inAspose { get; set; }
    public string ErrorLog { get; set; }

    /// <summary>The document text the regex-based checks search.</summary>
    public string docTextForRegex { get; set; }
    public string RegexPattern { get; set; }

    /// <summary>Names and phrases written in capitals in this document, each between '|'.</summary>
    public string strPhrasesInCaps { get; set; }
    public string strDefinedPhrases { get; set; }
    public string ListOfAllAcronyms { get; set; }
    public string preventDuplicates { get; set; }

    public string[,] arrResultsString { get; set; }
    public int[,] arrResultsCount { get; set; }
    public int[,] arrExtraCountResults { get; set; }
    public string[,] arrMainListBoxCurrentText { get; set; }
    public string[,] arrReverseListBoxCurrentText { get; set; }
    public string[,] arrAcronymDefinitions { get; set; }
    public string[,] arrCommentText { get; set; }
    public string[,] arrHyphenMatches { get; set; }
    public string[,] arrMainFixWords { get; set; }
    public int[,] arrCountResultsForTable { get; set; }
    public string[,] arrStringResultsForTable { get; set; }
    public bool[] arrTestsPassed { get; set; }
    public SentenceToInvestigate[] Sentences { get; set; }

    /// <summary>
    /// Sets the results to null when the run found nothing, so callers test one condition for
    /// "no results".
    /// </summary>
    public TestData ClearResultsIfEmpty()
    {
        if (arrResultsCount == null || arrResultsCount.GetUpperBound(0) < 0 || arrResultsString == null)
        {
            arrResultsCount = null;
            arrResultsString = null;
        }
        return this;
    }
}
