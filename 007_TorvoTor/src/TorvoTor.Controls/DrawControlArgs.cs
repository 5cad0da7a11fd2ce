using System.Drawing;

namespace TorvoTor.Controls
{
    /// <summary>
    /// What a <see cref="CustomControl"/> is drawn with. A handler may set colours, font or glyph
    /// (empty / null = the theme's), or Cancel to stop the drawing that follows.
    /// </summary>
    public class DrawControlArgs
    {
        public Color BorderColor { get; set; } = Color.Empty;
        public Color TextColor { get; set; } = Color.Empty;
        public Font TextFont { get; set; }
        public Image Glyph { get; set; }
        public bool Cancel { get; set; }
    }
}
