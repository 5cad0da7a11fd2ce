using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The kinds of tracked change. Same values as Word's own enumeration.</summary>
    public enum WdRevisionType
    {
        wdRevisionDelete = 2,
        wdRevisionProperty = 3,
        wdRevisionStyle = 8
    }
}
