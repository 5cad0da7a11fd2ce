/*
 * Presents Word paragraphs as a collection of Paragraph wrappers, one for each interop paragraph.
 * Only this assembly can build one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>The paragraphs of a document or range.</summary>
    public class Paragraphs : WordCollection<Paragraph>
    {
        internal Paragraphs(IEnumerable<W.Paragraph> items)
            : base(items.Select(p => new Paragraph(p)))
        {
        }
    }
}
