using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A footnote or endnote.</summary>
    public class Note
    {
        private readonly W.RangeHolder item;

        internal Note(W.RangeHolder item)
        {
            this.item = item;
        }

        /// <summary>The text it covers.</summary>
        public Range Range => new Range(item.Range);

        /// <summary>Brings it up to date.</summary>
        public void Update() => item.Update();
    }
}
