using System;
using System.Text;

namespace TorvoTor.Utilities
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// The value factory is called only when the predicate holds, so costly or index-sensitive
        /// values are not built otherwise.
        /// </summary>
        public static StringBuilder AppendIf<T>(this StringBuilder stringBuilder, Func<StringBuilder, bool> predicate, Func<T> trueValue)
            => !predicate(stringBuilder) ? stringBuilder : stringBuilder.Append(trueValue());

        /// <summary>
        /// Exactly one of the two factories is called, chosen by the predicate on the builder's
        /// current state.
        /// </summary>
        public static StringBuilder AppendIf<T>(this StringBuilder stringBuilder, Func<StringBuilder, bool> predicate, Func<T> trueValue, Func<T> falseValue)
            => !predicate(stringBuilder) ? stringBuilder.Append(falseValue()) : stringBuilder.Append(trueValue());

        /// <summary>
        /// Returns true if the string builder is null or its length is 0
        /// </summary>
        public static bool IsEmpty(this StringBuilder sb)
            => sb == null || sb.Length == 0;

        /// <summary>
        /// Trims the end of the StringBuilder of all characters for which Char.IsWhiteSpace() is true.
        /// </summary>
        /// <param name="sb">The StringBuilder</param>
        /// <returns>StringBuilder</returns>
        public static StringBuilder TrimEnd(this StringBuilder sb)
            => sb.TrimEnd(char.IsWhiteSpace);

        /// <summary>
        /// Scans back from the last character while the delegate matches, then cuts the length
        /// once; an all-matching builder ends empty.
        /// </summary>
        private static StringBuilder TrimEnd(this StringBuilder sb, Func<char, bool> trimDelegate)
        {
            // Gaurd
            if (sb == null || sb.IsEmpty()) return sb;

            // Iterate & trim from the back as requested
            int pos = sb.Length - 1;
            // The loop has an empty body; all work happens in its condition and decrement.
            for (; pos >= 0 && trimDelegate(sb[pos]); pos--) ;

            // Update the length if needed
            if (pos < sb.Length - 1)
                sb.Length = pos + 1;

            return sb;
        }
    }
}
