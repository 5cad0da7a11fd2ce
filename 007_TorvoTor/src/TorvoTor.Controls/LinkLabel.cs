using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.Controls
{
    /// <summary>
    /// A link label in the theme's link colours.
    /// </summary>
    public class LinkLabel : System.Windows.Forms.LinkLabel
    {
        public LinkLabel()
        {
            ResetStyle();
        }

        /// <summary>Puts the link colours and underline back to the theme's.</summary>
        public void ResetStyle()
        {
            bool dark = ThemeStyle.Region.BackColor.GetBrightness() < 0.5f;
            LinkColor = dark ? Color.LightSkyBlue : Color.FromArgb(43, 87, 154);
            ActiveLinkColor = dark ? Color.White : Color.FromArgb(25, 60, 115);
            VisitedLinkColor = LinkColor;
            LinkBehavior = LinkBehavior.HoverUnderline;
        }
    }
}
