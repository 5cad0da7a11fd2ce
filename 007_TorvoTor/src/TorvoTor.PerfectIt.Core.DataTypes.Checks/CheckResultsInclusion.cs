namespace TorvoTor.PerfectIt.Core.DataTypes.Checks
{
    /// <summary>
    /// Whether a style lets a check's results be shown: always, only the results the style's own
    /// (bespoke) terms give, never, or not at all because the check is excluded.
    /// </summary>
    public enum CheckResultsInclusion
    {
        Include,
        OnlyInBespoke,
        Never,
        Exclude
    }
}
