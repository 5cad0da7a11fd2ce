namespace TorvoTor.PerfectIt.DataTypes.Checks;

/// <summary>
/// How a check is run: on the single open file or as part of a batch of files.
/// </summary>
public enum CheckRunType
{
    SingleFile = 0,
}
