/*
 * Classifies text by its first character only, returning the matching opening or closing round,
 * square or curly bracket or curly quotation mark, and Unknown for anything else.
 */
using TorvoTor.Controls.Helpers;

namespace TorvoTor.PerfectIt.Core;

/// <summary>
/// Tells which bracket or quotation mark a text starts with.
/// </summary>
public class OpenBracketsAndQuotes
{
    public OpenAndClosedSymbols GetSymbolType(string text)
    {
        // Null or empty text has no first character to read, so it is Unknown instead of failing
        // on the index.
        if (string.IsNullOrEmpty(text)) return OpenAndClosedSymbols.Unknown;
        // Whatever follows is ignored: "(see above)" gives OpenRoundBracket. Straight ' and " are
        // not listed, so they are Unknown.
        switch (text[0])
        {
            case '(': return OpenAndClosedSymbols.OpenRoundBracket;
            case ')': return OpenAndClosedSymbols.CloseRoundBracket;
            case '[': return OpenAndClosedSymbols.OpenSquareBracket;
            case ']': return OpenAndClosedSymbols.CloseSquareBracket;
            case '{': return OpenAndClosedSymbols.OpenCurlyBracket;
            case '}': return OpenAndClosedSymbols.CloseCurlyBracket;
            case '‘': return OpenAndClosedSymbols.OpenSingleQuote;
            case '’': return OpenAndClosedSymbols.CloseSingleQuote;
            case '“': return OpenAndClosedSymbols.OpenDoubleQuote;
            case '”': return OpenAndClosedSymbols.CloseDoubleQuote;
            default: return OpenAndClosedSymbols.Unknown;
        }
    }
}
