/*
 * Presents a document's saved versions as a collection of Version wrappers. Only this assembly can
 * build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The saved versions of a document.</summary>
    public class Versions : WordCollection<Version>
    {
        internal Versions(IEnumerable<W.Version> items)
            : base(items.Select(v => new Version(v)))
        {
        }
    }
}
