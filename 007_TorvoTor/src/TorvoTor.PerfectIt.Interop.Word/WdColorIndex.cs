using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Word's indexed colours (highlight, font colour). Same values as Word's own enumeration.</summary>
    public enum WdColorIndex
    {
        wdAuto = 0,
        wdNoHighlight = 0,
        wdYellow = 7,
        wdGray25 = 16
    }
}
