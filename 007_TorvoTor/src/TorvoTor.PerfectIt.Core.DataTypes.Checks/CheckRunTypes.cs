using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.DataTypes.Checks;

/// <summary>
/// The ways a check is run.
/// </summary>
public static class CheckRunTypes
{
    /// <summary>On the open document alone.</summary>
    public static CheckRunType SingleFile => CheckRunType.SingleFile;
}
