using System.Windows.Forms;
using AddinExpress.MSO;
using TorvoTor.Controls;

namespace PerfectIt
{
    public static partial class RibbonFunctions
    {
        /// <summary>
        /// Gives a control of the pane the region colours of the Office colour scheme. Themed
        /// controls paint their own parts, so their children are left as they are.
        /// </summary>
        /// <returns>Whether the control's children are to be coloured too.</returns>
        public static bool SetColours(Control control, OfficeColorScheme scheme)
        {
            control.BackColor = ThemeStyle.Region.BackColor;
            control.ForeColor = ThemeStyle.Region.ForeColor;
            return !(control is CustomControl);
        }
    }
}
