using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The document statistics Word counts. Same values as Word's own enumeration.</summary>
    public enum WdStatistic
    {
        wdStatisticWords = 0
    }
}
