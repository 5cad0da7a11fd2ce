/*
 * Converts ordinal words back to cardinal forms: Deordinalize swaps only the final word for its
 * cardinal, and ToOrdinalNumerals chains that through numerals and re-ordinalizes.
 */
using TorvoTor.DataTypes.Numbers;
using System.Collections.Generic;

namespace TorvoTor.Utilities.Numbers
{
    public static class OrdinalWordsExtensions
    {
        public static OrdinalNumerals ToOrdinalNumerals(this OrdinalWords value)
        {
            return value.Deordinalize().ToNumberNumerals().Ordinalize();
        }
        public static NumberWords Deordinalize(this OrdinalWords value)
        {
            if (value.IsEmpty()) return NumberWords.Empty;

            var trimmed = value.Value.TrimEnd().TrimEnd('-');
            // For a single word with no space or hyphen this is -1, so the prefix is empty and the
            // whole word is looked up.
            var lastDelimiterIndex = trimmed.LastIndexOfAny(new[] { ' ', '-' });

            // The second half of the text holds the number we need to deordinalize
            var condensingSection = trimmed.Substring(lastDelimiterIndex + 1);
            // Reverse lookup on OrdinalMap: the first pair whose ordinal form equals the last word
            // supplies its cardinal, and an unmatched word is kept unchanged.
            condensingSection = ((IEnumerable<(string Cardinal, string Common)>)NumberMaps.OrdinalMap).Find(c => c.Common == condensingSection)
                                                      .Map(c => c.Cardinal)
                                                      .IfNone(condensingSection);

            // Swap them in, returning the new deordinalized value
            return NumberWords.New(
                trimmed.Substring(0, lastDelimiterIndex + 1) + condensingSection
            );
        }
    }
}
