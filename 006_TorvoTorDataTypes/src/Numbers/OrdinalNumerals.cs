/*
 * Wraps a string that is empty or a digit ordinal such as "3rd". The predicate folds over the
 * ordinal suffixes, deleting each one from the text and recording whether the text ended with it.
 * It then requires that flag to be set and the remainder to parse as an int.
 */
using System;
using System.Runtime.Serialization;
using LanguageExt;
using static LanguageExt.Prelude;

namespace TorvoTor.DataTypes.Numbers
{
    public class OrdinalNumerals : NewType<OrdinalNumerals, string, OrdinalNumeralsPredicate>
    {
        public OrdinalNumerals(string value) : base(value) { }

        public OrdinalNumerals(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public bool IsEmpty() => this == OrdinalNumerals.Empty;

        public static OrdinalNumerals Empty => OrdinalNumerals.New(string.Empty);

        public static Option<OrdinalNumerals> Parse(string value) => Try(() => OrdinalNumerals.New(value)).Match(_ => (Option<OrdinalNumerals>)_, _ => None);
    }

    public struct OrdinalNumeralsPredicate : LanguageExt.TypeClasses.Pred<string>
    {
        public bool True(string value)
        {
            if (value == string.Empty) return true;

            // The fold starts from (false, value) and carries the flag and the shrinking text
            // through each suffix in list order.
            return value != null && NumberMaps.OrdinalEndings
                                              .Fold((false, value), removeOrdinalEndings)
                                              .Apply(args => endsWithOrdinalEnding(args.Item1, args.Item2));
        }

        static bool endsWithOrdinalEnding(bool endsWithOrdinal, string token) =>
            endsWithOrdinal && isOrdinalToken(token);

        static bool isOrdinalToken(string token) => parseInt(token).IsSome;

        /// <summary>
        /// The end check sees the text left by earlier suffixes, and Replace removes the suffix
        /// everywhere. So "22nd" becomes "22" with the flag set, while a bare "st" leaves "" and
        /// fails parsing.
        /// </summary>
        static (bool endsWithOrdinal, string token) removeOrdinalEndings((bool endsWithOrdinal, string token) args, string ordinalEnding)
        {
            var endsWithOrdinal = args.endsWithOrdinal || args.token.EndsWith(ordinalEnding);
            var newToken        = args.token.Replace(ordinalEnding, string.Empty);

            return (endsWithOrdinal, newToken);
        }
    }
}
