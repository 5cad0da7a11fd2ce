using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The kinds of field the add-in looks for. Same values as Word's own enumeration.</summary>
    public enum WdFieldType
    {
        wdFieldRef = 3,
        wdFieldFootnoteRef = 5,
        wdFieldIndex = 8,
        wdFieldSequence = 12,
        wdFieldTOC = 13,
        wdFieldPageRef = 37,
        wdFieldNoteRef = 72,
        wdFieldTOA = 73,
        wdFieldAddin = 81,
        wdFieldHyperlink = 88
    }
}
