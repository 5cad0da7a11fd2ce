namespace TorvoTor.PerfectIt.Core.Helpers;

/// <summary>
/// Copies of the two-dimensional text arrays a check's results are kept in.
/// </summary>
public static class StringArrayExtensions
{
    /// <summary>A copy of the array, so later changes to the source don't reach it.</summary>
    public static string[,] Copy2DStringArray(this string[,] source) => (string[,])source?.Clone();
}
