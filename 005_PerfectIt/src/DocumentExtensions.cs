/*
 * Extension methods on a Word document that insert a styled paragraph or delete one by paragraph
 * index. Both do nothing unless the paragraph count is greater than the index, and they return the
 * same document so calls can be chained.
 */
using System;
using TorvoTor.PerfectIt.Interop.Word;

internal static class DocumentExtensions
{
    public static Document InsertStyledParagraph(this Document source, int afterParagraph, string textToAdd)
    {
        if (source.Paragraphs.Count > afterParagraph)
        {
            object nameToUSe = StringResources.GetString(564416724);
            Range rangeOfParaToInsertAfter = source.Paragraphs[afterParagraph].Range;

            // https://support.microsoft.com/kb/213431
            rangeOfParaToInsertAfter.Collapse(Type.Missing);
            // Collapsing first means the new paragraph mark is added at a point rather than in
            // place of the paragraph's text.
            rangeOfParaToInsertAfter.InsertParagraphAfter();

            // And now I need to add the text.
            source.Paragraphs[afterParagraph].Range.Text = textToAdd + StringResources.GetString(564416707);
            source.Paragraphs[afterParagraph].Range.PredefinedStyle = nameToUSe;
        }

        return source;
    }

    public static Document DeleteParagraph(this Document source, int paragraphToDelete)
    {
        if (source.Paragraphs.Count > paragraphToDelete)
        {
            Range rangeOfParaToDelete = source.Paragraphs[paragraphToDelete].Range;
            // With both arguments missing, the whole range is removed, including its paragraph
            // mark.
            rangeOfParaToDelete.Delete(Type.Missing, Type.Missing);

            // Don't add a load of extra paragraphs back in.
            rangeOfParaToDelete.Collapse(Type.Missing);
        }

        return source;
    }
}
