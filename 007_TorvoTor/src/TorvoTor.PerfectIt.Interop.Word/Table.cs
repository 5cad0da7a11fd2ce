/*
 * Wraps a Word table. Each read of Range or Shading builds a new wrapper, and changes made through
 * the Shading wrapper apply to the table itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A table.</summary>
    public class Table
    {
        private readonly W.Table table;

        internal Table(W.Table table)
        {
            this.table = table;
        }

        /// <summary>The table's text.</summary>
        public Range Range => new Range(table.Range);

        /// <summary>The table's shading.</summary>
        public Shading Shading => new Shading(table.Shading);
    }
}
