using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A picture in line with the text.</summary>
    public class InlineShape
    {
        private readonly W.InlineShape shape;

        internal InlineShape(W.InlineShape shape)
        {
            this.shape = shape;
        }

        /// <summary>Where it sits.</summary>
        public Range Range => new Range(shape.Range);

        /// <summary>The kind of shape.</summary>
        public Microsoft.Office.Core.MsoShapeType Type => shape.Type;

        /// <summary>The alternative text.</summary>
        public string AlternativeText => shape.AlternativeText;
    }
}
