/*
 * Gives readable names to control, whitespace, quote, dash, ellipsis and bullet characters as char
 * constants, so text-handling code can compare against them instead of raw escape codes; the class
 * holds no state and no methods.
 */
namespace TorvoTor.Utilities
{
    public static class NamedChars
    {
        public const char StartOfHeading = '\u0001';
        public const char StartOfText = '\u0002';
        public const char EndOfText = '\u0003';
        public const char EndOfTransmission = '\u0004';
        public const char ENQ = '\u0005';
        public const char ACK = '\u0006';
        public const char BEL = '\u0007';
        public const char Backspace = '\u0008';
        /// <summary>
        /// NAK sits among the control characters by name even though its code point is higher than
        /// the neighbouring entries.
        /// </summary>
        public const char NAK = '\u0015';
        public const char RecordSeparator = '\u001E';
        public const char Tab = '\u0009';
        public const char LineFeed = '\u000A';
        public const char VerticalTab = '\u000B';
        public const char FormFeed = '\u000C';
        public const char CarriageReturn = '\u000D';
        public const char ShiftOut = '\u000E';
        public const char Space = '\u0020';
        /// <summary>
        /// Distinct from Space, so an equality check against Space does not match it, though
        /// char.IsWhiteSpace and string.Trim still treat it as whitespace.
        /// </summary>
        public const char NonBreakingSpace = '\u00A0';
        public const char StraightDoubleQuote = '\u0022';
        public const char StraightSingleQuote = '\u0027';
        /// <summary>
        /// The curly quotes are separate code points from the straight quotes above, so normalising
        /// quotes means mapping each of these four explicitly.
        /// </summary>
        public const char LeftSmartDoubleQuote = '\u201C';
        public const char RightSmartDoubleQuote = '\u201D';
        public const char LeftSmartSingleQuote = '\u2018';
        public const char RightSmartSingleQuote = '\u2019';
        public const char Hyphen = '\u002D';
        public const char EnDash = '\u2013';
        public const char EmDash = '\u2014';
        public const char HorizontalBar = '\u2015';
        public const char Ellipsis = '\u2026';
        public const char Bullet = '\u2022';
        public const char SquareBullet = '\u25A0';
    }
}
