/*
 * Presents inline pictures as a collection of InlineShape wrappers, one for each interop shape.
 * Only this assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The pictures in line with the text.</summary>
    public class InlineShapes : WordCollection<InlineShape>
    {
        internal InlineShapes(IEnumerable<W.InlineShape> items)
            : base(items.Select(s => new InlineShape(s)))
        {
        }
    }
}
