using System;
using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// A drop-down filter of the task list: the chosen entry is drawn highlighted, and a choice
    /// the user commits runs the pane's refresh once the drop-down has closed.
    /// </summary>
    public class FilterComboBox : ComboBox
    {
        private Action _onCommitted;

        public FilterComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// Draws the list with the standard highlight and runs the action, deferred to after the
        /// drop-down closes, whenever the user commits a choice.
        /// </summary>
        public void ApplyStandardHighLighting(Action onCommitted)
        {
            _onCommitted = onCommitted;
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            var action = _onCommitted;
            if (action == null)
                return;
            if (IsHandleCreated)
                BeginInvoke(action);
            else
                action();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds,
                    selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
