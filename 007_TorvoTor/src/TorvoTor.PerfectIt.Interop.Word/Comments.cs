/*
 * Presents Word's comments as a collection of this library's Comment wrappers, one for each
 * interop comment. Only this assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The comments of a document or range.</summary>
    public class Comments : WordCollection<Comment>
    {
        internal Comments(IEnumerable<W.Comment> items)
            : base(items.Select(c => new Comment(c)))
        {
        }
    }
}
