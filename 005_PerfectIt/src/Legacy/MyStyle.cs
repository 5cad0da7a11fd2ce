namespace PerfectIt.Legacy
{
    /// <summary>
    /// The style sheet mode of the user's own style (MyStyle): the style sheet editor opens in the matching mode.
    /// </summary>
    public sealed class MyStyle
    {
    }
}
