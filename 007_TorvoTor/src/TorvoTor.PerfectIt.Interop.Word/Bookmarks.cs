using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The bookmarks of a document or range.</summary>
    public class Bookmarks : WordCollection<Bookmark>
    {
        private readonly W.Bookmarks bookmarks;

        internal Bookmarks(W.Bookmarks bookmarks)
            : base(bookmarks.Select(b => new Bookmark(b)))
        {
            this.bookmarks = bookmarks;
        }

        /// <summary>Bookmarks the given range, or the range these bookmarks belong to.</summary>
        public Bookmark Add(string name, Range range = null) =>
            new Bookmark(bookmarks.Add(name, range?.VSTORangeObject));
    }
}
