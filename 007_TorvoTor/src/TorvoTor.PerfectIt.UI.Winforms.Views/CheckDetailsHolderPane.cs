using System.Drawing;
using System.Windows.Forms;
using PerfectIt.TaskPaneUI;
using TorvoTor.PerfectIt.UI.Winforms.ViewModels;

namespace TorvoTor.PerfectIt.UI.Winforms.Views
{
    /// <summary>
    /// The details area of the task pane: the current check and issue on top, the fix choices
    /// below, and the detailed explanation, shown on request in place of the fix choices.
    /// </summary>
    public class CheckDetailsHolderPane : UserControl
    {
        private IssueInfoViewModel _model = IssueInfoViewModel.Empty;

        public CheckDetailsHolderPane()
        {
            CurrentCheckInfo = new CurrentCheckInfoPane { Dock = DockStyle.Top };
            FixContainer = new FixContainerPane { Dock = DockStyle.Top };
            DetailedExplanation = new DetailedExplanationPane { Dock = DockStyle.Top, Visible = false };
            Controls.Add(DetailedExplanation);
            Controls.Add(FixContainer);
            Controls.Add(CurrentCheckInfo);
            Name = "CheckDetailsHolderPane";
            Size = new Size(300, CurrentCheckInfo.Height + FixContainer.Height);
        }

        public CurrentCheckInfoPane CurrentCheckInfo { get; set; }

        public FixContainerPane FixContainer { get; set; }

        public DetailedExplanationPane DetailedExplanation { get; set; }

        /// <summary>Shows the issue: its check and description, the fix tooltip and whether there is more to see.</summary>
        public void PopulateControls(IssueInfoViewModel model)
        {
            _model = model ?? IssueInfoViewModel.Empty;
            CurrentCheckInfo.Populate(_model.CheckName, _model.DescriptionOfIssue, _model.DetailedExplanation.IsSome);
            FixContainer.Populate(_model.TooltipText.IfNone(string.Empty));
            _model.DetailedExplanation.Match(DetailedExplanation.Show, HideDetailedExplanation);
        }

        /// <summary>Shows the explanation of the issue (if it has one) in place of the fix choices.</summary>
        public void ShowDetailedExplanation()
        {
            if (_model.DetailedExplanation.IsNone)
                return;
            FixContainer.Visible = false;
            DetailedExplanation.Visible = true;
            Height = CurrentCheckInfo.Height + DetailedExplanation.Height;
        }

        /// <summary>Puts the fix choices back in place of the explanation.</summary>
        public void HideDetailedExplanation()
        {
            DetailedExplanation.Visible = false;
            FixContainer.Visible = true;
            Height = CurrentCheckInfo.Height + FixContainer.Height;
        }
    }
}
