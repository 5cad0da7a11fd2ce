// Stand-in for Microsoft.Office.Interop.Word.Range (Word's interop, not served here):
// a span [Start, End) of an in-memory Document's text that reads and writes the text and its
// formatting, moves by Word's units, and follows edits made elsewhere in the document.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Keeps a [start, end) span over its Document, clamped to the text length, and does its work
    /// through the Document's slice, replace and format calls, with TextUnits' spans for moves,
    /// expansion and the unit collections.
    /// </summary>
    public class Range
    {
        private int start, end;
        private Find find;

        internal Range(Document document, int start, int end)
        {
            Document = document;
            document.Register(this);
            SetBounds(start, end);
        }

        public Document Document { get; }

        public Application Application => Document.Application;

        public int Start
        {
            get => start;
            set { start = Clamp(value); if (end < start) end = start; }
        }

        public int End
        {
            get => end;
            set { end = Clamp(value); if (start > end) start = end; }
        }

        public string Text
        {
            get => Document.Slice(start, end);
            set => Document.Replace(start, end, value, this);
        }

        /// <summary>
        /// Always the main text story; Word reports the story the range lies in, such as a header
        /// or a footnote.
        /// </summary>
        public WdStoryType StoryType => WdStoryType.wdMainTextStory;

        public Range NextStoryRange => null;

        public Range Duplicate => new Range(Document, start, end);

        public Find Find => find ?? (find = new Find(this));

        public Font Font => new Font(this);

        public int Italic { get => Font.Italic; set => Font.Italic = value; }

        public WdColorIndex HighlightColorIndex
        {
            get => (WdColorIndex)Uniform(f => f.Highlight);
            set => Document.SetFormat(start, end, f => f.With(x => x.Highlight = (int)value));
        }

        public int NoProofing
        {
            get => Uniform(f => f.NoProofing ? -1 : 0);
            set => Document.SetFormat(start, end, f => f.With(x => x.NoProofing = value != 0));
        }

        /// <summary>The paragraph style of the range's first character; set with a name or a WdBuiltinStyle.</summary>
        public object Style
        {
            get => new Style(Document.FormatAt(start).Style);
            set
            {
                // Every style is applied to whole paragraphs, as a paragraph style would be; Word
                // applies a character style to the range alone.
                var name = value is WdBuiltinStyle b ? Word.Style.BuiltinName(b) : value is Style s ? s.NameLocal : Convert.ToString(value);
                var paragraphs = TextUnits.Spans(Document, WdUnits.wdParagraph);
                int from = paragraphs[TextUnits.IndexAt(paragraphs, start)].Start;
                int to = paragraphs[TextUnits.IndexAt(paragraphs, Math.Max(start, end - 1))].End;
                Document.SetFormat(from, to, f => f.With(x => x.Style = name));
            }
        }

        public ListFormat ListFormat => new ListFormat(this);

        /// <summary>
        /// Shading and Borders are new objects held by each Range instance and change no text,
        /// unlike Word, where they format the range.
        /// </summary>
        public Shading Shading { get; } = new Shading();

        public Borders Borders { get; } = new Borders();

        /// <summary>
        /// Always false, and Cells, Footnotes and Endnotes below are always empty; Word reports the
        /// range's table cells and notes.
        /// </summary>
        public bool IsEndOfRowMark => false;

        public WordList<Range> Characters => Pieces(WdUnits.wdCharacter);

        public WordList<Range> Words => Pieces(WdUnits.wdWord);

        public WordList<Range> Sentences => Pieces(WdUnits.wdSentence);

        public WordList<Paragraph> Paragraphs
        {
            get
            {
                var spans = TextUnits.Spans(Document, WdUnits.wdParagraph);
                var list = new WordList<Paragraph>();
                foreach (var s in spans)
                    if (s.End > start && s.Start < Math.Max(end, start + 1))
                        list.Add(new Paragraph(new Range(Document, s.Start, s.End)));
                return list;
            }
        }

        public WordList<Revision> Revisions
        {
            get
            {
                var list = new WordList<Revision>();
                int i = start;
                while (i < end)
                {
                    var f = Document.FormatAt(i);
                    if (!f.Inserted && !f.Deleted) { i++; continue; }
                    int j = i;
                    while (j < end && Document.FormatAt(j).Inserted == f.Inserted && Document.FormatAt(j).Deleted == f.Deleted) j++;
                    list.Add(new Revision(new Range(Document, i, j), f.Deleted ? WdRevisionType.wdRevisionDelete : WdRevisionType.wdRevisionInsert, f.Author));
                    i = j;
                }
                return list;
            }
        }

        public WordList<Comment> Comments =>
            new WordList<Comment>(Document.Comments.Where(c => c.Scope.Start < Math.Max(end, start + 1) && c.Scope.End >= start));

        public WordList<Field> Fields => new WordList<Field>(Document.Fields.Where(f => f.Result.Start >= start && f.Result.End <= end));

        public Bookmarks Bookmarks => new Bookmarks(Document.Bookmarks, this);

        public WordList<Table> Tables => new WordList<Table>(Document.Tables.Where(t => t.Range.Start < end && t.Range.End > start));

        public WordList<Cell> Cells => new WordList<Cell>();

        public WordList<RangeHolder> Footnotes => new WordList<RangeHolder>();

        public WordList<RangeHolder> Endnotes => new WordList<RangeHolder>();

        public WordList<InlineShape> InlineShapes => new WordList<InlineShape>(Document.InlineShapes.Where(s => s.Range.Start >= start && s.Range.End <= end));

        /// <summary>The range's paragraphs as a flat-OPC WordprocessingML package.</summary>
        public string WordOpenXML => DocxFile.FlatOpc(Document, start, end);

        public void SetRange(int start, int end)
        {
            this.start = Clamp(start);
            this.end = Math.Max(this.start, Clamp(end));
        }

        public void Select() => Application.Selection.SetRange(start, end);

        public void Collapse(object direction = null)
        {
            if (direction is WdCollapseDirection d && d == WdCollapseDirection.wdCollapseEnd)
                start = end;
            else
                end = start;
        }

        /// <summary>
        /// Like MoveEnd and Move, this returns the distance moved in characters; Word returns the
        /// number of units moved, so the two agree only for wdCharacter.
        /// </summary>
        public int MoveStart(object unit = null, object count = null)
        {
            int old = start;
            Start = Step(start, UnitOf(unit), CountOf(count), true);
            return start - old;
        }

        public int MoveEnd(object unit = null, object count = null)
        {
            int old = end;
            End = Step(end, UnitOf(unit), CountOf(count), false);
            return end - old;
        }

        /// <summary>Collapses the range and moves it by count units, like Word.</summary>
        public int Move(object unit = null, object count = null)
        {
            var u = UnitOf(unit);
            int n = CountOf(count);
            int from = n >= 0 ? end : start;
            int to = Step(from, u, n, true);
            start = end = to;
            return to - from;
        }

        public int Expand(object unit = null)
        {
            var u = UnitOf(unit);
            int oldLength = end - start;
            if (u == WdUnits.wdCharacter)
            {
                if (start == end) end = Clamp(end + 1);
                return (end - start) - oldLength;
            }
            var spans = TextUnits.Spans(Document, u);
            int first = TextUnits.IndexAt(spans, start);
            int last = TextUnits.IndexAt(spans, Math.Max(start, end - 1));
            start = spans[first].Start;
            end = spans[last].End;
            return (end - start) - oldLength;
        }

        public int MoveEndWhile(string characters, object count = null)
        {
            int old = end;
            int max = count == null || count == Type.Missing ? int.MaxValue : Convert.ToInt32(count);
            if (max >= 0)
                while (end < Document.Length && end - old < max && characters.IndexOf(Document.CharAt(end)) >= 0) end++;
            else
                while (end > start && old - end < -max && characters.IndexOf(Document.CharAt(end - 1)) >= 0) end--;
            return end - old;
        }

        public void InsertBefore(string text)
        {
            int s = start, e = end;
            Document.Replace(s, s, text, null);
            SetBounds(s, e + (text ?? string.Empty).Replace("\r\n", "\r").Replace('\n', '\r').Length);
        }

        public void InsertAfter(string text)
        {
            int s = start;
            Document.Replace(end, end, text, null);
            int e = end + (text ?? string.Empty).Replace("\r\n", "\r").Replace('\n', '\r').Length;
            SetBounds(s, e);
            if (e > Document.Length) SetBounds(s, Document.Length);
        }

        public void InsertParagraphAfter() => InsertAfter("\r");

        public int Delete(object unit = null, object count = null)
        {
            if (start == end)
            {
                int n = count == null || count == Type.Missing ? 1 : Convert.ToInt32(count);
                if (n >= 0) end = Step(end, UnitOf(unit), n, false); else start = Step(start, UnitOf(unit), n, true);
            }
            int removed = end - start;
            Document.Replace(start, end, string.Empty, this);
            return removed == 0 ? 0 : 1;
        }

        // ----- helpers -----

        internal void SetBounds(int s, int e)
        {
            start = Clamp(s);
            end = Math.Max(start, Clamp(e));
        }

        /// <summary>Follows an edit that replaced [from, to) with text of newLength characters.</summary>
        internal void Shift(int from, int to, int newLength, int delta)
        {
            int s = start, e = end;
            if (from == to)
            {
                if (s >= from) s += delta;
                if (e > from) e += delta;
            }
            else
            {
                s = s >= to ? s + delta : s > from ? from : s;
                e = e >= to ? e + delta : e > from ? from + newLength : e;
            }
            start = Clamp(s);
            end = Math.Max(start, Clamp(e));
        }

        internal int Uniform(Func<CharFormat, int> read)
        {
            if (start >= end) return read(Document.FormatAt(start));
            int first = read(Document.FormatAt(start));
            for (int i = start + 1; i < end; i++)
                if (read(Document.FormatAt(i)) != first) return (int)WdColorIndex.wdUndefined;
            return first;
        }

        private int Clamp(int position) => Math.Max(0, Math.Min(position, Document.Length));

        private static WdUnits UnitOf(object unit) =>
            unit == null || unit == Type.Missing ? WdUnits.wdCharacter : (WdUnits)Convert.ToInt32(unit);

        private static int CountOf(object count) =>
            count == null || count == Type.Missing ? 1 : Convert.ToInt32(count);

        /// <summary>The position reached from position after count units (to unit starts, or unit ends for a range end).</summary>
        private int Step(int position, WdUnits unit, int count, bool toStart)
        {
            if (unit == WdUnits.wdCharacter)
                return Clamp(position + count);
            var spans = TextUnits.Spans(Document, unit);
            var bounds = spans.Select(s => s.Start).Concat(new[] { Document.Length }).ToList();
            for (int n = 0; n < Math.Abs(count); n++)
            {
                int next = count > 0 ? bounds.FirstOrDefault(b => b > position) : bounds.LastOrDefault(b => b < position);
                if (count > 0 && next <= position) break;
                position = next;
            }
            return Clamp(position);
        }

        private WordList<Range> Pieces(WdUnits unit)
        {
            var list = new WordList<Range>();
            if (unit == WdUnits.wdCharacter)
            {
                for (int i = start; i < end; i++) list.Add(new Range(Document, i, i + 1));
                if (list.Count == 0 && start < Document.Length) list.Add(new Range(Document, start, start + 1));
                return list;
            }
            var spans = TextUnits.Spans(Document, unit);
            foreach (var s in spans)
                if (s.End > start && s.Start < Math.Max(end, start + 1))
                    list.Add(new Range(Document, s.Start, s.End));
            return list;
        }
    }
}
