namespace TorvoTor.Controls
{
    /// <summary>
    /// The pane's progress bar (continuous).
    /// </summary>
    public class ProgressBar : System.Windows.Forms.ProgressBar
    {
        public ProgressBar()
        {
            Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        }
    }
}
