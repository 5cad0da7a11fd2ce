using System.Drawing;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// The ribbon's button images. No art ships with the code, so each is a blank placeholder of
    /// the size the ribbon shows it at.
    /// </summary>
    public sealed class ToolbarImages
    {
        public static ToolbarImages Instance { get; } = new ToolbarImages();

        public Image GetToolbarImage() => ImageResources.Blank(32);

        public Image GetDialogImage() => ImageResources.Blank(32);

        public Image GetPanelImage() => ImageResources.Blank(32);
    }
}
