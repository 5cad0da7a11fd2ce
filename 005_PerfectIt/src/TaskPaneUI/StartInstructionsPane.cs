using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// The instructions above the result lists: a group whose title tells what the lists show.
    /// </summary>
    public class StartInstructionsPane : UserControl
    {
        /// <summary>The group whose title the pane sets for the document and check.</summary>
        internal readonly GroupBox groupBoxListBoxes;

        /// <summary>The instruction text inside the group.</summary>
        internal readonly System.Windows.Forms.Label instructionsLabel;

        public StartInstructionsPane()
        {
            groupBoxListBoxes = new GroupBox { Name = "groupBoxListBoxes", Dock = DockStyle.Fill };
            instructionsLabel = new System.Windows.Forms.Label { Name = "instructionsLabel", Dock = DockStyle.Fill, Text = "Select an item to see it in the document." };
            groupBoxListBoxes.Controls.Add(instructionsLabel);
            Controls.Add(groupBoxListBoxes);
            Name = "StartInstructionsPane";
            Size = new Size(300, 60);
        }
    }
}
