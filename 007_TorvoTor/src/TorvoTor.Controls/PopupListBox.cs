using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.Controls
{
    /// <summary>
    /// A list box shown as a drop-down under a control: a click or Enter on an item closes it
    /// with the ItemClicked reason, Escape or a click elsewhere closes it otherwise.
    /// </summary>
    public class PopupListBox : ListBox
    {
        private const int MaxVisibleItems = 10;

        /// <summary>The drop-down the list is shown in.</summary>
        public ToolStripDropDown PopupWindow { get; }

        public PopupListBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = 26;
            BorderStyle = BorderStyle.None;
            var host = new ToolStripControlHost(this) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            PopupWindow = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
            PopupWindow.Items.Add(host);
        }

        /// <summary>Shows the list under the control, as wide as it.</summary>
        public void Show(Control owner)
        {
            int rows = Math.Max(1, Math.Min(Items.Count, MaxVisibleItems));
            var size = new Size(Math.Max(owner.Width, 100), rows * ItemHeight + 2);
            Size = size;
            var host = (ToolStripControlHost)PopupWindow.Items[0];
            host.Size = size;
            PopupWindow.Size = size;
            PopupWindow.Show(owner, new Point(0, owner.Height));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexFromPoint(e.Location);
            if (index >= 0)
            {
                SelectedIndex = index;
                PopupWindow.Close(ToolStripDropDownCloseReason.ItemClicked);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter && SelectedIndex >= 0)
                PopupWindow.Close(ToolStripDropDownCloseReason.ItemClicked);
            else if (e.KeyCode == Keys.Escape)
                PopupWindow.Close(ToolStripDropDownCloseReason.Keyboard);
        }
    }
}
