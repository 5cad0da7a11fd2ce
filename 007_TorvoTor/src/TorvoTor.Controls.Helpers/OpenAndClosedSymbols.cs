namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// The opening and closing brackets and quotes, in pairs; a closing symbol is its opening
    /// symbol plus one.
    /// </summary>
    public enum OpenAndClosedSymbols
    {
        Unknown = -1,
        OpenRoundBracket = 0,
        CloseRoundBracket,
        OpenSquareBracket,
        CloseSquareBracket,
        OpenCurlyBracket,
        CloseCurlyBracket,
        OpenSingleQuote,
        CloseSingleQuote,
        OpenDoubleQuote,
        CloseDoubleQuote
    }
}
