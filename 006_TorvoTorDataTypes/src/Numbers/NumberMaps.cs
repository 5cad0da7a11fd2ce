/*
 * Holds the English number vocabulary used by the validating string types in this namespace:
 * cardinal words for units and tens, the multiplier words, each cardinal word's ordinal form, and
 * the digit-ordinal suffixes. The predicates either strip these words out of a candidate string or
 * check its ending against them, so adding an entry here widens what those types accept.
 */
using LanguageExt;
using static LanguageExt.Prelude;

namespace TorvoTor.DataTypes.Numbers
{
    public static class NumberMaps
    {
        #region Integers

        /// <summary>
        /// Indexed by value, so position 13 holds "thirteen"; the 20 entries cover 0 through 19.
        /// </summary>
        public static readonly Lst<string> NumberUnitsMap = List("zero", "one", "two", "three", "four",
                                                                 "five", "six", "seven", "eight", "nine",
                                                                 "ten",  "eleven", "twelve", "thirteen", "fourteen",
                                                                 "fifteen", "sixteen", "seventeen", "eighteen", "nineteen");

        /// <summary>
        /// Indexed by the tens digit, so position 4 is "forty"; position 1 holds "ten", which
        /// therefore appears here as well as among the units.
        /// </summary>
        public static readonly Lst<string> NumberTensMap = List("zero", "ten", "twenty", "thirty", "forty",
                                                                "fifty", "sixty", "seventy", "eighty", "ninety");

        /// <summary>
        /// Keyed by the multiplier's numeric value, e.g. 1_000_000 maps to "million"; the
        /// predicates read only its Values.
        /// </summary>
        public static readonly Map<int, string> NumberBaseMap = Map(
            (100,         "hundred"),
            (1_000,       "thousand"),
            (1_000_000,   "million"),
            (1_000_000_000, "billion")
        );

        #endregion


        #region Ordinals

        /// <summary>
        /// Maps each cardinal word to its ordinal form; the validators read only the Values, as
        /// endings to match and as tokens to strip.
        /// </summary>
        public static readonly Map<string, string> OrdinalMap = Map(
            ("zero",         "zeroth"),
            ("one",          "first"),
            ("two",          "second"),
            ("three",        "third"),
            ("four",         "fourth"),
            ("five",         "fifth"),
            ("six",          "sixth"),
            ("seven",        "seventh"),
            ("eight",        "eighth"),
            ("nine",         "ninth"),
            ("ten",          "tenth"),
            ("eleven",       "eleventh"),
            ("twelve",       "twelfth"),
            ("thirteen",     "thirteenth"),
            ("fourteen",     "fourteenth"),
            ("fifteen",      "fifteenth"),
            ("sixteen",      "sixteenth"),
            ("seventeen",    "seventeenth"),
            ("eighteen",     "eighteenth"),
            ("nineteen",     "nineteenth"),
            ("twenty",       "twentieth"),
            ("thirty",       "thirtieth"),
            ("forty",        "fortieth"),
            ("fifty",        "fiftieth"),
            ("sixty",        "sixtieth"),
            ("seventy",      "seventieth"),
            ("eighty",       "eightieth"),
            ("ninety",       "ninetieth"),
            ("hundred",      "hundredth"),
            ("thousand",     "thousandth"),
            ("million",      "millionth"),
            ("billion",      "billionth"),
            (ResourceStrings.GetString(-2011838096), ResourceStrings.GetString(-2011838081))
        );

        /// <summary>
        /// Suffixes for digit ordinals, applied in this order by the numeral ordinal predicate.
        /// </summary>
        public static readonly Lst<string> OrdinalEndings = List("st", "nd", "rd", ResourceStrings.GetString(-2011838325));

        #endregion
    }
}
