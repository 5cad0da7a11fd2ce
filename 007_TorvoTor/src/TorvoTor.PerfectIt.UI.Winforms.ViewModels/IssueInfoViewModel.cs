using LanguageExt;

namespace TorvoTor.PerfectIt.UI.Winforms.ViewModels
{
    /// <summary>
    /// What the details area of the task pane shows for the current issue: the check's name, the
    /// description of the issue, the tooltip of the fix options, the detailed explanation and
    /// whether the "prefer the other option" balloon may be offered.
    /// </summary>
    public sealed class IssueInfoViewModel
    {
        public IssueInfoViewModel(string checkName, string descriptionOfIssue, Option<string> tooltipText,
            Option<DetailedExplanationViewModel> detailedExplanation, bool displayPreferOtherOptionBalloon)
        {
            CheckName = checkName ?? string.Empty;
            DescriptionOfIssue = descriptionOfIssue ?? string.Empty;
            TooltipText = tooltipText;
            DetailedExplanation = detailedExplanation;
            DisplayPreferOtherOptionBalloon = displayPreferOtherOptionBalloon;
        }

        /// <summary>Nothing to show.</summary>
        public static IssueInfoViewModel Empty { get; } =
            new IssueInfoViewModel(string.Empty, string.Empty, Option<string>.None, Option<DetailedExplanationViewModel>.None, false);

        public string CheckName { get; }

        public string DescriptionOfIssue { get; }

        public Option<string> TooltipText { get; }

        public Option<DetailedExplanationViewModel> DetailedExplanation { get; }

        public bool DisplayPreferOtherOptionBalloon { get; }

        /// <summary>A copy with the values given changed; a null argument keeps the current value.</summary>
        public IssueInfoViewModel With(string checkName = null, string descriptionOfIssue = null, Option<string>? tooltipText = null,
            Option<DetailedExplanationViewModel>? detailedExplanation = null, bool? displayPreferOtherOptionBalloon = null) =>
            new IssueInfoViewModel(
                checkName ?? CheckName,
                descriptionOfIssue ?? DescriptionOfIssue,
                tooltipText ?? TooltipText,
                detailedExplanation ?? DetailedExplanation,
                displayPreferOtherOptionBalloon ?? DisplayPreferOtherOptionBalloon);
    }
}
