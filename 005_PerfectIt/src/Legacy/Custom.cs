namespace PerfectIt.Legacy
{
    /// <summary>
    /// The style sheet mode of a custom style made from another: the style sheet editor opens in the matching mode.
    /// </summary>
    public sealed class Custom
    {
    }
}
