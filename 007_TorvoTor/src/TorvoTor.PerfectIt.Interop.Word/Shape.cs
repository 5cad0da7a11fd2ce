using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A floating shape.</summary>
    public class Shape
    {
        private readonly W.Shape shape;

        internal Shape(W.Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>The text the shape is anchored to.</summary>
        public Range Anchor => new Range(shape.Anchor);

        /// <summary>The shape's text frame.</summary>
        public TextFrame TextFrame => new TextFrame(shape.TextFrame);

        /// <summary>The alternative text.</summary>
        public string AlternativeText => shape.AlternativeText;
    }
}
