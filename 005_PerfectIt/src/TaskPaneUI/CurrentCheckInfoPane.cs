using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The head of the details area: the name of the check and the description of the issue,
    /// with the buttons to choose a check, repeat it and see more about it.
    /// </summary>
    public class CurrentCheckInfoPane : UserControl
    {
        private const int AdvancedHeight = 40;
        private bool _lowHeight;

        /// <summary>The row of buttons (anchor of the scope balloon).</summary>
        internal readonly FlowLayoutPanel navigationPane;
        internal readonly TorvoTor.Controls.SimpleButton buttonSelectCheck;
        internal readonly TorvoTor.Controls.SimpleButton buttonRepeat;
        internal readonly TorvoTor.Controls.SimpleButton buttonSeeMore;
        internal readonly System.Windows.Forms.Label checkNameLabel;
        internal readonly System.Windows.Forms.Label descriptionLabel;

        /// <summary>The checks to choose from, shown under the choose button.</summary>
        internal readonly TorvoTor.Controls.PopupTreeView PopupTreeView;

        private readonly ToolStripDropDown _checksDropDown;

        public CurrentCheckInfoPane()
        {
            checkNameLabel = new System.Windows.Forms.Label { Name = "checkNameLabel", Dock = DockStyle.Top, Height = 22, Font = new Font(Font, FontStyle.Bold) };
            descriptionLabel = new System.Windows.Forms.Label { Name = "descriptionLabel", Dock = DockStyle.Top, Height = 40 };
            buttonSelectCheck = new TorvoTor.Controls.SimpleButton { Name = "buttonSelectCheck", Text = "Checks", AutoSize = true };
            buttonRepeat = new TorvoTor.Controls.SimpleButton { Name = "buttonRepeat", Text = "Repeat", AutoSize = true };
            buttonSeeMore = new TorvoTor.Controls.SimpleButton { Name = "buttonSeeMore", Text = "See more", AutoSize = true, Visible = false };
            navigationPane = new FlowLayoutPanel { Name = "navigationPane", Dock = DockStyle.Top, Height = AdvancedHeight };
            navigationPane.Controls.AddRange(new Control[] { buttonSelectCheck, buttonRepeat, buttonSeeMore });

            PopupTreeView = new TorvoTor.Controls.PopupTreeView { Name = "PopupTreeView", Size = new Size(260, 300), BorderStyle = BorderStyle.None };
            _checksDropDown = new ToolStripDropDown { Padding = Padding.Empty };
            _checksDropDown.Items.Add(new ToolStripControlHost(PopupTreeView) { AutoSize = false, Size = PopupTreeView.Size, Margin = Padding.Empty });
            buttonSelectCheck.Click += (s, e) => _checksDropDown.Show(buttonSelectCheck, new Point(0, buttonSelectCheck.Height));
            PopupTreeView.SelectedNodeChanged += (s, e) => _checksDropDown.Close();

            Controls.Add(descriptionLabel);
            Controls.Add(checkNameLabel);
            Controls.Add(navigationPane);
            Name = "CurrentCheckInfoPane";
            Size = new Size(300, 104);
        }

        /// <summary>
        /// In a low pane the button row is hidden, so the lists keep their room.
        /// </summary>
        internal bool LowHeight
        {
            get => _lowHeight;
            set
            {
                _lowHeight = value;
                navigationPane.Visible = !value;
            }
        }

        /// <summary>The height the button row takes (none while the pane is low).</summary>
        internal int GetAdvancedHeightOffset() => LowHeight ? 0 : navigationPane.Height;

        /// <summary>Shows the check's name and the description.</summary>
        internal void Populate(string checkName, string description, bool hasMore)
        {
            checkNameLabel.Text = checkName ?? string.Empty;
            descriptionLabel.Text = description ?? string.Empty;
            buttonSeeMore.Visible = hasMore;
        }
    }
}
