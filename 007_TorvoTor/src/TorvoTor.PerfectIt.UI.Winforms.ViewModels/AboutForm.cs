using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TorvoTor.PerfectIt.UI.Winforms.ViewModels
{
    /// <summary>
    /// The About box: the product's image and title, the version, and the licence details of the
    /// <see cref="AboutFormViewModel"/> it is given.
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm(AboutFormViewModel model)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            Text = model.Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 300);

            var picture = new PictureBox { Image = model.Image, Location = new Point(12, 12), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom };
            DetailsLabel = new System.Windows.Forms.Label { Location = new Point(88, 12), Size = new Size(320, 240), Text = DetailsText(model) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(333, 262), Size = new Size(75, 27) };
            Controls.AddRange(new Control[] { picture, DetailsLabel, ok });
            AcceptButton = ok;
            CancelButton = ok;
        }

        public AboutFormViewModel Model { get; }

        /// <summary>The label holding the version and licence details.</summary>
        public System.Windows.Forms.Label DetailsLabel { get; }

        /// <summary>The lines of the details: the expiry only when the licence has one, each unlocked item on its own line.</summary>
        internal static string DetailsText(AboutFormViewModel model)
        {
            var lines = new System.Collections.Generic.List<string>
            {
                model.ApplicationName,
                "Version: " + model.Version,
                "Licensed to: " + model.Licensee,
                "Licence: " + model.LicenseType
            };
            if (model.Expiry != DateTime.MinValue)
                lines.Add("Expires: " + model.Expiry.ToShortDateString());
            if (model.Unlocks.Count > 0)
            {
                lines.Add("Unlocks:");
                lines.AddRange(model.Unlocks.Select(u => "  " + u));
            }
            if (!string.IsNullOrEmpty(model.Message))
            {
                lines.Add(string.Empty);
                lines.Add(model.Message);
            }
            return string.Join(Environment.NewLine, lines);
        }
    }
}
