using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.PerfectIt.ConnectorUI.Commands
{
    /// <summary>
    /// A dialog asking for one line of text: a prompt, a box filled with a suggested value, and
    /// OK / Cancel. After OK, <see cref="TextInputted"/> holds what the user typed.
    /// </summary>
    public class InputBox : Form
    {
        private readonly System.Windows.Forms.Label _prompt;
        private readonly TextBox _input;

        /// <param name="prompt">What the user is asked for.</param>
        /// <param name="defaultText">The value the box starts with.</param>
        public InputBox(string prompt, string defaultText)
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 130);

            _prompt = new System.Windows.Forms.Label { Text = prompt ?? string.Empty, Location = new Point(12, 12), Size = new Size(376, 40) };
            _input = new TextBox { Text = defaultText ?? string.Empty, Location = new Point(12, 56), Size = new Size(376, 23) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(232, 92), Size = new Size(75, 27) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 92), Size = new Size(75, 27) };
            Controls.AddRange(new Control[] { _prompt, _input, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The text in the box (what the user typed, once the dialog is closed).</summary>
        public string TextInputted => _input.Text;
    }
}
