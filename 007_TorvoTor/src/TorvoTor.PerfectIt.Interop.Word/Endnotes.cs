/*
 * Presents Word endnotes as a collection of Note wrappers, one for each interop item. Only this
 * assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The endnotes of a range.</summary>
    public class Endnotes : WordCollection<Note>
    {
        internal Endnotes(IEnumerable<W.RangeHolder> items)
            : base(items.Select(n => new Note(n)))
        {
        }
    }
}
