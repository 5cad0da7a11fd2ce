using System;
using System.Drawing;
using System.Windows.Forms;
using TorvoTor.Controls.Utilities;

namespace TorvoTor.Controls
{
    /// <summary>
    /// Base of the owner-drawn themed controls: tracks the mouse state (normal, hover, pressed),
    /// the DPI of its window, and draws itself through <see cref="OnDraw"/>.
    /// </summary>
    public class CustomControl : UserControl
    {
        private ControlState _state = ControlState.Normal;

        /// <summary>The DPI the control is drawn at (96 = 100%).</summary>
        protected int dpi = Utils.DPI;

        public CustomControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            TabStop = true;
        }

        /// <summary>The border drawn around the control.</summary>
        public BorderStyle Border { get; set; } = BorderStyle.FixedSingle;

        /// <summary>Where the text sits in the control.</summary>
        public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleLeft;

        /// <summary>True when the focus came from a mouse click (no focus rectangle is drawn then).</summary>
        public bool IsMouseFocus { get; private set; }

        /// <summary>The look the control is drawn in.</summary>
        public virtual ControlState State
        {
            get => Enabled ? _state : ControlState.Disabled;
            set
            {
                if (_state != value)
                {
                    _state = value;
                    Invalidate(false);
                }
            }
        }

        /// <summary>Draws the control; overrides draw after the base unless it set Cancel.</summary>
        protected virtual void OnDraw(PaintEventArgs e, DrawControlArgs ca)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            OnDraw(e, new DrawControlArgs());
        }

        /// <summary>Reads the DPI of the control's window again and redraws.</summary>
        protected virtual void UpdateDPI()
        {
            dpi = IsHandleCreated ? DPIAwareAPI.GetDpiForWindow(Handle) : Utils.DPI;
            Invalidate(false);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateDPI();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            State = ControlState.Hover;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            State = ControlState.Normal;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            IsMouseFocus = true;
            if (CanFocus)
                Focus();
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                State = ControlState.Pressed;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            State = ClientRectangle.Contains(e.Location) ? ControlState.Hover : ControlState.Normal;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            IsMouseFocus = false;
            base.OnKeyDown(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate(false);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            IsMouseFocus = false;
            Invalidate(false);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate(false);
        }
    }
}
