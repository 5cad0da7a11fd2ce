namespace TorvoTor.Controls
{
    /// <summary>
    /// A check box in the theme's text colour.
    /// </summary>
    public class CheckBox : System.Windows.Forms.CheckBox
    {
        public CheckBox()
        {
            ForeColor = ThemeStyle.Region.ForeColor;
        }
    }
}
