using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The stories of a document (main text, notes…), each as a range.</summary>
    public class StoryRanges : WordCollection<Range>
    {
        internal StoryRanges(IEnumerable<W.Range> items)
            : base(items.Select(r => new Range(r)))
        {
        }
    }
}
