namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// Where the checked text was read: from the Word host, or by the fast document library.
/// </summary>
public enum AppTestType
{
}
