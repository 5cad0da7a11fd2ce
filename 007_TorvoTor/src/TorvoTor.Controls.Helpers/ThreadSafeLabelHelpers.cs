using System.Windows.Forms;

namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// Label changes made on the label's own thread.
    /// </summary>
    public static class ThreadSafeLabelHelpers
    {
        /// <summary>Sets the label's text.</summary>
        public static void SetLabelText(System.Windows.Forms.Label label, string text)
        {
            if (label == null)
                return;
            ThreadSafeHelpers.InvokeOnControl(label, () => label.Text = text);
        }
    }
}
