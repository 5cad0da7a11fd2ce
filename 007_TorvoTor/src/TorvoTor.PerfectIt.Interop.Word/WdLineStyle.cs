using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Border line styles. Same values as Word's own enumeration.</summary>
    public enum WdLineStyle
    {
        wdLineStyleSingle = 1
    }
}
