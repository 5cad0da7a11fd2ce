using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A document window.</summary>
    public class Window
    {
        private readonly W.Window window;

        internal Window(W.Window window)
        {
            this.window = window;
        }

        /// <summary>Wraps a window the host's collections hand out (foreach over the host's Windows).</summary>
        public static explicit operator Window(W.Window window) => window == null ? null : new Window(window);

        /// <summary>Whether the rulers show.</summary>
        public bool DisplayRulers
        {
            get => window.DisplayRulers;
            set => window.DisplayRulers = value;
        }

        /// <summary>The view settings of the window.</summary>
        public View View => new View(window.View);

        /// <summary>The window's title.</summary>
        public string Caption => window.Caption;

        /// <summary>The height of the area showing the document.</summary>
        public int UsableHeight => window.UsableHeight;
    }
}
