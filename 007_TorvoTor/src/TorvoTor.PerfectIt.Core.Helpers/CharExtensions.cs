namespace TorvoTor.PerfectIt.Core.Helpers;

/// <summary>
/// Character classes the gather and the range search test characters against.
/// </summary>
public static class CharExtensions
{
    /// <summary>A letter a–z or A–Z.</summary>
    public static bool IsEnglishLetter(this char c) => (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');

    /// <summary>A letter outside a–z/A–Z (é, ß, ñ…).</summary>
    public static bool IsForeignLetter(this char c) => char.IsLetter(c) && !c.IsEnglishLetter();

    /// <summary>A control character (code below 32), e.g. Word's cell and paragraph marks.</summary>
    public static bool IsBelow32(this char c) => c < ' ';

    public static bool IsLowercase(this char c) => char.IsLower(c);

    public static bool IsUppercase(this char c) => char.IsUpper(c);

    /// <summary>A digit 0–9.</summary>
    public static bool IsNumeric(this char c) => c >= '0' && c <= '9';
}
