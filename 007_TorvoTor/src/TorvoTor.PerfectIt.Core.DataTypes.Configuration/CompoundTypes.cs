namespace TorvoTor.PerfectIt.Core.DataTypes.Configuration;

/// <summary>
/// The kind of a compound-word result group (count column 2).
/// </summary>
public enum CompoundTypes
{
    /// <summary>A word hyphenated in one place and closed or open in another.</summary>
    Hyphenated = 0,
    /// <summary>A word made with a prefix (co-operate / cooperate).</summary>
    Prefix = 1,
}
