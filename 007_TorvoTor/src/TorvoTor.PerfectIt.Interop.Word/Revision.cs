/*
 * Wraps a Word tracked change. Range builds a new wrapper on each read. Type converts Word's
 * revision type to this library's WdRevisionType through its integer value, so the two enums are
 * matched by number, not by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A tracked change.</summary>
    public class Revision
    {
        private readonly W.Revision revision;

        internal Revision(W.Revision revision)
        {
            this.revision = revision;
        }

        /// <summary>The changed text.</summary>
        public Range Range => new Range(revision.Range);

        /// <summary>The kind of change.</summary>
        public WdRevisionType Type => (WdRevisionType)(int)revision.Type;
    }
}
