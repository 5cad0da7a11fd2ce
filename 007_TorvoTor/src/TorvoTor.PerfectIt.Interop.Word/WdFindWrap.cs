using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>What a find does at the end of its range. Same values as Word's own enumeration.</summary>
    public enum WdFindWrap
    {
        wdFindStop = 0
    }
}
