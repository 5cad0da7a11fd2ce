using System.Windows.Forms;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Services
{
    /// <summary>Shows a text to the user in a message box.</summary>
    public static class MessageBoxDisplayService
    {
        public static void DisplayMessage(string caption, string text) =>
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
}
