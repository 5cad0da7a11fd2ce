using System.Drawing;
using TorvoTor.Controls.Utilities;

namespace WinFormsAddins.Resources
{
    /// <summary>
    /// An image drawn for 96 DPI and scaled to the screen's DPI when it is asked for.
    /// </summary>
    public sealed class ScaledImage
    {
        private readonly int size;

        public ScaledImage(int size)
        {
            this.size = size;
        }

        public Image GetImage(int dpi) => ImageResources.Blank(size * dpi / 96);
    }
}
