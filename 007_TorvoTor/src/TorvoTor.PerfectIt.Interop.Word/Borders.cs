using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The borders of a range.</summary>
    public class Borders
    {
        private readonly W.Borders borders;

        internal Borders(W.Borders borders)
        {
            this.borders = borders;
        }

        /// <summary>The outside line style.</summary>
        public WdLineStyle OutsideLineStyle => (WdLineStyle)(int)borders.OutsideLineStyle;

        /// <summary>The outside line colour.</summary>
        public WdColorIndex OutsideColorIndex => (WdColorIndex)(int)borders.OutsideColorIndex;
    }
}
