using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A paragraph.</summary>
    public class Paragraph
    {
        private readonly W.Paragraph paragraph;

        internal Paragraph(W.Paragraph paragraph)
        {
            this.paragraph = paragraph;
        }

        /// <summary>The paragraph's text, with its paragraph mark.</summary>
        public Range Range => new Range(paragraph.Range);

        /// <summary>1–9 for headings, 10 for body text.</summary>
        public int OutlineLevel => paragraph.OutlineLevel;

        /// <summary>The left indent in points.</summary>
        public float LeftIndent => paragraph.LeftIndent;
    }
}
