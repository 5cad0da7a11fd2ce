using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A table cell.</summary>
    public class Cell
    {
        private readonly W.Cell cell;

        internal Cell(W.Cell cell)
        {
            this.cell = cell;
        }

        /// <summary>The cell's text.</summary>
        public Range Range => new Range(cell.Range);

        /// <summary>The row number.</summary>
        public int RowIndex => cell.RowIndex;

        /// <summary>The column number.</summary>
        public int ColumnIndex => cell.ColumnIndex;
    }
}
