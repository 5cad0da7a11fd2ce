/*
 * Hands out the library's images as new, fully transparent bitmaps in sizes of 16, 20, 24 or 32
 * pixels, and builds the large application icon as a 32-pixel .ico image in memory. Each call
 * creates a new object, so the caller owns it and is the one to dispose it. The icon is written
 * byte by byte in the ICO layout: the file header, one directory entry, and then a 32-bit bitmap
 * with its 1-bit mask, all left at zero.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// The image resources of the controls library. The art itself is not shipped: each image is a
    /// blank (transparent) placeholder bitmap of the size the callers ask for (16, 20, 24 or 32
    /// pixels for the 100%, 125%, 150% and 200% sets).
    /// </summary>
    public static class ImageResources
    {
        /// <summary>A new transparent bitmap of size x size pixels.</summary>
        public static Bitmap Blank(int size) => Blank(size, size);

        /// <summary>A new transparent bitmap of the given width and height.</summary>
        public static Bitmap Blank(int width, int height)
        {
            // The 32-bit ARGB format has an alpha channel, which clearing to transparent needs; a
            // width or height of zero or less makes the Bitmap constructor throw.
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            // The Graphics is disposed straight away; the bitmap goes back to the caller.
            using (var g = Graphics.FromImage(bitmap))
                g.Clear(Color.Transparent);
            return bitmap;
        }

        /// <summary>
        /// The application's large (32 px) icon, built as an .ico image around a blank placeholder.
        /// </summary>
        public static Icon GetApplicationLargeIcon()
        {
            const int size = 32;
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                // Each mask row holds one bit per pixel, padded to whole 4-byte words: (32 + 31) /
                // 32 = 1 word, so 4 bytes per row.
                int maskStride = ((size + 31) / 32) * 4;
                // Header, pixels and mask together: 40 + 32 * 32 * 4 + 4 * 32 = 40 + 4096 + 128 =
                // 4264 bytes.
                int dibSize = 40 + size * size * 4 + maskStride * size;
                // ICONDIR + one ICONDIRENTRY
                w.Write((short)0); w.Write((short)1); w.Write((short)1);
                // Width and height as single bytes, then no palette and a reserved zero.
                w.Write((byte)size); w.Write((byte)size); w.Write((byte)0); w.Write((byte)0);
                // One plane, 32 bits per pixel, the image's byte size, and its offset of 22 bytes,
                // which is the 6-byte header plus the 16-byte entry.
                w.Write((short)1); w.Write((short)32); w.Write(dibSize); w.Write(22);
                // BITMAPINFOHEADER (height doubled for the AND mask)
                w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)32);
                // No compression, the size of the pixel and mask data, and zero for resolution and
                // colour counts.
                w.Write(0); w.Write(size * size * 4 + maskStride * size); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                // Pixels that are all zero have zero alpha, so the icon is fully transparent; the
                // zero mask follows.
                w.Write(new byte[size * size * 4]);
                w.Write(new byte[maskStride * size]);
                w.Flush();
                // The stream is rewound because Icon reads from its current position.
                ms.Position = 0;
                return new Icon(ms);
            }
        }

        /// <summary>
        /// Each of these returns a new blank bitmap of the size shown.
        /// </summary>
        public static Image ClockwiseArrow() => Blank(16);
        public static Image ExclamationSign() => Blank(16);
        public static Image FirstIcon100() => Blank(16);
        public static Image FirstIcon125() => Blank(20);
        public static Image FirstIcon150() => Blank(24);
        public static Image FirstIcon200() => Blank(32);
        public static Image LoadingStep2() => Blank(16);
        public static Image SecondIcon100() => Blank(16);
        public static Image SecondIcon125() => Blank(20);
        public static Image SecondIcon150() => Blank(24);
        public static Image SecondIcon200() => Blank(32);
        public static Image TextHighlight() => Blank(16);
        public static Image ThirdIcon100() => Blank(16);
        public static Image ThirdIcon125() => Blank(20);
        public static Image ThirdIcon150() => Blank(24);
        public static Image ThirdIcon200() => Blank(32);
        public static Image aaa() => Blank(24);
        public static Image aab() => Blank(32);
        public static Image vp() => Blank(16);
        public static Image vr() => Blank(20);
        public static Image vs() => Blank(24);
        public static Image vt() => Blank(32);
        public static Image vu() => Blank(16);
        public static Image vv() => Blank(20);
        public static Image vw() => Blank(24);
        public static Image vx() => Blank(32);
        /// <summary>
        /// The methods below run through the four sizes in turn; the list stops at a 20-pixel
        /// image.
        /// </summary>
        public static Image wp() => Blank(16);
        public static Image wr() => Blank(20);
        public static Image ws() => Blank(24);
        public static Image wt() => Blank(32);
        public static Image wu() => Blank(16);
        public static Image ww() => Blank(20);
        public static Image wx() => Blank(24);
        public static Image wy() => Blank(32);
        public static Image xd() => Blank(16);
        public static Image xf() => Blank(20);
        public static Image xg() => Blank(24);
        public static Image xh() => Blank(32);
        public static Image xi() => Blank(16);
        public static Image xk() => Blank(20);
        public static Image xl() => Blank(24);
        public static Image xm() => Blank(32);
        public static Image xn() => Blank(16);
        public static Image xp() => Blank(20);
        public static Image xq() => Blank(24);
        public static Image xr() => Blank(32);
        public static Image yc() => Blank(16);
        public static Image yd() => Blank(20);
        public static Image ye() => Blank(24);
        public static Image yf() => Blank(32);
        public static Image yl() => Blank(16);
        public static Image yo() => Blank(20);
        public static Image yp() => Blank(24);
        public static Image yr() => Blank(32);
        public static Image yx() => Blank(16);
        public static Image yz() => Blank(20);
        public static Image za() => Blank(24);
        public static Image zb() => Blank(32);
        public static Image zp() => Blank(16);
        public static Image zq() => Blank(20);
        public static Image zr() => Blank(24);
        public static Image zt() => Blank(32);
        public static Image zy() => Blank(16);
        public static Image zz() => Blank(20);
    }
}
