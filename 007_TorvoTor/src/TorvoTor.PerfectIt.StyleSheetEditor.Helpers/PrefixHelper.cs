using System.Linq;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Helpers
{
    /// <summary>Compares prefix settings, which styles write as ";(pre-);" or plainly as "pre-".</summary>
    public static class PrefixHelper
    {
        /// <summary>True when both name the same prefix, ignoring the ";(" ");" wrapping, spaces and case.</summary>
        public static bool IsPrefixValuesSame(string first, string second) =>
            Normalise(first) == Normalise(second);

        private static string Normalise(string value) =>
            new string((value ?? string.Empty).Where(c => c != ';' && c != '(' && c != ')' && !char.IsWhiteSpace(c)).ToArray()).ToLowerInvariant();
    }
}
