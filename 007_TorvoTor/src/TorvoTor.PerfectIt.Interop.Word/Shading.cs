/*
 * Exposes a Word shading object through this library's own enums. Each property converts through
 * the integer value in both directions, so a colour set here reaches Word as the same number. The
 * two colour-index properties can only be read. Reads and writes go straight to the wrapped
 * object, so a change affects the text, cell or table the shading came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Shading of text, cells or tables.</summary>
    public class Shading
    {
        private readonly W.Shading shading;

        internal Shading(W.Shading shading)
        {
            this.shading = shading;
        }

        /// <summary>The texture.</summary>
        public WdTextureIndex Texture { get => (WdTextureIndex)(int)shading.Texture; set => shading.Texture = (W.WdTextureIndex)(int)value; }

        /// <summary>The foreground colour.</summary>
        public WdColor ForegroundPatternColor { get => (WdColor)(int)shading.ForegroundPatternColor; set => shading.ForegroundPatternColor = (W.WdColor)(int)value; }

        /// <summary>The background colour.</summary>
        public WdColor BackgroundPatternColor { get => (WdColor)(int)shading.BackgroundPatternColor; set => shading.BackgroundPatternColor = (W.WdColor)(int)value; }

        /// <summary>The foreground colour index.</summary>
        public WdColorIndex ForegroundPatternColorIndex => (WdColorIndex)(int)shading.ForegroundPatternColorIndex;

        /// <summary>The background colour index.</summary>
        public WdColorIndex BackgroundPatternColorIndex => (WdColorIndex)(int)shading.BackgroundPatternColorIndex;
    }
}
