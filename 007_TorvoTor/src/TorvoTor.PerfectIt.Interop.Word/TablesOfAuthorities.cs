/*
 * Presents a document's tables of authorities as a collection of TableOfAuthorities wrappers. Only
 * this assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The tables of authorities of a document.</summary>
    public class TablesOfAuthorities : WordCollection<TableOfAuthorities>
    {
        internal TablesOfAuthorities(IEnumerable<W.RangeHolder> items)
            : base(items.Select(t => new TableOfAuthorities(t)))
        {
        }
    }
}
