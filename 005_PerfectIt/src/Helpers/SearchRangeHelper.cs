using TorvoTor.Logging.NLog.Tracer.Adapters;
using LanguageExt;
using System.Text;
using System.Text.RegularExpressions;

namespace PerfectIt.Helpers
{
    public static class SearchRangeHelper
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(SearchRangeHelper));

        /// <summary>
        /// Returns true only if the lowercased text, cut at the first line break or tab, ends up equal to
        /// a variation. Every prefix overwrites the result, so "cat" against "ca" fails while "ca"
        /// alone matches.
        /// </summary>
        public static bool CheckTermMatchesVariations(string termRange, Lst<string> variations)
        {
            if (string.IsNullOrWhiteSpace(termRange))
            {
                return false;
            }

            var hasMatch = false;
            // A cheap pre-filter: some variation must occur anywhere in the lowercased text. It
            // uses ordinal Contains, not a real first-character test.
            if (HasFirstCharacterMatch(termRange, variations))
            {
                var currentRange = new StringBuilder();
                // Lowercases the text and turns runs of spaces into one space; line breaks and
                // tabs are kept, so the loop below stops at them.
                termRange = RemoveRedundantSpaces(termRange);

                for (int i = 0; i < termRange.Length; i++)
                {
                    var character = termRange[i];
                    var characterString = character.ToString();

                    // Dont include line breaks and new lines
                    if (character != ' ' && string.IsNullOrWhiteSpace(characterString))
                    {
                        // Ends the scan at the first line break or tab; spaces stay part of the
                        // compared phrase. Text that begins with a space never matches.
                        break;
                    }

                    currentRange.Append(characterString);

                    hasMatch = variations.Any(variation => variation == currentRange.ToString());
                }
            }
            return hasMatch;
        }

        private static string RemoveRedundantSpaces(string input) => Regex.Replace(input.ToLower(), @"[^\S\n\r\t\v]+", " ");

        private static bool HasFirstCharacterMatch(string termRange, Lst<string> variations) => variations.Any(termRange.ToLower().Contains);
    }
}
