using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The characters of a range, each a one-character range.</summary>
    public class Characters : WordCollection<Range>
    {
        internal Characters(IEnumerable<W.Range> items)
            : base(items.Select(r => new Range(r)))
        {
        }
    }
}
