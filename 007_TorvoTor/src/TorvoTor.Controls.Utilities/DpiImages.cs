using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// Glyphs the themed controls draw, made at the DPI asked for in the colour of the current
    /// Office scheme.
    /// </summary>
    public static class DpiImages
    {
        private static Color _glyphColor = Color.FromArgb(68, 68, 68);

        /// <summary>The down arrow of a combo box (16 px at 96 dpi).</summary>
        public static DpiImageSet ArrowCombo { get; } = new DpiImageSet(16, DrawArrow);

        /// <summary>
        /// Sets the glyph colour for the scheme (light on dark schemes) and drops the cached
        /// glyphs so they are drawn again.
        /// </summary>
        public static void Initialize(Enum colorScheme)
        {
            var name = colorScheme?.ToString() ?? string.Empty;
            bool dark = name.IndexOf("Black", StringComparison.OrdinalIgnoreCase) >= 0
                        || name.IndexOf("Dark", StringComparison.OrdinalIgnoreCase) >= 0;
            _glyphColor = dark ? Color.Gainsboro : Color.FromArgb(68, 68, 68);
            ArrowCombo.Reset();
        }

        private static Image DrawArrow(int size)
        {
            var bitmap = ImageResources.Blank(size);
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(_glyphColor))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                float w = size / 2f, h = size / 4f;
                float x = (size - w) / 2f, y = (size - h) / 2f;
                g.FillPolygon(brush, new[] { new PointF(x, y), new PointF(x + w, y), new PointF(x + w / 2f, y + h) });
            }
            return bitmap;
        }
    }
}
