using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A comment.</summary>
    public class Comment
    {
        private readonly W.Comment comment;

        internal Comment(W.Comment comment)
        {
            this.comment = comment;
        }

        /// <summary>The comment's text.</summary>
        public Range Range => new Range(comment.Range);

        /// <summary>The commented text.</summary>
        public Range Scope => new Range(comment.Scope);

        /// <summary>Who wrote it.</summary>
        public string Author => comment.Author;

        /// <summary>Its number in the document.</summary>
        public int Index => comment.Index;

        /// <summary>Removes the comment.</summary>
        public void Delete() => comment.Delete();
    }
}
