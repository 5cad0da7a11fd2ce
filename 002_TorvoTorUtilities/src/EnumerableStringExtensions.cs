/*
 * Tests whether any string in a sequence starts with, ends with or contains a given value,
 * treating null elements as non-matches.
 */
namespace TorvoTor.Utilities
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Helper extension methods for IEnumerable operating over sequences of strings
    /// </summary>
    public static class EnumerableStringExtensions
    {
        /// <summary>
        /// StartsWith and EndsWith here compare by current culture, while Contains compares
        /// ordinally.
        /// </summary>
        public static bool AnyStartWith(this IEnumerable<string> list, string value) =>
            list.Any(a => a?.StartsWith(value) ?? false);

        public static bool AnyEndWith(this IEnumerable<string> list, string value) =>
            list.Any(a => a?.EndsWith(value) ?? false);

        public static bool AnyContain(this IEnumerable<string> list, string value) =>
            list.Any(a => a?.Contains(value) ?? false);
    }
}
