using TorvoTor.DataTypes.Numbers;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Text;

namespace TorvoTor.Utilities.Numbers
{
    /// <summary>
    /// Converts between cardinal number words, integers and ordinal words by splitting text at its
    /// last space or hyphen.
    /// </summary>
    public static class NumberWordsExtensions
    {
        public static OrdinalWords Ordinalize(this NumberWords value)
        {
            // Empty input short-circuits so the substring logic below never runs on a blank value.
            if (value.IsEmpty()) return OrdinalWords.Empty;

            // Trailing whitespace and hyphens are dropped first so the last delimiter found sits
            // before the final word, not at the very end.
            var trimmed = value.Value.TrimEnd().TrimEnd('-');
            // When no delimiter exists this is -1, so the prefix below is empty and the whole text
            // is the final word.
            var lastDelimiterIndex = trimmed.LastIndexOfAny(new[] { ' ', '-' });

            // The second half of the text holds the numeral we need to ordinalize
            var condensingSection = trimmed.Substring(lastDelimiterIndex + 1);

            // We can override the value in the event that overrides are defined and a match is found
            condensingSection = NumberMaps.OrdinalMap.Find(condensingSection).IfNone(condensingSection);

            // Swap them in, returning the new ordinalized value
            return OrdinalWords.New(
                trimmed.Substring(0, lastDelimiterIndex + 1) + condensingSection
            );
        }

        public static NumberNumerals ToNumberNumerals(this NumberWords words)
        {
            var intValue = words.ToInt();
            return intValue.Apply(NumberNumerals.New);
        }

        public static int ToInt(this NumberWords words)
        {
            return ToInt(words.Value);
        }
        /// <summary>
        /// Parses by folding the base map from its last entry back, so larger buckets are consumed
        /// before smaller ones.
        /// </summary>
        private static int ToInt(string value)
        {
            // Handle empty/invalid
            if (string.IsNullOrEmpty(value))
                return 0;

            // Surrounding hyphens are trimmed at every recursion level because the splits below
            // can leave them on either side.
            value = value.Trim().Trim('-');
            // Check for negativity
            var total = 0;
            var sign = 1;

            // The negative prefix is removed with a fixed length of 5, so the constant's text is
            // assumed to be five characters.
            if (value.StartsWith(NumberWordsReplacementConstants.Negativity))
            {
                sign = -1;
                value = value.Substring(5).Trim().Trim('-');
            }

            (total, value) = ((IEnumerable<(int Number, string Common)>)NumberMaps.NumberBaseMap).FoldBack((total, value), (result, up) =>
            {
                // Only the first occurrence of each bucket word is used; any repeat of the same
                // bucket stays in the leftover text.
                var index = result.value.IndexOf(up.Common);
                if (index < 0) return (result.total, result.value);

                // The text before the bucket word is its multiplier, parsed recursively; an empty
                // multiplier parses to 0, making that bucket contribute nothing.
                var multiplicity = result.value.Substring(0, index).Trim().Trim('-');
                // Recursively calculate the multiplicity
                var product = up.Number * ToInt(multiplicity);
                var leftover = result.value.Substring(index + up.Common.Length).Trim().Trim('-');
                return (result.total + product, leftover);
            });

            // Handle a leading conjunction
            if (value.StartsWith(NumberWordsReplacementConstants.And))
                value = value.Substring(4);

            // Only the first delimiter splits the tail; the left part is parsed recursively and
            // the right part must be a single unit or tens word.
            var andIndex = value.IndexOf(NumberWordsReplacementConstants.GeneralDelimiter);
            if (andIndex > -1)
            {
                var leftValue = value.Substring(0, andIndex).Trim().Trim('-');
                // Recursively get the value
                total += ToInt(leftValue);
                // Work on the right hand side only
                var rightValue = value.Substring(andIndex + 1).Trim().Trim('-');
                value = rightValue;
            }

            // At some point we'll run out of higher places
            var unitListIndex = NumberMaps.NumberUnitsMap.IndexOf(value);
            // A unit word's position in the list is its value, so the list order must match the
            // numbers it names.
            if (unitListIndex > -1)
            {
                total += unitListIndex;
            }
            else
            {
                // That means at this point we have a tens value and it's remaining unit
                var tensListIndex = NumberMaps.NumberTensMap.IndexOf(value);
                // Tens words are found by index times ten, so a tens word joined to a unit this
                // way is only counted if split at the delimiter above.
                if (tensListIndex > -1)
                {
                    total += (tensListIndex * 10);
                }
            }
            // Text that matches no map adds nothing, so unrecognised words yield 0 rather than an
            // error.
            return sign * total;
        }

        #region From Int Helpers
        public static NumberWords ToNumberWords(this int number)
        {
            var returnString = ToNumberWords(new StringBuilder(), number)
                                     .ToString()
                                     .Trim();

            return returnString.Apply(NumberWords.New);
        }

        /// <summary>
        /// Appends words for the number to the given builder and returns it; each bucket multiplier
        /// is rendered recursively into its own builder.
        /// </summary>
        private static StringBuilder ToNumberWords(StringBuilder stringBuilder, int number)
        {
            if (number == 0)
                return stringBuilder.Append(NumberMaps.NumberUnitsMap[0]);

            // Math.Abs overflows on int.MinValue, so that single value cannot be rendered.
            if (number < 0)
                return stringBuilder.Append(NumberWordsReplacementConstants.Negativity).Append(ToNumberWords(new StringBuilder(), Math.Abs(number)));

            var itemToString = ((IEnumerable<(int Number, string Common)>)NumberMaps.NumberBaseMap).FoldBack((stringBuilder, number), (result, current) =>
            {
                // Because we started @ the highest bucket, we're going to build our way down
                if (result.number / current.Number > 0)
                {
                    // Example: 2500 with a thousand bucket appends the words for 2, the delimiter
                    // and the bucket word, leaving 500 for smaller buckets.
                    return (result.stringBuilder.Append(ToNumberWords(new StringBuilder(), result.number / current.Number)
                                                                      .Append(NumberWordsReplacementConstants.GeneralDelimiter)
                                                                      .Append(current.Common)),
                            result.number % current.Number);
                }

                return (result.stringBuilder, result.number);
            });

            stringBuilder = itemToString.stringBuilder;
            number = itemToString.number;

            // Handle the edge case where we have to and a number off the tens place
            // While the remainder is too big for the buckets above it, but too small to
            // move down - add it to our string and we're done
            if (number > 0)
            {
                // The conjunction is added only when higher buckets already wrote text, so 7
                // renders without it; below 20 a unit word is used, otherwise tens plus an
                // optional unit.
                stringBuilder = stringBuilder.AppendIf(sb => sb.Length > 0, () => NumberWordsReplacementConstants.And)
                                             .Append(NumberWordsReplacementConstants.WordSeparator)
                                             .AppendIf(sb => number < 20, () => NumberMaps.NumberUnitsMap[number], () => NumberMaps.NumberTensMap[number / 10])
                                             .AppendIf(sb => number >= 20 && number % 10 > 0, () => NumberWordsReplacementConstants.GeneralDelimiter + NumberMaps.NumberUnitsMap[number % 10]);
            }

            return stringBuilder;
        }
        #endregion
    }
}
