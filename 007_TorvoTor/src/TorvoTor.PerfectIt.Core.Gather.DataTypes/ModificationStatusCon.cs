using TorvoTor.PerfectIt.Core.Gather.Dynamic;

namespace TorvoTor.PerfectIt.Core.Gather.DataTypes;

/// <summary>
/// Constructors of <see cref="ModificationStatus"/> values.
/// </summary>
public static class ModificationStatusCon
{
    public static ModificationStatus Complex() => ModificationStatus.Complex;
}
