/*
 * Presents Word's open windows as Window wrappers, built directly from Word's Windows object
 * instead of from a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The open windows of Word.</summary>
    public class Windows : WordCollection<Window>
    {
        internal Windows(W.Windows windows)
            : base(windows.Select(w => new Window(w)))
        {
        }
    }
}
