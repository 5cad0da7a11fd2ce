using System.Drawing;
using TorvoTor.Controls.Utilities;

namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// The pictures of the add-in's dialogs (blank placeholders: the art is not shipped).
    /// </summary>
    public static class ResourceAccessor
    {
        /// <summary>The picture of the licence reminder (420 x 240 pixels).</summary>
        public static Image GetBitmap() => ImageResources.Blank(420, 240);
    }
}
