/*
 * Turns numeral strings into English ordinals by appending st, nd, rd or th, and into number words
 * through an integer conversion that falls back to NumberWords.Empty.
 */
using System.Linq;
using TorvoTor.DataTypes.Numbers;
using LanguageExt;
using static LanguageExt.Prelude;
using static TorvoTor.Utilities.Numbers.NumberWordsExtensions;

namespace TorvoTor.Utilities.Numbers
{
    public static class NumberNumeralsExtensions
    {
        public static OrdinalNumerals Ordinalize(this NumberNumerals value) =>
            (value.Value + value.Value.EndingSuffix()).Apply(OrdinalNumerals.New);

        private static string EndingSuffix(this string numerals)
        {
            // Teens take th: "112" has '1' second to last and gives "112th", while "22" ends in
            // '2' and gives "22nd".
            if (numerals.Length > 1 && numerals[numerals.Length - 2] == '1')
                return "th";

            switch (numerals.Last())
            {
                case '1':
                    return "st";
                case '2':
                    return "nd";
                case '3':
                    return "rd";
                default:
                    return "th";
            }
        }

        public static NumberWords ToNumberWords(this NumberNumerals value) =>
            value.ToInt()
                .Map(v => v.ToNumberWords())
                .IfNone(NumberWords.Empty);
    }
}
