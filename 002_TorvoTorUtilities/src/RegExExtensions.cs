/*
 * Exposes regex matches as IEnumerable<Match>, and returns an empty sequence when the Regex or
 * MatchCollection is null.
 */
using LanguageExt;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TorvoTor.Utilities
{
    public static class RegexExtensions
    {
        /// <summary>
        /// Cast gives typed Match items for use with LINQ.
        /// </summary>
        public static IEnumerable<Match> ToEnumerableSafe(this MatchCollection matches)
            => matches?.Cast<Match>() ?? Seq<Match>.Empty;

        public static IEnumerable<Match> MatchesSafe(this Regex regex, string input, int startat)
            => regex?.Matches(input, startat).ToEnumerableSafe() ?? Seq<Match>.Empty;
        public static IEnumerable<Match> MatchesSafe(this Regex regex, string input)
            => regex?.Matches(input).ToEnumerableSafe() ?? Seq<Match>.Empty;
    }
}
