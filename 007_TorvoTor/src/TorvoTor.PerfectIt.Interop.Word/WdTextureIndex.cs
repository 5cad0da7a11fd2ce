using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>Shading textures. Same values as Word's own enumeration.</summary>
    public enum WdTextureIndex
    {
        wdTextureNone = 0
    }
}
