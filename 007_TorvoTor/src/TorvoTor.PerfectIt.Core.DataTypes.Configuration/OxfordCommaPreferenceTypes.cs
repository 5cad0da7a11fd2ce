namespace TorvoTor.PerfectIt.Core.DataTypes.Configuration;

/// <summary>
/// Whether a list takes a comma before its last "and"/"or" (count column 2 of a result).
/// </summary>
public enum OxfordCommaPreferenceTypes
{
    Consistency = 0,
    UseOxfordComma = 1,
    DoNotUseOxfordComma = 2,
}
