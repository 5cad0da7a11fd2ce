/*
 * Presents Word footnotes as a collection of Note wrappers, the same type that endnotes use. Only
 * this assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The footnotes of a range.</summary>
    public class Footnotes : WordCollection<Note>
    {
        internal Footnotes(IEnumerable<W.RangeHolder> items)
            : base(items.Select(n => new Note(n)))
        {
        }
    }
}
