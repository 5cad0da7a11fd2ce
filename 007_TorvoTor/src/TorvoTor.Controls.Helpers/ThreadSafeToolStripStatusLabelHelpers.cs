using System.Windows.Forms;

namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// Status-strip label changes made on the strip's own thread.
    /// </summary>
    public static class ThreadSafeToolStripStatusLabelHelpers
    {
        /// <summary>Sets the status label's text.</summary>
        public static void SetStatusLabelText(ToolStripStatusLabel label, string text)
        {
            if (label == null)
                return;
            ThreadSafeHelpers.InvokeOnControl(label.Owner, () => label.Text = text);
        }
    }
}
