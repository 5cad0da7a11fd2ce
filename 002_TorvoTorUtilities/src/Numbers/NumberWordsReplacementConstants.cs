namespace TorvoTor.Utilities.Numbers
{
    /// <summary>
    /// The joining words and marks of numbers written in words: "minus" before a negative number,
    /// "-" between a multiplier and its bucket or a tens word and its unit, "and " before the last part.
    /// </summary>
    internal static class NumberWordsReplacementConstants
    {
        public const string Negativity = "minus";
        public const string GeneralDelimiter = "-";
        public const string And = "and ";
        public const string WordSeparator = "";
    }
}
