/*
 * Wraps an interop table-of-authorities object. Each read of Range builds a new Range wrapper over
 * the text it currently covers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A table of authorities.</summary>
    public class TableOfAuthorities
    {
        private readonly W.RangeHolder item;

        internal TableOfAuthorities(W.RangeHolder item)
        {
            this.item = item;
        }

        /// <summary>The text it covers.</summary>
        public Range Range => new Range(item.Range);
    }
}
