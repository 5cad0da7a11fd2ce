using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.UI.Winforms.Helpers;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;

namespace TorvoTor.PerfectIt.UI.Winforms.Presenters
{
    /// <summary>
    /// Builds what the details area shows for one group of results of a check run.
    /// </summary>
    public static class IssueInfoPresenter
    {
        /// <summary>
        /// The view model for the result group at <paramref name="group"/>: the check's name, the
        /// forms found with their counts, the further text of the group as tooltip, the style's
        /// explanation for the check, and whether the "prefer the other option" balloon applies
        /// (the style has no preference for a group with two forms). Left when the run has no
        /// such group.
        /// </summary>
        public static Either<Failure, IssueInfoViewModel> BuildViewModel(StyleDefinition style, TestData checkData, int group, bool isMultiChangeGroup)
        {
            if (checkData == null || checkData.arrResultsString == null || checkData.arrResultsCount == null)
                return Failure.New("The check has no results.");
            if (group < 0 || group > checkData.arrResultsString.GetUpperBound(0) || group > checkData.arrResultsCount.GetUpperBound(0))
                return Failure.New($"The check has no result group {group}.");

            var check = checkData.TestType;
            string main = Cell(checkData.arrResultsString, group, 0);
            string reverse = Cell(checkData.arrResultsString, group, 1);
            string extra = Cell(checkData.arrResultsString, group, 2);
            int mainCount = Count(checkData.arrResultsCount, group, 0);
            int reverseCount = Count(checkData.arrResultsCount, group, 1);
            int preference = Count(checkData.arrResultsCount, group, 3);

            string description = string.IsNullOrEmpty(reverse)
                ? (mainCount > 0 ? $"{main} ({mainCount})" : main)
                : $"{main} ({mainCount}) / {reverse} ({reverseCount})";

            var explanation = StyleDetailedExplanationHelpers.BuildDetailedExplanation(style, check);
            bool offerOtherOption = !isMultiChangeGroup && !string.IsNullOrEmpty(reverse) && preference == 0;

            return new IssueInfoViewModel(
                check?.DisplayName?.Value ?? string.Empty,
                description,
                string.IsNullOrEmpty(extra) ? Option<string>.None : Option<string>.Some(extra),
                explanation,
                offerOtherOption);
        }

        private static string Cell(string[,] values, int row, int column) =>
            column <= values.GetUpperBound(1) ? values[row, column] ?? string.Empty : string.Empty;

        private static int Count(int[,] values, int row, int column) =>
            column <= values.GetUpperBound(1) ? values[row, column] : 0;
    }
}
