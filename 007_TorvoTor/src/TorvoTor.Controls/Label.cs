namespace TorvoTor.Controls
{
    /// <summary>
    /// A label that takes the theme's text colour and a transparent background, so it sits on any
    /// pane region.
    /// </summary>
    public class Label : System.Windows.Forms.Label
    {
        public Label()
        {
            BackColor = System.Drawing.Color.Transparent;
            ForeColor = ThemeStyle.Region.ForeColor;
        }
    }
}
