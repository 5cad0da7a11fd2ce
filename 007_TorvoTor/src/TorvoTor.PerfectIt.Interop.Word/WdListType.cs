using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The list formatting of a paragraph. Same values as Word's own enumeration.</summary>
    public enum WdListType
    {
        wdListNoNumbering = 0,
        wdListBullet = 2
    }
}
