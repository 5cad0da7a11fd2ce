using System;
using System.Windows.Forms;

namespace TorvoTor.Controls
{
    /// <summary>
    /// A tree of choices (such as the checks) where picking a node, by click or by Enter, raises
    /// <see cref="SelectedNodeChanged"/> with the node as sender.
    /// </summary>
    public class PopupTreeView : TreeView
    {
        /// <summary>Raised when the user picks a node; the sender is the node.</summary>
        public event EventHandler SelectedNodeChanged;

        public PopupTreeView()
        {
            HideSelection = false;
            FullRowSelect = true;
            ShowLines = false;
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Left)
            {
                SelectedNode = e.Node;
                if (e.Node.Nodes.Count == 0)
                    SelectedNodeChanged?.Invoke(e.Node, EventArgs.Empty);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter && SelectedNode != null && SelectedNode.Nodes.Count == 0)
            {
                e.Handled = true;
                SelectedNodeChanged?.Invoke(SelectedNode, EventArgs.Empty);
            }
        }
    }
}
