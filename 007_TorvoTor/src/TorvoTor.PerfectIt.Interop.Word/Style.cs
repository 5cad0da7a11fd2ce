/*
 * Wraps a Word style and exposes only NameLocal, the name as Word shows it in the user's language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A style.</summary>
    public class Style
    {
        private readonly W.Style style;

        internal Style(W.Style style)
        {
            this.style = style;
        }

        /// <summary>The style's name.</summary>
        public string NameLocal => style.NameLocal;
    }
}
