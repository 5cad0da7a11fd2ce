using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The sentences of a range, each a range.</summary>
    public class Sentences : WordCollection<Range>
    {
        internal Sentences(IEnumerable<W.Range> items)
            : base(items.Select(r => new Range(r)))
        {
        }
    }
}
