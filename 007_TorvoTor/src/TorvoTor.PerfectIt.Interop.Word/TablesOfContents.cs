/*
 * Presents a document's tables of contents as a collection of TableOfContents wrappers. Only this
 * assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The tables of contents of a document.</summary>
    public class TablesOfContents : WordCollection<TableOfContents>
    {
        internal TablesOfContents(IEnumerable<W.RangeHolder> items)
            : base(items.Select(t => new TableOfContents(t)))
        {
        }
    }
}
