using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Word's RGB colours. Same values as Word's own enumeration.</summary>
    public enum WdColor
    {
        wdColorAutomatic = -16777216
    }
}
