namespace TorvoTor.PerfectIt.Core.DataTypes.Configuration;

/// <summary>
/// The style's preference for a term's italics (count column 3), and what was found (column 4).
/// </summary>
public enum ItalicsPreferenceTypes
{
    Consistency = 0,
    AlwaysItalics = 1,
    NoItalics = 2,
    ItalicsFirstOnly = 3,
    FirstUseButFirstUseRight = 4,
    FirstUseAndFirstUseWrong = 5,
}
