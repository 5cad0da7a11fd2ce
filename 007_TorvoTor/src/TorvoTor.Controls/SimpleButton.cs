using System;
using System.Windows.Forms;

namespace TorvoTor.Controls
{
    /// <summary>
    /// A flat button in the colours of the theme, drawn for its <see cref="State"/>.
    /// </summary>
    public class SimpleButton : Button
    {
        private ControlState _state = ControlState.Normal;

        public SimpleButton()
        {
            FlatStyle = FlatStyle.Flat;
            ApplyColors();
        }

        /// <summary>The theme colours of this kind of button.</summary>
        protected virtual ThemeStyle.ButtonColors Colors => ThemeStyle.SimpleButton;

        /// <summary>The look the button is drawn in.</summary>
        public ControlState State
        {
            get => Enabled ? _state : ControlState.Disabled;
            set
            {
                _state = value;
                ApplyColors();
            }
        }

        /// <summary>Sets the button's colours from the theme for its state.</summary>
        protected void ApplyColors()
        {
            var state = State;
            BackColor = Colors.BackColor.Get(state);
            ForeColor = Colors.TextColor.Get(state);
            FlatAppearance.BorderColor = Colors.BorderColor.Get(state);
            FlatAppearance.MouseOverBackColor = Colors.BackColor.Get(ControlState.Hover);
            FlatAppearance.MouseDownBackColor = Colors.BackColor.Get(ControlState.Pressed);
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

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyColors();
        }
    }
}
