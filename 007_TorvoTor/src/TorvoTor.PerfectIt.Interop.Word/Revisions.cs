using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The tracked changes of a document or range.</summary>
    public class Revisions : WordCollection<Revision>
    {
        internal Revisions(IEnumerable<W.Revision> items)
            : base(items.Select(r => new Revision(r)))
        {
        }
    }
}
