using System;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;

namespace TorvoTor.PerfectIt.UI.Winforms.Helpers
{
    /// <summary>
    /// The detailed explanation of a check in a style, and the addresses its page uses: the
    /// blank page, and the exit link that closes the explanation.
    /// </summary>
    public static class StyleDetailedExplanationHelpers
    {
        /// <summary>The page shown when there is nothing to show.</summary>
        public static readonly Uri BlankUri = new Uri("about:blank");

        /// <summary>The link that closes the explanation.</summary>
        public static readonly Uri ExitUri = new Uri("about:exit");

        public static bool IsBlankUriToken(Uri uri) => uri == null || Uri.Compare(uri, BlankUri, UriComponents.AbsoluteUri, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;

        public static bool IsExitUriToken(Uri uri) => uri != null && Uri.Compare(uri, ExitUri, UriComponents.AbsoluteUri, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;

        /// <summary>
        /// The explanation the style gives for the check (its instructions for the check), if
        /// any.
        /// </summary>
        public static Option<DetailedExplanationViewModel> BuildDetailedExplanation(StyleDefinition style, CheckType check)
        {
            if (style == null || check == null)
                return Option<DetailedExplanationViewModel>.None;
            return style.GetStyleResultsForCheck(check)
                .Map(results => results.Instructions)
                .Filter(text => !string.IsNullOrWhiteSpace(text))
                .Map(text => DetailedExplanationViewModel.New(check.DisplayName?.Value, text));
        }
    }
}
