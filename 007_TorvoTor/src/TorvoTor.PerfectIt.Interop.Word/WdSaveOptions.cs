using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Whether closing a document saves it. Same values as Word's own enumeration.</summary>
    public enum WdSaveOptions
    {
        wdDoNotSaveChanges = 0
    }
}
