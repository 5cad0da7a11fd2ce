using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The words of a range (with their trailing spaces), each a range.</summary>
    public class Words : WordCollection<Range>
    {
        internal Words(IEnumerable<W.Range> items)
            : base(items.Select(r => new Range(r)))
        {
        }
    }
}
