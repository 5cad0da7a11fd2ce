namespace PerfectIt.CheckProvider.Checks.StyleCheck
{
    /// <summary>
    /// The list of styles the user picks from.
    /// </summary>
    public static class StyleListManager
    {
        /// <summary>
        /// The name of the user's own style in the list.
        /// </summary>
        public const string StyleListKey = "MyStyle";
    }
}
