using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The floating shapes (text boxes, pictures) of a document.</summary>
    public class Shapes : WordCollection<Shape>
    {
        internal Shapes(IEnumerable<W.Shape> items)
            : base(items.Select(s => new Shape(s)))
        {
        }
    }
}
