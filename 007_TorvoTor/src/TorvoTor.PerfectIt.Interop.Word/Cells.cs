using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The table cells of a range.</summary>
    public class Cells : WordCollection<Cell>
    {
        internal Cells(IEnumerable<W.Cell> items)
            : base(items.Select(c => new Cell(c)))
        {
            Shading = new Shading(items.FirstOrDefault()?.Shading ?? new W.Shading());
        }

        /// <summary>The shading of the cells.</summary>
        public Shading Shading { get; }
    }
}
