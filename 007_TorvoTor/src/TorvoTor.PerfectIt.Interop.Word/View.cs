using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The view settings of a window.</summary>
    public class View
    {
        private readonly W.View view;

        internal View(W.View view)
        {
            this.view = view;
        }

        /// <summary>Whether all formatting marks show.</summary>
        public bool ShowAll
        {
            get => view.ShowAll;
            set => view.ShowAll = value;
        }

        /// <summary>Whether paragraph marks show.</summary>
        public bool ShowParagraphs
        {
            get => view.ShowParagraphs;
            set => view.ShowParagraphs = value;
        }
    }
}
