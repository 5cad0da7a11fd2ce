using System.Drawing.Imaging;
using System.IO;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Helpers
{
    /// <summary>
    /// Image files of the style sheet tools (blank placeholders: the art is not shipped).
    /// </summary>
    public static class ImageResources
    {
        /// <summary>The "powered by" logo as PNG bytes (160 x 40).</summary>
        public static byte[] PoweredByLogo()
        {
            using (var bitmap = TorvoTor.Controls.Utilities.ImageResources.Blank(160, 40))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
