namespace TorvoTor.PerfectIt.Core.DataTypes.Configuration;

/// <summary>
/// Word lists the capitalisation and punctuation tests look words up in.
/// </summary>
public static class CapTests
{
    /// <summary>
    /// Abbreviations that end in a full stop without ending a sentence, lower case, each between
    /// spaces (" etc. ").
    /// </summary>
    public static string AbbreviationWords =>
        " etc. e.g. i.e. al. cf. vs. viz. approx. no. nos. p. pp. vol. ed. eds. fig. figs. ch. para. paras. mr. mrs. ms. dr. prof. st. jr. sr. inc. ltd. co. ";

    /// <summary>
    /// Lower-case words after which a number is not a measurement (a list, each word between
    /// the add-in's list delimiter).
    /// </summary>
    public static string WordsWithNumbersAfterLowercase
    {
        get
        {
            var delimiter = StringResources.GetString(564407993);
            return delimiter + string.Join(delimiter, new[] { "page", "pages", "chapter", "section", "table", "figure", "box", "note", "item", "step", "version", "part", "article", "paragraph", "line", "number", "no" }) + delimiter;
        }
    }
}
