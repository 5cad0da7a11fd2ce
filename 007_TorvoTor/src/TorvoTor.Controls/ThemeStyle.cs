using System;
using System.Drawing;

namespace TorvoTor.Controls
{
    /// <summary>
    /// Colours of the themed controls, set from the host's Office colour scheme.
    /// </summary>
    public static class ThemeStyle
    {
        /// <summary>Colours of a pane region (its background).</summary>
        public class RegionColors
        {
            public Color BackColor { get; set; }
            public Color ForeColor { get; set; }
        }

        /// <summary>Colours of a button in its states.</summary>
        public class ButtonColors
        {
            public StateColors BackColor { get; } = new StateColors();
            public StateColors BorderColor { get; } = new StateColors();
            public StateColors TextColor { get; } = new StateColors();
        }

        public static RegionColors Region { get; } = new RegionColors();
        public static ButtonColors SimpleButton { get; } = new ButtonColors();
        public static ButtonColors BlueButton { get; } = new ButtonColors();
        public static ButtonColors TopMenuButton { get; } = new ButtonColors();

        /// <summary>The scheme name the colours were last set from.</summary>
        public static string SchemeName { get; private set; }

        static ThemeStyle()
        {
            Initialize(null, 16);
        }

        /// <summary>
        /// Sets every colour for the Office colour scheme given (an enum of the host such as
        /// Colorful, DarkGray, Black, White): dark schemes get dark regions and light text.
        /// </summary>
        public static void Initialize(Enum colorScheme, int hostMajorVersion)
        {
            SchemeName = colorScheme?.ToString() ?? "Colorful";
            bool dark = SchemeName.IndexOf("Black", StringComparison.OrdinalIgnoreCase) >= 0
                        || SchemeName.IndexOf("Dark", StringComparison.OrdinalIgnoreCase) >= 0;
            // Office 2013 and later draw flat white panes; older versions a light grey.
            Color light = hostMajorVersion >= 15 ? Color.White : SystemColors.Control;

            Region.BackColor = dark ? Color.FromArgb(68, 68, 68) : light;
            Region.ForeColor = dark ? Color.White : Color.Black;

            SimpleButton.BackColor.Normal = dark ? Color.FromArgb(88, 88, 88) : Color.FromArgb(253, 253, 253);
            SimpleButton.BackColor.Hover = dark ? Color.FromArgb(110, 110, 110) : Color.FromArgb(229, 241, 251);
            SimpleButton.BackColor.Pressed = dark ? Color.FromArgb(40, 40, 40) : Color.FromArgb(204, 228, 247);
            SimpleButton.BackColor.Disabled = dark ? Color.FromArgb(68, 68, 68) : Color.FromArgb(244, 244, 244);
            SimpleButton.BorderColor.Normal = dark ? Color.FromArgb(130, 130, 130) : Color.FromArgb(171, 171, 171);
            SimpleButton.BorderColor.Hover = Color.FromArgb(0, 120, 215);
            SimpleButton.BorderColor.Pressed = Color.FromArgb(0, 84, 153);
            SimpleButton.TextColor.Normal = Region.ForeColor;
            SimpleButton.TextColor.Disabled = Color.Gray;

            BlueButton.BackColor.Normal = Color.FromArgb(43, 87, 154);
            BlueButton.BackColor.Hover = Color.FromArgb(62, 109, 181);
            BlueButton.BackColor.Pressed = Color.FromArgb(25, 60, 115);
            BlueButton.BackColor.Disabled = Color.FromArgb(160, 175, 200);
            BlueButton.BorderColor.Normal = Color.FromArgb(25, 60, 115);
            BlueButton.TextColor.Normal = Color.White;

            TopMenuButton.BackColor.Normal = Region.BackColor;
            TopMenuButton.BackColor.Hover = dark ? Color.FromArgb(90, 90, 90) : Color.FromArgb(229, 241, 251);
            TopMenuButton.TextColor.Normal = dark ? Color.Gainsboro : Color.FromArgb(68, 68, 68);
            TopMenuButton.TextColor.Focused = dark ? Color.White : Color.FromArgb(43, 87, 154);
        }
    }
}
