/*
 * Holds the fixed English pieces that are joined into the texts of fix options; each property
 * returns the same literal on every call.
 */
namespace PerfectIt.Strings
{
    /// <summary>
    /// Words the task pane puts into the texts of its fix options.
    /// </summary>
    public static class Strings
    {
        public static string AngleBrackets => "angle brackets";

        public static string AngleQuoteBrackets => "angle quotation marks";

        public static string SmartQuoteString => "smart quotes";

        public static string SpacesQuotes => "spaces inside quotation marks";

        public static string OneTwelvePoints => "numbers from one to twelve in words";

        public static string PunctuationSignsDash => "dash";

        /// <summary>
        /// Starts with a space so it can be appended straight after the preceding words.
        /// </summary>
        public static string MoreThanOneItemOn => " (with a non-breaking space)";

        /// <summary>
        /// Like the one above, it starts with a space and goes straight after the preceding words.
        /// </summary>
        public static string MoreThanOneItemOff => " (with non-breaking spaces)";

        public static string Slash => " / ";

        /// <summary>
        /// The leading space lets it follow a sentence; the number is only wording here and no
        /// limit is applied in this class.
        /// </summary>
        public static string CreateIssuesInfo => " Only the first 500 locations are listed.";
    }
}
