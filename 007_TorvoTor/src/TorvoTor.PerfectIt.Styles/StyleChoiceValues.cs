using LanguageExt;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>
    /// The choices of one group of a style's rule seen as one entry: every text searched for,
    /// every house-style replacement, and whether the entry is only to be ignored (never found).
    /// </summary>
    public sealed class StyleChoiceValues
    {
        public StyleChoiceValues(Lst<string> searchTerms, Lst<string> replaceTerms, bool ignore)
        {
            SearchTerms = searchTerms;
            ReplaceTerms = replaceTerms;
            Ignore = ignore;
        }

        public Lst<string> SearchTerms { get; }

        public Lst<string> ReplaceTerms { get; }

        public bool Ignore { get; }
    }
}
