using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.Controls.Forms
{
    /// <summary>
    /// A small modeless window shown while long work runs: an instruction text, the step now
    /// running, and a progress bar that the work moves on.
    /// </summary>
    public class WaitForm : Form
    {
        private readonly System.Windows.Forms.Label _instructionLabel;
        private readonly System.Windows.Forms.Label _stepLabel;
        private readonly System.Windows.Forms.ProgressBar _progress;

        /// <param name="instructions">The text explaining what is running.</param>
        /// <param name="caption">The window's title.</param>
        public WaitForm(string instructions, string caption)
        {
            Text = caption ?? string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 140);
            Padding = new Padding(12);

            _instructionLabel = new System.Windows.Forms.Label { Dock = DockStyle.Top, Height = 56, Text = instructions ?? string.Empty };
            _stepLabel = new System.Windows.Forms.Label { Dock = DockStyle.Top, Height = 28 };
            _progress = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Top, Height = 20, Minimum = 0, Maximum = 100 };
            Controls.Add(_progress);
            Controls.Add(_stepLabel);
            Controls.Add(_instructionLabel);
        }

        /// <summary>The text explaining what is running.</summary>
        public string InstructionText
        {
            get => _instructionLabel.Text;
            set => _instructionLabel.Text = value ?? string.Empty;
        }

        /// <summary>
        /// Shows the step now running; a non-empty heading is shown before it ("heading: step").
        /// </summary>
        public void AddInstruction(string step, string heading)
        {
            _stepLabel.Text = string.IsNullOrEmpty(heading) ? step ?? string.Empty : heading + ": " + step;
            _stepLabel.Refresh();
        }

        /// <summary>Moves the progress bar on by the amount given; it stays full past 100.</summary>
        public void AddToProgress(int amount)
        {
            _progress.Value = Math.Max(_progress.Minimum, Math.Min(_progress.Maximum, _progress.Value + amount));
            _progress.Refresh();
        }

        /// <summary>Empties the progress bar.</summary>
        public void ResetProgress()
        {
            _progress.Value = _progress.Minimum;
            _progress.Refresh();
        }
    }
}
