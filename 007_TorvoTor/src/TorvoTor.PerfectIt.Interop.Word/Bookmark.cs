using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A bookmark.</summary>
    public class Bookmark
    {
        private readonly W.Bookmark bookmark;

        internal Bookmark(W.Bookmark bookmark)
        {
            this.bookmark = bookmark;
        }

        /// <summary>Its name.</summary>
        public string Name => bookmark.Name;

        /// <summary>Start of the bookmarked text.</summary>
        public int Start => bookmark.Start;

        /// <summary>End of the bookmarked text.</summary>
        public int End => bookmark.End;

        /// <summary>Removes the bookmark (not the text).</summary>
        public void Delete() => bookmark.Delete();
    }
}
