/*
 * Wraps a string that is empty or made up only of English number words. The check deletes every
 * known word from the text and accepts it only when nothing is left.
 */
using System;
using System.Runtime.Serialization;
using LanguageExt;
using static LanguageExt.Prelude;

namespace TorvoTor.DataTypes.Numbers
{
    public class NumberWords : NewType<NumberWords, string, NumberWordsPredicate>
    {
        public NumberWords(string value) : base(value) { }

        public NumberWords(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public bool IsEmpty() => this == NumberWords.Empty;

        public static NumberWords Empty => new NumberWords(string.Empty);

        public static Option<NumberWords> Parse(string value) => Try(() => NumberWords.New(value)).Match(_ => (Option<NumberWords>)_, _ => None);
    }

    public struct NumberWordsPredicate : LanguageExt.TypeClasses.Pred<string>
    {
        /// <summary>
        /// Example: "ninetynine" loses "ninety" in the tens pass and "nine" in the units pass,
        /// leaving "", so it passes. Matching is case-sensitive, and any character left over makes
        /// it fail.
        /// </summary>
        public bool True(string value) => (value == string.Empty) || (value != null && valueStartWithNumber(value).Length == 0);

        static string valueStartWithNumber(string value) =>
            replaceToken(NumberMaps.NumberBaseMap.Values, value)
                .Apply(v => replaceToken(NumberMaps.NumberTensMap, v))
                .Apply(v => replaceToken(NumberMaps.NumberUnitsMap, v))
                .Apply(v => replaceToken(Seq("and", "point", "negative", ResourceStrings.GetString(-2011838254)), v));

        /// <summary>
        /// FoldBack walks the tokens from last to first, so in the units list "nineteen" is removed
        /// before "nine" can split it.
        /// </summary>
        static string replaceToken(System.Collections.Generic.IEnumerable<string> tokens, string value) => tokens.FoldBack(value, (acc, token) => acc.Replace(token, string.Empty));
    }
}
