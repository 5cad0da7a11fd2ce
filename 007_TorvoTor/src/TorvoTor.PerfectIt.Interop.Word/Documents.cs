using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The open documents of Word.</summary>
    public class Documents : WordCollection<Document>
    {
        private readonly W.Documents documents;

        internal Documents(W.Documents documents)
            : base(documents.Select(d => new Document(d)))
        {
            this.documents = documents;
        }

        /// <summary>Opens a document and makes it the active one.</summary>
        public Document Open(string fileName) => new Document(documents.Open(fileName));
    }
}
