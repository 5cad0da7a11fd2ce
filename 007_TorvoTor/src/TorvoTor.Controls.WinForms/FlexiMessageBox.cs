using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.Controls.WinForms
{
    /// <summary>
    /// A message box that sizes itself to its text, up to most of the screen, and scrolls what
    /// does not fit (long lists of comments and the like); its text can be selected and copied.
    /// </summary>
    public class FlexiMessageBox : Form
    {
        private readonly TextBox _text;
        private readonly FlowLayoutPanel _buttons;

        private FlexiMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Text = string.IsNullOrEmpty(caption) ? Application.ProductName : caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Padding = new Padding(10);

            _text = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Control,
                Dock = DockStyle.Fill,
                Text = (text ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine),
                TabStop = false
            };
            _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };

            foreach (var result in ButtonsOf(buttons))
            {
                var button = new Button { Text = result.ToString(), DialogResult = result, AutoSize = true };
                _buttons.Controls.Add(button);
                if (AcceptButton == null)
                    AcceptButton = button;
                if (result == DialogResult.Cancel || result == DialogResult.No || buttons == MessageBoxButtons.OK)
                    CancelButton = button;
            }

            Controls.Add(_text);
            Controls.Add(_buttons);

            // Size to the text, within 300 x 120 and 80% of the screen.
            var area = Screen.PrimaryScreen.WorkingArea;
            var measured = TextRenderer.MeasureText(_text.Text.Length == 0 ? " " : _text.Text, _text.Font,
                new Size(area.Width * 8 / 10, int.MaxValue), TextFormatFlags.WordBreak);
            int width = Math.Min(Math.Max(measured.Width + 40, 300), area.Width * 8 / 10);
            int height = Math.Min(Math.Max(measured.Height + _buttons.Height + 40, 120), area.Height * 8 / 10);
            ClientSize = new Size(width, height);
            if (measured.Height + _buttons.Height + 40 > height)
                _text.ScrollBars = ScrollBars.Vertical;
        }

        /// <summary>The buttons of the set given, in the order they read (the first is the default).</summary>
        private static DialogResult[] ButtonsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        /// <summary>
        /// Shows the text in a modal box over the owner and returns the button chosen (closing
        /// the box counts as Cancel, or OK where OK is the only button).
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            using (var box = new FlexiMessageBox(text, caption, buttons, icon))
            {
                var result = owner != null ? box.ShowDialog(owner) : box.ShowDialog();
                if (result == DialogResult.Cancel && buttons == MessageBoxButtons.OK)
                    result = DialogResult.OK;
                if (result == DialogResult.Cancel && buttons == MessageBoxButtons.YesNo)
                    result = DialogResult.No;
                return result;
            }
        }
    }
}
