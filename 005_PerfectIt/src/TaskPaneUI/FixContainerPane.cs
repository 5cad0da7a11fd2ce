using System;
using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The fix choices of the current issue: the preferred and the alternative form, the
    /// description of the fix and, for bespoke checks, the style's own description.
    /// </summary>
    public class FixContainerPane : UserControl
    {
        internal readonly GroupBox Group;
        internal readonly TorvoTor.Controls.CheckBox PreferredRadioButton;
        internal readonly TorvoTor.Controls.CheckBox AlternativeRadioButton;
        internal readonly System.Windows.Forms.Label DescriptionOfFix;
        internal readonly System.Windows.Forms.Label labelBespokeDescription;
        private readonly ToolTip _toolTip = new ToolTip();

        /// <summary>True while the choices are being filled; clicks in that time are not the user's.</summary>
        internal bool Updating { get; set; }

        public FixContainerPane()
        {
            Group = new GroupBox { Name = "Group", Dock = DockStyle.Fill, Text = "Fix" };
            PreferredRadioButton = new TorvoTor.Controls.CheckBox { Name = "PreferredRadioButton", Appearance = Appearance.Normal, AutoSize = true, Location = new Point(8, 20) };
            AlternativeRadioButton = new TorvoTor.Controls.CheckBox { Name = "AlternativeRadioButton", AutoSize = true, Location = new Point(8, 44) };
            DescriptionOfFix = new System.Windows.Forms.Label { Name = "DescriptionOfFix", Location = new Point(8, 70), Size = new Size(276, 40), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            labelBespokeDescription = new System.Windows.Forms.Label { Name = "labelBespokeDescription", Location = new Point(8, 70), Size = new Size(276, 40), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Visible = false };
            // The two forms exclude each other, as radio buttons do.
            PreferredRadioButton.CheckedChanged += (s, e) => { if (PreferredRadioButton.Checked) AlternativeRadioButton.Checked = false; };
            AlternativeRadioButton.CheckedChanged += (s, e) => { if (AlternativeRadioButton.Checked) PreferredRadioButton.Checked = false; };
            // Selected from code while the choices are filled, an option is chosen, as a radio button is when it gets the focus.
            PreferredRadioButton.Enter += (s, e) => { if (Updating) PreferredRadioButton.Checked = true; };
            Group.Controls.AddRange(new Control[] { PreferredRadioButton, AlternativeRadioButton, DescriptionOfFix, labelBespokeDescription });
            Controls.Add(Group);
            Name = "FixContainerPane";
            Size = new Size(300, 118);
        }

        /// <summary>Sets the tooltip of the fix choices (none when empty).</summary>
        internal void Populate(string tooltip)
        {
            Updating = true;
            try
            {
                _toolTip.SetToolTip(PreferredRadioButton, tooltip ?? string.Empty);
                _toolTip.SetToolTip(AlternativeRadioButton, tooltip ?? string.Empty);
            }
            finally
            {
                Updating = false;
            }
        }
    }
}
