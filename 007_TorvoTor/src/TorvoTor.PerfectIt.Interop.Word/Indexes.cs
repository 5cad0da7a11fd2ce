/*
 * Presents a document's indexes as a collection of Index wrappers, one for each interop item. Only
 * this assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The indexes of a document.</summary>
    public class Indexes : WordCollection<Index>
    {
        internal Indexes(IEnumerable<W.RangeHolder> items)
            : base(items.Select(i => new Index(i)))
        {
        }
    }
}
