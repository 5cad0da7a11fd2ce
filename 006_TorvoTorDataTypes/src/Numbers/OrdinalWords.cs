/*
 * Wraps a string that is empty or an English ordinal written in words. It must end with one of the
 * ordinal forms, and deleting every ordinal, multiplier, tens and unit word, plus extras such as
 * "and" and "point", must leave nothing.
 */
using System;
using System.Runtime.Serialization;
using LanguageExt;
using static LanguageExt.Prelude;

namespace TorvoTor.DataTypes.Numbers
{
    public class OrdinalWords : NewType<OrdinalWords, string, OrdinalWordsPredicate>
    {
        public OrdinalWords(string value) : base(value) { }

        public OrdinalWords(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public bool IsEmpty() => this == OrdinalWords.Empty;

        public static OrdinalWords Empty => OrdinalWords.New(string.Empty);

        public static Option<OrdinalWords> Parse(string value) => Try(() => OrdinalWords.New(value)).Match(_ => (Option<OrdinalWords>)_, _ => None);
    }

    public struct OrdinalWordsPredicate : LanguageExt.TypeClasses.Pred<string>
    {
        public bool True(string value) => (value == string.Empty) || (value != null && isOrdinal_Word(value) && restOfStringHasNoNumberWords(value).Length == 0);

        /// <summary>
        /// Only the final ending is checked here, so "onehundredth" passes this step on
        /// "hundredth".
        /// </summary>
        static bool isOrdinal_Word(string value) => NumberMaps.OrdinalMap.Values.Fold(false, (acc, ending)=> acc || value.EndsWith(ending));

        /// <summary>
        /// Ordinal forms go first so that whole words like "sixth" are removed before the units
        /// pass could strip out their "six" part.
        /// </summary>
        static string restOfStringHasNoNumberWords(string value) =>
            replaceToken(NumberMaps.OrdinalMap.Values, value)
                .Apply(v => replaceToken(NumberMaps.NumberBaseMap.Values, v))
                .Apply(v => replaceToken(NumberMaps.NumberTensMap, v))
                .Apply(v => replaceToken(NumberMaps.NumberUnitsMap, v))
                .Apply(v => replaceToken(Seq("and", "point", "negative", ResourceStrings.GetString(-2011838254)), v));

        static string replaceToken(System.Collections.Generic.IEnumerable<string> tokens, string value) => tokens.FoldBack(value, (acc, token) => acc.Replace(token, string.Empty));
    }
}
