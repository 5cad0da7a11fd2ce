using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The names the task pane uses for the navigation buttons, the "unregistered" notice and the
    /// link that offers the issues as comments.
    /// </summary>
    public partial class ErrorNavigationPane
    {
        /// <summary>Moves on (next issue, or restart/close at the end of a check).</summary>
        internal TorvoTor.Controls.BlueButton forwardButton => nextButton;

        /// <summary>Moves back (previous issue, or back to the start).</summary>
        internal TorvoTor.Controls.SimpleButton backButton => previousButton;

        internal TorvoTor.Controls.BlueButton NextButton => nextButton;

        internal TorvoTor.Controls.SimpleButton PreviousButton => previousButton;

        internal TorvoTor.Controls.SimpleButton SkipButton => skipButton;

        /// <summary>Shown while the product is not registered.</summary>
        internal System.Windows.Forms.Label unregisteredLabel;

        /// <summary>Offered once all issues of a check are dealt with.</summary>
        internal System.Windows.Forms.LinkLabel learnOnComments;

        private void InitializeExtraControls()
        {
            unregisteredLabel = new System.Windows.Forms.Label
            {
                Name = "unregisteredLabel",
                Text = "Unregistered",
                ForeColor = Color.Firebrick,
                AutoSize = true,
                Location = new Point(8, 40),
                Visible = false
            };
            learnOnComments = new System.Windows.Forms.LinkLabel
            {
                Name = "learnOnComments",
                Text = "Show the issues as comments",
                AutoSize = true,
                Location = new Point(94, 40),
                Visible = false
            };
            Controls.Add(unregisteredLabel);
            Controls.Add(learnOnComments);
            Height += 20;
            // Narrower than this the reset button (anchored to both sides) would lose its width,
            // and Mono's layout would then widen it over the next button when the pane comes back.
            MinimumSize = new Size(Width - skipButton.Width + 1, 0);
        }

        /// <summary>Offers the comments link once the check has no issues left.</summary>
        internal void ShowCommentsLink()
        {
            learnOnComments.Visible = true;
        }

        /// <summary>
        /// Shows where the pane is among the groups of the check: the back button works from the
        /// second group on.
        /// </summary>
        internal void SetPosition(int index, int lastIndex)
        {
            SetPreviousEnabled(index, lastIndex + 1);
        }
    }
}
