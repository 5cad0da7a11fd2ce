namespace PerfectIt.Legacy
{
    /// <summary>
    /// The style sheet mode of a built-in house style: the style sheet editor opens in the matching mode.
    /// </summary>
    public sealed class CorporateStyle
    {
    }
}
