using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A span of a document's text; every member forwards to the Word range it wraps.</summary>
    public class Range
    {
        private readonly W.Range range;

        /// <summary>Wraps a Word range.</summary>
        public Range(W.Range range)
        {
            this.range = range ?? throw new ArgumentNullException(nameof(range));
        }

        /// <summary>The wrapped Word range (a Microsoft.Office.Interop.Word.Range).</summary>
        public object VSTORangeObject => range;

        /// <summary>The text; setting it replaces the span, and the range then covers the new text.</summary>
        public string Text
        {
            get => range.Text;
            set => range.Text = value;
        }

        /// <summary>The start position.</summary>
        public int Start
        {
            get => range.Start;
            set => range.Start = value;
        }

        /// <summary>The end position.</summary>
        public int End
        {
            get => range.End;
            set => range.End = value;
        }

        /// <summary>The range's find and replace.</summary>
        public Find Find => new Find(range.Find);

        /// <summary>Sets both ends.</summary>
        public void SetRange(int start, int end) => range.SetRange(start, end);

        /// <summary>Moves the end by count units; returns how far it moved.</summary>
        public int MoveEnd(WdUnits unit = WdUnits.wdCharacter, int count = 1) => range.MoveEnd((W.WdUnits)(int)unit, count);

        /// <summary>Moves the start by count units; returns how far it moved.</summary>
        public int MoveStart(WdUnits unit = WdUnits.wdCharacter, int count = 1) => range.MoveStart((W.WdUnits)(int)unit, count);

        /// <summary>Collapses the range and moves it by count units.</summary>
        public int Move(WdUnits unit = WdUnits.wdCharacter, int count = 1) => range.Move((W.WdUnits)(int)unit, count);

        /// <summary>Grows the range to whole units.</summary>
        public int Expand(WdUnits unit) => range.Expand((W.WdUnits)(int)unit);

        /// <summary>Moves the end on while the next character is one of the given ones.</summary>
        public int MoveEndWhile(string characters) => range.MoveEndWhile(characters);

        /// <summary>Collapses to the start (default) or the end (WdCollapseDirection.wdCollapseEnd).</summary>
        public void Collapse(object direction = null) =>
            range.Collapse(direction is WdCollapseDirection d ? (object)(W.WdCollapseDirection)(int)d : direction);

        /// <summary>The character formatting.</summary>
        public Font Font => new Font(range.Font);

        /// <summary>Italic: -1 on, 0 off, 9999999 mixed.</summary>
        public int Italic
        {
            get => range.Italic;
            set => range.Italic = value;
        }

        /// <summary>The characters.</summary>
        public Characters Characters => new Characters(range.Characters);

        /// <summary>The words.</summary>
        public Words Words => new Words(range.Words);

        /// <summary>The paragraphs.</summary>
        public Paragraphs Paragraphs => new Paragraphs(range.Paragraphs);

        /// <summary>A new range with the same ends.</summary>
        public Range Duplicate => new Range(range.Duplicate);

        /// <summary>The highlight colour.</summary>
        public WdColorIndex HighlightColorIndex
        {
            get => (WdColorIndex)(int)range.HighlightColorIndex;
            set => range.HighlightColorIndex = (W.WdColorIndex)(int)value;
        }

        /// <summary>The tracked changes in the range.</summary>
        public Revisions Revisions => new Revisions(range.Revisions);

        /// <summary>The table cells of the range.</summary>
        public Cells Cells => new Cells(range.Cells);

        /// <summary>The story the range lies in.</summary>
        public WdStoryType StoryType => (WdStoryType)(int)range.StoryType;

        /// <summary>The tables in the range.</summary>
        public Tables Tables => new Tables(range.Tables);

        /// <summary>Selects the range.</summary>
        public void Select() => range.Select();

        /// <summary>The paragraph style, set by name or by WdBuiltinStyle; reads back as the style name.</summary>
        public object PredefinedStyle
        {
            get => ((W.Style)range.Style).NameLocal;
            set => range.Style = value is WdBuiltinStyle b ? (object)(W.WdBuiltinStyle)(int)b : value;
        }

        /// <summary>The paragraph style.</summary>
        public Style Style => new Style((W.Style)range.Style);

        /// <summary>The list formatting.</summary>
        public ListFormat ListFormat => new ListFormat(range.ListFormat);

        /// <summary>The fields in the range.</summary>
        public Fields Fields => new Fields(range.Fields);

        /// <summary>The footnotes in the range.</summary>
        public Footnotes Footnotes => new Footnotes(range.Footnotes);

        /// <summary>The endnotes in the range.</summary>
        public Endnotes Endnotes => new Endnotes(range.Endnotes);

        /// <summary>The borders.</summary>
        public Borders Borders => new Borders(range.Borders);

        /// <summary>The shading.</summary>
        public Shading Shading => new Shading(range.Shading);

        /// <summary>The bookmarks in the range; Add bookmarks the range.</summary>
        public Bookmarks Bookmarks => new Bookmarks(range.Bookmarks);

        /// <summary>The comments in the range.</summary>
        public Comments Comments => new Comments(range.Comments);

        /// <summary>Whether the range is a table row's end mark.</summary>
        public bool IsEndOfRowMark => range.IsEndOfRowMark;

        /// <summary>-1 when the text is marked not to be proofed.</summary>
        public int NoProofing => range.NoProofing;

        /// <summary>The next story of the same kind, or null.</summary>
        public Range NextStoryRange => range.NextStoryRange == null ? null : new Range(range.NextStoryRange);

        /// <summary>The pictures in line with the text of the range.</summary>
        public InlineShapes InlineShapes => new InlineShapes(range.InlineShapes);

        /// <summary>Inserts text after the range and extends the range over it.</summary>
        public void InsertAfter(string text) => range.InsertAfter(text);

        /// <summary>Inserts text before the range and extends the range over it.</summary>
        public void InsertBefore(string text) => range.InsertBefore(text);

        /// <summary>Inserts a paragraph mark after the range.</summary>
        public void InsertParagraphAfter() => range.InsertParagraphAfter();

        /// <summary>Deletes the range's text (or, when collapsed, count units).</summary>
        public int Delete(object unit = null, object count = null) =>
            range.Delete(unit is WdUnits u ? (object)(int)u : unit, count);

        /// <summary>The range's paragraphs as flat-OPC WordprocessingML.</summary>
        public string WordOpenXML => range.WordOpenXML;
    }
}
