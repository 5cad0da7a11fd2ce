using System.Drawing;

namespace TorvoTor.Controls
{
    /// <summary>
    /// One colour for each <see cref="ControlState"/> of a themed element, plus the colour for
    /// keyboard focus.
    /// </summary>
    public class StateColors
    {
        public Color Normal { get; set; }
        public Color Hover { get; set; }
        public Color Pressed { get; set; }
        public Color Disabled { get; set; }
        public Color Focused { get; set; }

        /// <summary>
        /// The colour for the given state; an unset (empty) state colour falls back to Normal.
        /// </summary>
        public Color Get(ControlState state)
        {
            Color color;
            switch (state)
            {
                case ControlState.Hover: color = Hover; break;
                case ControlState.Pressed: color = Pressed; break;
                case ControlState.Disabled: color = Disabled; break;
                default: color = Normal; break;
            }
            return color.IsEmpty ? Normal : color;
        }
    }
}
