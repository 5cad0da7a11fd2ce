using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A saved version of a document.</summary>
    public class Version
    {
        private readonly W.Version version;

        internal Version(W.Version version)
        {
            this.version = version;
        }

        /// <summary>Deletes the version.</summary>
        public void Delete() => version.Delete();
    }
}
