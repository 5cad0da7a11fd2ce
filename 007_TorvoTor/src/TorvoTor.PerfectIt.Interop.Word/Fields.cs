/*
 * Presents Word fields as a collection of Field wrappers, one for each interop field. Only this
 * assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The fields of a document or range.</summary>
    public class Fields : WordCollection<Field>
    {
        internal Fields(IEnumerable<W.Field> items)
            : base(items.Select(f => new Field(f)))
        {
        }
    }
}
