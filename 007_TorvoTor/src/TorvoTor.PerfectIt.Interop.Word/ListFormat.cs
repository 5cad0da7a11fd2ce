using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The list formatting of a range.</summary>
    public class ListFormat
    {
        private readonly W.ListFormat listFormat;

        internal ListFormat(W.ListFormat listFormat)
        {
            this.listFormat = listFormat;
        }

        /// <summary>The kind of list.</summary>
        public WdListType ListType => (WdListType)(int)listFormat.ListType;

        /// <summary>The bullet or number shown.</summary>
        public string ListString => listFormat.ListString;
    }
}
