using System.Linq;
using System.Text.RegularExpressions;

namespace TorvoTor.PerfectIt.Core.Helpers;

/// <summary>
/// Tests on words the checks make.
/// </summary>
public static class StringExtensions
{
    private const string RomanPattern = "^M{0,4}(CM|CD|D?C{0,3})(XC|XL|L?X{0,3})(IX|IV|V?I{0,3})$";
    private static readonly Regex Roman = new Regex(RomanPattern, RegexOptions.IgnoreCase);
    private static readonly Regex RomanUpper = new Regex(RomanPattern);
    private static readonly Regex RomanLower = new Regex(RomanPattern.ToLowerInvariant());

    /// <summary>Whether the text is a whole number (digits only, with an optional sign).</summary>
    public static bool IsNumeric(this string text) =>
        !string.IsNullOrEmpty(text) && int.TryParse(text, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out _);

    /// <summary>
    /// Whether the text is a Roman numeral ("IV", "xii"); with <paramref name="caseSensitive"/>
    /// the letters must be all capitals or all small.
    /// </summary>
    public static bool AllRomanNumerals(this string text, bool caseSensitive = false) =>
        !string.IsNullOrEmpty(text) && (caseSensitive ? RomanUpper.IsMatch(text) || RomanLower.IsMatch(text) : Roman.IsMatch(text));

    /// <summary>
    /// The document's list of capitalised phrases (each between '|') without
    /// <paramref name="phrase"/>: the user has said the phrase is not one to keep in capitals.
    /// </summary>
    public static string NotACappedPhrase(this string phrase, string cappedPhrases)
    {
        if (string.IsNullOrEmpty(cappedPhrases) || string.IsNullOrWhiteSpace(phrase)) return cappedPhrases ?? string.Empty;
        var kept = cappedPhrases.Split('|').Where(p => p.Length > 0 && !string.Equals(p.Trim(), phrase.Trim(), System.StringComparison.OrdinalIgnoreCase));
        var joined = string.Join("|", kept);
        return joined.Length == 0 ? string.Empty : "|" + joined + "|";
    }
}
