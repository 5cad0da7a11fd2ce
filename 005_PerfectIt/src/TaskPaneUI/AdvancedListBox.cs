/*
 * Draws each row itself: a coloured circle for the item's traffic light, then its three text parts
 * side by side with the middle one in bold, and an action button at the right when the item asks
 * for one. Row heights come from OnMeasureItem, which word-wraps the text into the width left
 * after the light, the padding and the button. One ButtonBounds rectangle is used both to paint
 * the button and to hit-test clicks, so the two always agree. A click on that button, or Enter on
 * the selected row, puts the row index and the item into the event arguments and raises
 * ErrorSelected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// List of <see cref="ErrorItem"/>s: each row shows its traffic light, its text with the
    /// middle part in bold, and, where the item has one, an action button at the right. Clicking
    /// the button (or pressing Enter on the row) raises <see cref="ErrorSelected"/>.
    /// </summary>
    public class AdvancedListBox : ListBox
    {
        /// <summary>
        /// Diameter in pixels of the traffic-light circle; it is also taken off the width when rows
        /// are measured.
        /// </summary>
        private const int LightSize = 10;
        /// <summary>
        /// Pixel width of the action button, kept free at the right of each row when measuring and
        /// when drawing text.
        /// </summary>
        private const int ButtonWidth = 44;

        public AdvancedListBox()
        {
            // With this mode the list asks OnMeasureItem for each row's height and leaves all
            // painting to OnDrawItem.
            DrawMode = DrawMode.OwnerDrawVariable;
            // Lets the control keep any height instead of shrinking to a whole number of rows.
            IntegralHeight = false;
        }

        /// <summary>Raised when the action of an item is asked for.</summary>
        internal event EventHandler<ErrorSelectedEventArgs> ErrorSelected;

        /// <summary>True when the list has no items.</summary>
        public bool IsEmpty() => Items.Count == 0;

        /// <summary>The text of the action button.</summary>
        public string ButtonText { get; set; } = "Fix";

        protected override AccessibleObject CreateAccessibilityInstance() => new AdvancedListBoxAccessibleObject(this);

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            // The list can ask for an index that is out of range while items change, so such calls
            // keep the base height.
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            // The width the text may wrap in. For a list 300 wide: 300 - 10 - 16 - 44 = 230; it
            // never drops below 20.
            int textWidth = Math.Max(20, Width - LightSize - 16 - ButtonWidth);
            var size = TextRenderer.MeasureText(e.Graphics, Items[e.Index].ToString(), Font, new Size(textWidth, int.MaxValue), TextFormatFlags.WordBreak);
            // At least the list's own ItemHeight, else the text height plus 8 pixels of margin,
            // and at most 255, the limit for a list box row. Text 40 high gives 48.
            e.ItemHeight = Math.Min(255, Math.Max(ItemHeight, size.Height + 8));
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Painting can be asked for a row that no longer exists; such rows are skipped.
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            e.DrawBackground();
            var item = Items[e.Index];
            var bounds = e.Bounds;
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            var textColor = selected ? SystemColors.HighlightText : ForeColor;

            int x = bounds.Left + 4;
            if (item is ErrorItem error)
            {
                // Amber is drawn orange and Green forest green; any other light value gets a pale
                // grey circle.
                var lightColor = error.Light == TrafficLight.Amber ? Color.Orange
                    : error.Light == TrafficLight.Green ? Color.ForestGreen : Color.WhiteSmoke;
                // Centres the circle vertically: in a row 48 high it starts 19 pixels below the
                // top.
                var lightRect = new Rectangle(x, bounds.Top + (bounds.Height - LightSize) / 2, LightSize, LightSize);
                using (var brush = new SolidBrush(lightColor))
                    e.Graphics.FillEllipse(brush, lightRect);
                e.Graphics.DrawEllipse(Pens.Gray, lightRect);
                x = lightRect.Right + 6;

                // The text stops 4 pixels before the button, or 2 pixels before the row's edge
                // when there is no button.
                int right = error.ShowButton ? bounds.Right - ButtonWidth - 4 : bounds.Right - 2;
                var flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
                using (var bold = new Font(e.Font, FontStyle.Bold))
                {
                    // The three parts are laid out left to right, each starting where the one
                    // before ended; only the middle part uses the bold font.
                    foreach (var part in new[] { (error.ShowText, e.Font), (error.BoldText, bold), (error.EndText, e.Font) })
                    {
                        // Empty parts are skipped, and once the text has reached the right limit
                        // the remaining parts are not drawn.
                        if (string.IsNullOrEmpty(part.Item1) || x >= right)
                            continue;
                        var rect = new Rectangle(x, bounds.Top, right - x, bounds.Height);
                        TextRenderer.DrawText(e.Graphics, part.Item1, part.Item2, rect, textColor, flags);
                        // Measuring without padding moves x by the text's true width, so the parts
                        // join without gaps.
                        x += TextRenderer.MeasureText(e.Graphics, part.Item1, part.Item2, rect.Size, flags | TextFormatFlags.NoPadding).Width;
                    }
                }

                if (error.ShowButton)
                {
                    var buttonRect = ButtonBounds(bounds);
                    ButtonRenderer.DrawButton(e.Graphics, buttonRect, ButtonText, e.Font, false,
                        System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                }
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, item?.ToString() ?? string.Empty, e.Font,
                    new Rectangle(x, bounds.Top, bounds.Width - 4, bounds.Height), textColor,
                    TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        /// <summary>
        /// The button sits 2 pixels from the row's right edge and 3 pixels in from the top and
        /// bottom, but is never less than 10 high. A row at Right 300, Top 100, Height 48 gives X
        /// 254, Y 103, 44 by 42.
        /// </summary>
        private static Rectangle ButtonBounds(Rectangle itemBounds) =>
            new Rectangle(itemBounds.Right - ButtonWidth - 2, itemBounds.Top + 3, ButtonWidth, Math.Max(10, itemBounds.Height - 6));

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexFromPoint(e.Location);
            // Only rows holding an ErrorItem that shows a button react; clicks anywhere else just
            // do the base selection.
            if (index < 0 || index >= Items.Count || !(Items[index] is ErrorItem item) || !item.ShowButton)
                return;
            // The click has to land inside the button itself, not merely on the row.
            if (ButtonBounds(GetItemRectangle(index)).Contains(e.Location))
                RaiseErrorSelected(index, item);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter && SelectedIndex >= 0 && Items[SelectedIndex] is ErrorItem item && item.ShowButton)
            {
                // Marked handled so the Enter key is not processed any further.
                e.Handled = true;
                RaiseErrorSelected(SelectedIndex, item);
            }
        }

        private void RaiseErrorSelected(int index, ErrorItem item)
        {
            var args = new ErrorSelectedEventArgs();
            args.SetIndex(index);
            args.SetErrorItem(item);
            // When no handler is attached, nothing happens.
            ErrorSelected?.Invoke(this, args);
        }
    }
}
