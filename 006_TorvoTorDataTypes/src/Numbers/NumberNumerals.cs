/*
 * Wraps a string that is either empty or parses as an int, with helpers to build one from an int
 * and to read it back as an optional int.
 */
using System.Runtime.Serialization;
using LanguageExt;
using static LanguageExt.Prelude;

namespace TorvoTor.DataTypes.Numbers
{
    public class NumberNumerals : NewType<NumberNumerals, string, NumberNumeralsPredicate>
    {
        public NumberNumerals(string value) : base(value) { }

        public NumberNumerals(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public bool IsEmpty() => this == NumberNumerals.Empty;

        /// <summary>
        /// Empty gives None without trying to parse ""; otherwise parseInt yields Some for text
        /// like "-42".
        /// </summary>
        public Option<int> ToInt() { return IsEmpty() ? None : parseInt(Value); }

        public static NumberNumerals Empty => NumberNumerals.New(string.Empty);

        public static NumberNumerals New(string value) => new NumberNumerals(value);

        public static NumberNumerals New(int value) => NumberNumerals.New(value.ToString());

        /// <summary>
        /// Construction throws when the predicate rejects the string; Try catches that and the
        /// match turns it into None, so "abc" gives None.
        /// </summary>
        public static Option<NumberNumerals> Parse(string value) => Try(() => NumberNumerals.New(value)).Match(_ => (Option<NumberNumerals>)_, _ => None);
    }

    public struct NumberNumeralsPredicate : LanguageExt.TypeClasses.Pred<string>
    {
        public bool True(string value) => (value == string.Empty) || isNumberNumerals(value);

        static bool isNumberNumerals(string value) => parseInt(value).IsSome;
    }
}
