/*
 * Presents Word tables as a collection of Table wrappers, one for each interop table. Only this
 * assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The tables of a document or range.</summary>
    public class Tables : WordCollection<Table>
    {
        internal Tables(IEnumerable<W.Table> items)
            : base(items.Select(t => new Table(t)))
        {
        }
    }
}
