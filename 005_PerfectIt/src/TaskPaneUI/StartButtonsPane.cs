using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoTor.Licensing.Core.Models;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The start screen: the style to check against, the button that starts the check, and the
    /// "unregistered" link that offers activation.
    /// </summary>
    public class StartButtonsPane : UserControl
    {
        private readonly ILoggerService _logger;
        private readonly Func<Task> _start;
        private readonly Action _activate;

        /// <summary>The styles to check against (holds StyleListItems).</summary>
        internal readonly ComboBox StyleNames;

        /// <summary>Starts the check of the document.</summary>
        internal readonly TorvoTor.Controls.BlueButton StartButton;

        /// <summary>Opens the choice of the checks to run.</summary>
        internal readonly TorvoTor.Controls.SimpleButton btnStartProof;

        /// <summary>
        /// Opens the choice of the fix (anchor of the start view's balloons). The pane offsets those
        /// balloons by its left edge, so it sits at the left and they stay on the pane.
        /// </summary>
        internal readonly TorvoTor.Controls.SimpleButton buttonChooseFix;

        /// <summary>Opens the Legal Business World web page.</summary>
        internal readonly System.Windows.Forms.LinkLabel linkManagePresets;

        /// <summary>Shown while the product is not registered; a click offers activation.</summary>
        internal readonly System.Windows.Forms.LinkLabel unregisteredLabel;

        /// <summary>The picture of the current style (a blank placeholder: the art is not shipped).</summary>
        internal readonly PictureBox stylePicture;

        /// <summary>The name of the current style.</summary>
        internal readonly System.Windows.Forms.Label styleLabel;

        internal ComboBox cmbStyleSheet => StyleNames;
        internal ComboBox StyleComboBox => StyleNames;
        internal ComboBox presetPicker => StyleNames;
        internal TorvoTor.Controls.BlueButton btnStart => StartButton;

        /// <param name="logger">Logs a failed start.</param>
        /// <param name="start">Starts the check (run when the start button is clicked).</param>
        /// <param name="activate">Offers activation (run when the unregistered link is clicked).</param>
        public StartButtonsPane(ILoggerService logger, Func<Task> start, Action activate)
        {
            _logger = logger;
            _start = start;
            _activate = activate;

            StyleNames = new ComboBox { Name = "StyleNames", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8, 8), Size = new Size(284, 24), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            stylePicture = new PictureBox { Name = "stylePicture", Location = new Point(8, 40), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom };
            styleLabel = new System.Windows.Forms.Label { Name = "styleLabel", Location = new Point(64, 40), Size = new Size(228, 48), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            StartButton = new TorvoTor.Controls.BlueButton { Name = "StartButton", Text = "Start", Location = new Point(8, 96), Size = new Size(136, 30) };
            btnStartProof = new TorvoTor.Controls.SimpleButton { Name = "btnStartProof", Text = "Choose checks", Location = new Point(156, 96), Size = new Size(136, 30) };
            buttonChooseFix = new TorvoTor.Controls.SimpleButton { Name = "buttonChooseFix", Text = "Choose fix", Location = new Point(8, 96), Size = new Size(136, 30), Visible = false };
            linkManagePresets = new System.Windows.Forms.LinkLabel { Name = "linkManagePresets", Text = "Legal Business World", AutoSize = true, Location = new Point(8, 134) };
            unregisteredLabel = new System.Windows.Forms.LinkLabel { Name = "unregisteredLabel", Text = "Unregistered: activate", AutoSize = true, Location = new Point(156, 134), Visible = false };

            StartButton.Click += async (s, e) => await StartAsync();
            unregisteredLabel.LinkClicked += (s, e) => _activate?.Invoke();

            // The size comes first: the right-anchored controls keep their distance to the edge of
            // the size they were added at.
            Size = new Size(300, 158);
            Controls.AddRange(new Control[] { StyleNames, stylePicture, styleLabel, StartButton, btnStartProof, buttonChooseFix, linkManagePresets, unregisteredLabel });
            Name = "StartButtonsPane";
        }

        private async Task StartAsync()
        {
            if (_start == null)
                return;
            try
            {
                await _start();
            }
            catch (Exception ex)
            {
                _logger?.LogDebug(ex);
                throw;
            }
        }

        /// <summary>Shows the current style (its name and picture) on the start screen.</summary>
        public void RefreshStartScreenImages(ILicenseModel licenseModel, StyleDefinition style)
        {
            styleLabel.Text = style?.Id?.Name ?? string.Empty;
            stylePicture.Image = TorvoTor.Controls.Utilities.ImageResources.Blank(48);
        }
    }
}
