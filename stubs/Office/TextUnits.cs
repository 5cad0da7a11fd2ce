// Part of the stand-in for Microsoft.Office.Interop.Word (Word's interop, not served here):
// how Word cuts its text into words, sentences and paragraphs, for Range.Move*/Expand and the
// Words/Sentences/Paragraphs collections.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Cuts a Document's text into ordered spans for each unit and caches them per document and
    /// unit until the document's Version changes.
    /// </summary>
    internal static class TextUnits
    {
        private static readonly Dictionary<(Document, WdUnits), (int Version, List<(int Start, int End)> Spans)> cache =
            new Dictionary<(Document, WdUnits), (int, List<(int, int)>)>();

        /// <summary>The spans of the given unit over the whole document, in order, covering every character.</summary>
        public static List<(int Start, int End)> Spans(Document document, WdUnits unit)
        {
            if (cache.TryGetValue((document, unit), out var hit) && hit.Version == document.Version)
                return hit.Spans;
            var text = document.Text;
            var spans = new List<(int, int)>();
            switch (unit)
            {
                case WdUnits.wdWord: Words(text, spans); break;
                case WdUnits.wdSentence: Sentences(text, spans); break;
                case WdUnits.wdParagraph:
                case WdUnits.wdCell:
                // Lines and cells are cut as paragraphs here; Word cuts lines by page layout and
                // cells by table structure.
                case WdUnits.wdLine: Paragraphs(text, spans); break;
                case WdUnits.wdStory: spans.Add((0, text.Length)); break;
                default:
                    for (int i = 0; i < text.Length; i++) spans.Add((i, i + 1));
                    break;
            }
            if (cache.Count > 64) cache.Clear();
            cache[(document, unit)] = (document.Version, spans);
            return spans;
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '\u00AD';

        private static bool IsSpace(char c) => c == ' ' || c == '\t' || c == '\u00A0';

        /// <summary>A word is a run of letters (with inner apostrophes) or one other character, each with its trailing spaces.</summary>
        private static void Words(string text, List<(int, int)> spans)
        {
            int i = 0;
            while (i < text.Length)
            {
                int start = i;
                char c = text[i];
                if (IsWordChar(c))
                {
                    while (i < text.Length && (IsWordChar(text[i]) ||
                           ((text[i] == '\'' || text[i] == '\u2019') && i + 1 < text.Length && IsWordChar(text[i + 1]) && i > start)))
                        i++;
                }
                else if (IsSpace(c))
                {
                    while (i < text.Length && IsSpace(text[i])) i++;
                    spans.Add((start, i));
                    continue;
                }
                else
                {
                    i++;
                    if (c == '\r' || c == '\v' || c == '\f') { spans.Add((start, i)); continue; }
                }
                while (i < text.Length && IsSpace(text[i])) i++;
                spans.Add((start, i));
            }
        }

        /// <summary>A sentence ends after . ! or ? (and any closing quotes or brackets) and its spaces, or with its paragraph.</summary>
        private static void Sentences(string text, List<(int, int)> spans)
        {
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\r' || c == '\f')
                {
                    spans.Add((start, i + 1));
                    start = i + 1;
                }
                else if (c == '.' || c == '!' || c == '?')
                {
                    int j = i + 1;
                    while (j < text.Length && (text[j] == '.' || text[j] == '!' || text[j] == '?' || text[j] == '"' || text[j] == '\'' ||
                           text[j] == '\u201D' || text[j] == '\u2019' || text[j] == ')' || text[j] == ']')) j++;
                    if (j < text.Length && IsSpace(text[j]))
                    {
                        while (j < text.Length && IsSpace(text[j])) j++;
                        spans.Add((start, j));
                        start = j;
                        i = j - 1;
                    }
                }
            }
            if (start < text.Length) spans.Add((start, text.Length));
        }

        private static void Paragraphs(string text, List<(int, int)> spans)
        {
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\r')
                {
                    spans.Add((start, i + 1));
                    start = i + 1;
                }
            }
            if (start < text.Length) spans.Add((start, text.Length));
        }

        /// <summary>Index of the span holding position (the last one for the document end).</summary>
        public static int IndexAt(List<(int Start, int End)> spans, int position)
        {
            int lo = 0, hi = spans.Count - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (position < spans[mid].Start) hi = mid - 1;
                else if (position >= spans[mid].End) lo = mid + 1;
                else return mid;
            }
            return System.Math.Max(0, System.Math.Min(lo, spans.Count - 1));
        }
    }
}
