namespace TorvoTor.PerfectIt.DataTypes.Helpers
{
    /// <summary>
    /// Padding of number texts, e.g. for build numbers.
    /// </summary>
    public static class StringPaddingExtensions
    {
        /// <summary>
        /// Pads the text on the left with zeros to the given width; longer texts stay as they are.
        /// For example "7" with width 2 gives "07".
        /// </summary>
        public static string PadWithLeadingZeros(this string text, int width) => (text ?? string.Empty).PadLeft(width, '0');
    }
}
