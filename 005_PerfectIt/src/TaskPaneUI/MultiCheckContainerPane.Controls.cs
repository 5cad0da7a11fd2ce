using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The names the task pane uses for the multi-document pane's controls.
    /// </summary>
    public partial class MultiCheckContainerPane
    {
        /// <summary>Opens the multi-document settings.</summary>
        internal Button btnMultiDocSettings => firstButton;

        /// <summary>Starts the multi-document run.</summary>
        internal Button btnRunMultiDoc => secondButton;
    }
}
