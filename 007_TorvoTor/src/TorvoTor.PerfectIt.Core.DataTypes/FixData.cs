using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// The texts of the found locations of one check and the fixes offered for them: per result
/// group (row) and location (column), for the main, reverse and extra lists.
/// </summary>
public class FixData
{
    public CheckType TestType { get; set; }
    public StyleResults oStyle { get; set; }
    public DraftData DraftData { get; set; } = new DraftData();
    public bool blnHitError { get; set; }
    public string preventDuplicates { get; set; }

    public int[,] arrCountResults { get; set; }
    public int[,] arrCountResultsClassic { get; set; }
    public string[,] arrStringResults { get; set; }

    /// <summary>The texts BuildFixArray works on (one of the four lists below).</summary>
    public string[,] arrTextFromRanges { get; set; }
    public string[,] arrMainTextFromRanges { get; set; }
    public string[,] arrReverseTextFromRanges { get; set; }
    public string[,] arrExtraMainTextFromRanges { get; set; }
    public string[,] arrExtraReverseTextFromRanges { get; set; }

    public string[,] arrMainFixArray { get; set; }
    public string[,] arrReverseFixArray { get; set; }
    public string[,] arrExtraMainFixArray { get; set; }
    public string[,] arrExtraReverseFixArray { get; set; }
    public string[,] arrMainOptionButton { get; set; }
    public string[,] arrReverseOptionButton { get; set; }
}
