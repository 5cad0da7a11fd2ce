using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>How many hits a find replaces. Same values as Word's own enumeration.</summary>
    public enum WdReplace
    {
        wdReplaceOne = 1
    }
}
