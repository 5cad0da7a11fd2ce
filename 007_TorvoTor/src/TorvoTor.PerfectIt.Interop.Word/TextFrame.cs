using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The text inside a shape.</summary>
    public class TextFrame
    {
        private readonly W.TextFrame textFrame;

        internal TextFrame(W.TextFrame textFrame)
        {
            this.textFrame = textFrame;
        }

        /// <summary>-1 when the frame holds text, else 0.</summary>
        public int HasText => textFrame.HasText;

        /// <summary>The frame's text.</summary>
        public Range TextRange => new Range(textFrame.TextRange);
    }
}
