/*
 * Builds a fixed-size dialog in code from the view model, with an optional image at the top left,
 * the message and explanation beside it, and OK and Cancel at the bottom right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.PerfectIt.UI.Winforms.ViewModels
{
    /// <summary>
    /// A dialog showing a <see cref="MessageWithImageFormViewModel"/>: the image (when there is
    /// one) beside the message and its explanation, with OK and Cancel.
    /// </summary>
    public class MessageWithImageForm : Form
    {
        public MessageWithImageForm(MessageWithImageFormViewModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            Text = model.Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 200);

            // The text starts at 12 without an image and at 88 with one (12 margin, 64 image, 12
            // gap). Its width, 448 minus that start, leaves a 12-pixel right margin in the
            // 460-wide client area.
            int left = 12;
            model.Image.IfSome(image =>
            {
                Controls.Add(new PictureBox { Image = image, Location = new Point(12, 12), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom });
                left = 88;
            });
            // The explanation is added after a blank line only when it is not empty.
            var text = model.Message + (string.IsNullOrEmpty(model.Explanation) ? string.Empty : Environment.NewLine + Environment.NewLine + model.Explanation);
            Controls.Add(new System.Windows.Forms.Label { Text = text, Location = new Point(left, 12), Size = new Size(448 - left, 140) });
            var ok = new Button { Text = model.OkText, DialogResult = DialogResult.OK, Location = new Point(292, 162), Size = new Size(75, 27) };
            var cancel = new Button { Text = model.CancelText, DialogResult = DialogResult.Cancel, Location = new Point(373, 162), Size = new Size(75, 27) };
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter presses OK and Escape presses Cancel, and each button's DialogResult closes a
            // modal dialog with that result.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
