/*
 * Turns ordinal numerals into ordinal words by stripping the ordinal endings, spelling the bare
 * numerals out as number words, then ordinalizing the last word.
 */
using TorvoTor.DataTypes.Numbers;
using LanguageExt;

namespace TorvoTor.Utilities.Numbers
{
    public static class OrdinalNumeralsExtensions
    {
        public static OrdinalWords ToOrdinalWords(this OrdinalNumerals value)
        {
            return value.IsEmpty()
                ? OrdinalWords.Empty
                : value.Deordinalize().ToNumberWords().Ordinalize();
        }
        public static NumberNumerals Deordinalize(this OrdinalNumerals value)
        {
            // Each listed ending is removed wherever it occurs in the text, not only at the end.
            return NumberMaps.OrdinalEndings
                .Fold(value.Value, (s, e) => s.Replace(e, string.Empty))
                .Apply(NumberNumerals.New);
        }
    }
}
