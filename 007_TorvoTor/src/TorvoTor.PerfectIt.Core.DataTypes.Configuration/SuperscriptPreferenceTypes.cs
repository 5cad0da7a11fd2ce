namespace TorvoTor.PerfectIt.Core.DataTypes.Configuration;

/// <summary>
/// The style's preference for the digits of terms such as "m2" (count column 3 of a superscript result).
/// </summary>
public enum SuperscriptPreferenceTypes
{
    Consistency = 0,
    Superscript = 1,
    Subscript = 2,
    NoSuperOrSubscript = 3,
}
