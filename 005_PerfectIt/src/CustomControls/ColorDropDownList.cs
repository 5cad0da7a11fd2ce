/*
 * Draws a combo-like button that opens a popup list of named colours, shows each entry and the
 * current choice as a swatch beside its name, and raises SelectedIndexChanged when the choice
 * changes. Item text doubles as the key into _colorDict, so drawing can find a colour only for
 * items whose text is one of its names. Opening the popup records the current Text. Closing it
 * either reports the clicked item or restores that text, then posts a message to the control's own
 * handle; the open flag clears only when WndProc receives it. Painting uses the theme colours of
 * the current ControlState, which reads Pressed while the list is open.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TorvoTor.Controls;
using TorvoTor.Controls.Utilities;
using LanguageExt;
using static LanguageExt.Prelude;

namespace PerfectIt.CustomControls
{
    public class ColorDropDownList : CustomControl
    {
        private PopupListBox _popupListBox;
        /// <summary>
        /// Cached in OnHandleCreated so popupWindow_Closed can post to this control; it is
        /// IntPtr.Zero until then.
        /// </summary>
        private IntPtr _thisHandle;

        private readonly Pen _bluePen;

        /// <summary>
        /// A private message id, posted to this control when the popup closes and matched in
        /// WndProc; a wParam of 1 marks the drop-down as closed.
        /// </summary>
        private uint _debuggerOpenMessage;

        /// <summary>
        /// Keyed by each item's display text. Color.Automatic maps to Color.Empty, which has zero
        /// alpha, so its swatch shows only the outline. The text highlight entry uses the
        /// ActiveBorder known colour as a marker that GetBrushFromColor swaps for a bitmap texture.
        /// </summary>
        private readonly Map<string, Color> _colorDict = Map(
            ("Color.Automatic", Color.Empty),
            ("Black", Color.Black),
            ("Blue", Color.Blue),
            ("Cyan", Color.Turquoise),
            ("Green", Color.LawnGreen),
            ("Magenta", Color.Pink),
            ("Red", Color.Red),
            ("Yellow", Color.Yellow),
            ("White", Color.White),
            ("Dark Blue", Color.DarkBlue),
            ("Dark Cyan", Color.Teal),
            ("Dark Green", Color.Green),
            ("Dark Magenta", Color.Purple),
            ("Dark Red", Color.DarkRed),
            ("Dark Yellow", Color.Olive),
            ("Gray-50%", Color.Gray),
            ("Gray-25%", Color.LightGray),
            ("Text highlight color", Color.FromKnownColor(KnownColor.ActiveBorder))
        );

        /// <summary>
        /// Creates the popup list once and wires its selection, open, close and item-draw events.
        /// The two paint styles route all drawing through WM_PAINT into a double buffer.
        /// </summary>
        public ColorDropDownList()
        {
            _popupListBox = null;
            _bluePen = new Pen(Color.Black, 1);
            _thisHandle = IntPtr.Zero;
            _string = null;
            _debuggerOpenMessage = 0x04C5;

            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            _popupListBox = new PopupListBox();
            _popupListBox.SelectedIndexChanged += popupListBox_SelectedIndexChanged;
            _popupListBox.PopupWindow.Opened += popupWindow_Opened;
            _popupListBox.PopupWindow.Closed += popupWindow_Closed;
            _popupListBox.DrawItem += chartPopupListBox_DrawItem;
        }

        public event EventHandler SelectedIndexChanged;

        public ListBox.ObjectCollection Items => _popupListBox.Items;

        public object SelectedItem => _popupListBox.SelectedItem;

        /// <summary>
        /// Hides Control.Text and forwards to the popup list, returning null if there is none.
        /// Setting an unchanged value does nothing. A changed value raises SelectedIndexChanged
        /// only if the list's SelectedIndex is 0 or more afterwards.
        /// </summary>
        public string Text
        {
            get => _popupListBox?.Text;
            set
            {
                if (_popupListBox != null && value != _popupListBox.Text)
                {
                    _popupListBox.Text = value;
                    if (_popupListBox.SelectedIndex >= 0)
                        SelectedIndexChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Repaints the face only; the public event is raised from the Text setter and from
        /// popupWindow_Closed.
        /// </summary>
        private void popupListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Invalidate(false);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Copies the control's font to the list once the control exists, so list entries draw
            // in the same typeface.
            _popupListBox.Font = new Font(Font, Font.Style);
        }

        private void popupWindow_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Posted rather than handled here, so the open flag clears only when the message comes
            // back through WndProc.
            WinAPI.PostMessage(_thisHandle, _debuggerOpenMessage, new IntPtr(1), IntPtr.Zero);
            // An item click reports the new choice. Any other close reason restores the text saved
            // in popupWindow_Opened, and that setter raises the event only if the text actually
            // changes back.
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                SelectedIndexChanged?.Invoke(this, new EventArgs());
            else
                Text = _string;
            Focus();
        }

        private string _string;

        private void popupWindow_Opened(object sender, EventArgs e)
        {
            // Saved so a close without an item click can undo the change. For example, open on
            // Red, move to Blue with the keyboard and close without clicking: Text returns to Red.
            _string = Text;
            _popupListBox.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            Items.Clear();
            base.Dispose(disposing);
        }

        /// <summary>
        /// True from ShowPopup until the posted close message is handled; State reads Pressed for
        /// that whole span.
        /// </summary>
        private bool _open;

        internal bool IsDropDownVisible()
        {
            return _open;
        }

        /// <summary>
        /// Repaints only on an actual change, so repeated calls with the same value do no work.
        /// </summary>
        internal void SetDropDownVisible(bool value)
        {
            if (_open != value)
            {
                _open = value;
                Invalidate(false);
            }
        }

        public override ControlState State
        {
            get
            {
                if (IsDropDownVisible())
                    return ControlState.Pressed;
                return base.State;
            }
            set => base.State = value;
        }

        private void ShowPopup()
        {
            // An empty list never opens, so the flag and the pressed look stay off.
            if (Items != null && Items.Count > 0)
            {
                _popupListBox.Show(this);
                SetDropDownVisible(true);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _thisHandle = Handle;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Base handling runs first. Only the private close message with wParam 1 is acted on;
            // every other message passes through.
            if (m.Msg == _debuggerOpenMessage)
            {
                if (m.WParam.ToInt32() == 1)
                    SetDropDownVisible(false);
            }
        }
        
        /// <summary>
        /// Looks up the colour by the item's text and fills a 20 by 20 swatch two pixels in from
        /// the left and top of the row. It outlines the swatch with _bluePen, then writes the name
        /// at x 60, five pixels below the row top.
        /// </summary>
        private void chartPopupListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            var selectedColorName = _popupListBox.Items[e.Index];
            var selectedColor = _colorDict[selectedColorName.ToString()];

            var brush = GetBrushFromColor(selectedColor);

            var rect = new Rectangle(2, e.Bounds.Y + 2, 20, 20);
            e.Graphics.FillRectangle(brush, rect);
            e.Graphics.DrawRectangle(_bluePen, rect);

            e.Graphics.DrawString(selectedColorName.ToString(), e.Font, Brushes.Black, 60, e.Bounds.Y + 5, StringFormat.GenericDefault);
        }

        protected override void OnDraw(PaintEventArgs e, DrawControlArgs ca)
        {
            base.OnDraw(e, ca);
            if (ca.Cancel)
                return;

            // The theme colour for the current state wins; an empty theme entry falls back to
            // BackColor.
            var back = ThemeStyle.SimpleButton.BackColor.Get(State);
            if (back.IsEmpty)
                back = BackColor;
            e.Graphics.Clear(back);

            var arrowRect = Rectangle.Empty;
            int pad = Utils.GetDPISize(4, dpi);
            var arrow = ca.Glyph;
            if (arrow == null)
                arrow = DpiImages.ArrowCombo.GetImage(dpi);

            // draw down arrow
            if (arrow != null)
            {
                int iconSize = arrow.Width;
                // Right-aligned and vertically centred. Example: Width 150, Height 28,
                // Padding.Right 0, a 16 pixel arrow and a pad of 4 give x 130 and y 6.
                arrowRect = new Rectangle(Width - Padding.Right - iconSize - pad,
                    (Height - iconSize) / 2, iconSize, iconSize);
                ColorMatrix matrix = new ColorMatrix();
                // Matrix33 scales alpha, so the arrow is fully opaque on hover and 65 percent
                // opaque otherwise.
                matrix.Matrix33 = State == ControlState.Hover ? 1 : 0.65f;
                ImageAttributes attributes = new ImageAttributes();
                attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                e.Graphics.DrawImage(arrow, arrowRect, 0, 0, arrow.Width, arrow.Height, GraphicsUnit.Pixel, attributes);
                attributes.Dispose();
            }

            //draw text if available
            if (!string.IsNullOrEmpty(Text))
            {
                float descent = Utils.GetDescent(Font, dpi);
                var _formatFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter |
                    TextFormatFlags.LeftAndRightPadding;

                // The width leaves out the arrow, which stays Rectangle.Empty with width 0 when
                // there is no glyph. The swatch sits at a fixed spot and does not shift this
                // rectangle, so Padding.Left is what keeps the text off it.
                Rectangle textRect = new Rectangle(Padding.Left, Padding.Top,
                    Width - Padding.Horizontal - arrowRect.Width, Height - Padding.Vertical);

                // Only the horizontal part of TextAlign is used, since VerticalCenter always
                // centres vertically. Left alignments fall to the default case, whose flag adds
                // nothing.
                switch (TextAlign)
                {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        _formatFlags |= TextFormatFlags.HorizontalCenter;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        _formatFlags |= TextFormatFlags.Right;
                        break;
                    default:
                        _formatFlags |= TextFormatFlags.Default;
                        break;
                }

                var textColor = ca.TextColor;
                if (textColor.IsEmpty)
                    textColor = State == ControlState.Pressed ? ControlPaint.Light(ForeColor, 0.3f) : ForeColor;

                var textFont = ca.TextFont ?? Font;

                // Text must also be a key of _colorDict here. The swatch is 21 by 21 at (2, 3) at
                // every dpi.
                var chartColor = _colorDict[Text];

                var colorBrush = GetBrushFromColor(chartColor);

                var chartRect = new Rectangle(2,3,21,21);

                e.Graphics.FillRectangle(colorBrush, chartRect);
                e.Graphics.DrawRectangle(_bluePen, chartRect);

                TextRenderer.DrawText(e.Graphics, Text, textFont, textRect, textColor, back, _formatFlags);

                // The focus rectangle appears only for keyboard focus, and only when there is text
                // to draw.
                if (Focused && !IsMouseFocus)
                {
                    var rectFocus = ClientRectangle;
                    rectFocus.Inflate(-Utils.GetDPISize(2, dpi), -Utils.GetDPISize(2, dpi));
                    ControlPaint.DrawFocusRectangle(e.Graphics, rectFocus);
                }
            }
            var rect = ClientRectangle;

            // draw border
            if (Border == BorderStyle.FixedSingle)
            {
                var border = ca.BorderColor;
                if (border.IsEmpty)
                {
                    border = ThemeStyle.SimpleButton.BorderColor.Get(State);
                    int bw = Utils.GetDPISize(1, dpi);
                    var pen = new Pen(border);
                    // Draws bw nested one-pixel rectangles, shrinking rect by one pixel each pass,
                    // so a bw of 2 gives a two-pixel border.
                    for (int i = 0; i < bw; i++)
                    {
                        e.Graphics.DrawRectangle(pen, new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1));
                        rect.Inflate(-1, -1);
                    }
                    pen.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns a new brush on every call: a bitmap texture for the highlight marker and a solid
        /// fill for every other colour. Color equality compares known-colour identity as well as
        /// value, so only the ActiveBorder known colour matches, not a colour with the same ARGB.
        /// </summary>
        private static Brush GetBrushFromColor(Color selectedColor)
        {
            Brush brush;
            // active border stands for the text highlight colour, drawn from a bitmap
            if (selectedColor == Color.FromKnownColor(KnownColor.ActiveBorder))
            {
                var bitmap = ImageResources.TextHighlight();
                brush = new TextureBrush(bitmap);
            }
            else
            {
                brush = new SolidBrush(selectedColor);
            }
            return brush;
        }
        
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            
        }
        
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);

            // The guard stops a press while the list is shown from opening it again.
            if (!IsDropDownVisible())
                ShowPopup();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Releasing Space or Enter opens the list, the keyboard counterpart of OnMouseDown.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
                ShowPopup();
        }

        protected override void UpdateDPI()
        {
            base.UpdateDPI();
            // Resets the shared arrow image alongside the base DPI update; OnDraw fetches it again
            // through GetImage(dpi).
            DpiImages.ArrowCombo.Reset();
        }
    }
}
