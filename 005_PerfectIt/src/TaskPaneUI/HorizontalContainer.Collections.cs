using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The names the task pane uses for the two areas of the horizontal layout.
    /// </summary>
    public partial class HorizontalContainer
    {
        /// <summary>The columns of panels (added by column and row).</summary>
        internal TableLayoutPanel ContentLayout => contentLayout;

        /// <summary>The header above them, holding the top menu.</summary>
        internal Panel HeaderPanel => headerPanel;
    }
}
