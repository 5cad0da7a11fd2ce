namespace TorvoTor.Controls
{
    /// <summary>
    /// The pane's main action button: a <see cref="SimpleButton"/> in the theme's blue.
    /// </summary>
    public class BlueButton : SimpleButton
    {
        public BlueButton()
        {
            ApplyColors();
        }

        protected override ThemeStyle.ButtonColors Colors => ThemeStyle.BlueButton;
    }
}
