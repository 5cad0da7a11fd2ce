using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The replacement of a find.</summary>
    public class Replacement
    {
        private readonly W.Replacement replacement;

        internal Replacement(W.Replacement replacement)
        {
            this.replacement = replacement;
        }

        /// <summary>The replacement text (^& is the found text, \\n a wildcard group).</summary>
        public string Text { get => replacement.Text; set => replacement.Text = value; }
    }
}
