using System.Drawing;
using System.IO;
using System.Linq;
using LanguageExt;

namespace TorvoTor.PerfectIt.Core.Helpers
{
    /// <summary>
    /// Bitmaps from image-file bytes, and resized copies of images.
    /// </summary>
    public static class GraphicHelpers
    {
        /// <summary>The bitmap the bytes of an image file (PNG, BMP, …) hold.</summary>
        public static Bitmap ToBitmap(this Seq<byte> bytes)
        {
            using (var stream = new MemoryStream(bytes.ToArray()))
            using (var image = Image.FromStream(stream))
                return new Bitmap(image);
        }

        /// <summary>A copy of the image drawn at the size given.</summary>
        public static Bitmap Resize(this Image image, Size size)
        {
            var result = new Bitmap(System.Math.Max(1, size.Width), System.Math.Max(1, size.Height));
            using (var g = Graphics.FromImage(result))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(Point.Empty, result.Size));
            }
            return result;
        }
    }
}
