// Stand-in for Microsoft.Office.Interop.Word's collections and small objects (Word's interop, not served here):
// Paragraphs, Characters, Words, Comments, Revisions, Fields, Bookmarks, Tables, Cells, Versions… as plain
// 1-based lists; the objects in them carry the members the add-in reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>A Word collection: 1-based indexer, Count, First, Last.</summary>
    public class WordList<T> : IEnumerable<T>
    {
        protected readonly List<T> Items;

        public WordList() { Items = new List<T>(); }

        public WordList(IEnumerable<T> items) { Items = items.ToList(); }

        public int Count => Items.Count;

        /// <summary>
        /// A bad index throws ArgumentOutOfRangeException in this stub, unlike Word, which raises a
        /// COMException.
        /// </summary>
        public T this[int index] => Items[index - 1];

        public T First => Items.FirstOrDefault();

        public T Last => Items.LastOrDefault();

        public void Add(T item) => Items.Add(item);

        internal bool Remove(T item) => Items.Remove(item);

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Paragraph
    {
        internal Paragraph(Range range) { Range = range; }

        public Range Range { get; }

        /// <summary>1–9 for headings (from the style name "Heading n"), 10 for body text.</summary>
        public int OutlineLevel
        {
            get
            {
                var name = Range.Document.FormatAt(Range.Start).Style ?? string.Empty;
                // The level comes only from a "Heading n" style name in this stub, unlike Word,
                // where the outline level is a paragraph setting that any style or direct
                // formatting can give.
                return name.StartsWith("Heading ", StringComparison.OrdinalIgnoreCase) && int.TryParse(name.Substring(8), out var n) && n >= 1 && n <= 9 ? n : 10;
            }
        }

        public float LeftIndent => Range.Document.FormatAt(Range.Start).LeftIndent;
    }

    public class Style
    {
        public Style(string name) { NameLocal = name; }

        public string NameLocal { get; }

        public override string ToString() => NameLocal;

        internal static string BuiltinName(WdBuiltinStyle style) =>
            style == WdBuiltinStyle.wdStyleNormal ? "Normal" : "Heading " + (-(int)style - 1);
    }

    /// <summary>List formatting read from the paragraph style: "List Bullet…" is bulleted, "List Number…" numbered.</summary>
    public class ListFormat
    {
        private readonly Range range;

        internal ListFormat(Range range) { this.range = range; }

        public WdListType ListType
        {
            get
            {
                var format = range.Document.FormatAt(range.Start);
                // The list type is read from the style name in this stub, unlike Word, which reads
                // the paragraph's actual list numbering.
                var style = format.NumberAsText ? string.Empty : format.Style ?? string.Empty;
                if (style.StartsWith("List Bullet", StringComparison.OrdinalIgnoreCase)) return WdListType.wdListBullet;
                if (style.StartsWith("List Number", StringComparison.OrdinalIgnoreCase)) return WdListType.wdListSimpleNumbering;
                return WdListType.wdListNoNumbering;
            }
        }

        public string ListString
        {
            get
            {
                switch (ListType)
                {
                    case WdListType.wdListBullet: return "\u2022";
                    case WdListType.wdListSimpleNumbering:
                        var paragraphs = range.Document.Paragraphs.ToList();
                        int index = paragraphs.FindIndex(p => p.Range.Start <= range.Start && range.Start < p.Range.End);
                        int n = 1;
                        // The number counts only the unbroken run of numbered paragraphs just
                        // above, in plain "n." form, unlike Word, which follows the list
                        // template's levels, number format and restarts.
                        for (int i = index - 1; i >= 0 && paragraphs[i].Range.ListFormat.ListType == WdListType.wdListSimpleNumbering; i--) n++;
                        return n + ".";
                    default: return string.Empty;
                }
            }
        }
    }

    public class Comment
    {
        internal Comment(Range scope, Range range, string author, int index)
        {
            Scope = scope;
            Range = range;
            Author = author;
            Index = index;
        }

        /// <summary>The commented text in the document.</summary>
        public Range Scope { get; }

        /// <summary>The comment's own text (kept in a small document of its own).</summary>
        public Range Range { get; }

        public string Author { get; }

        public int Index { get; }

        public void Delete() => Scope.Document.Comments.Remove(this);
    }

    public class Revision
    {
        internal Revision(Range range, WdRevisionType type, string author)
        {
            Range = range;
            Type = type;
            Author = author;
        }

        public Range Range { get; }

        public WdRevisionType Type { get; }

        public string Author { get; }
    }

    public class Field
    {
        internal Field(WdFieldType type, Range code, Range result)
        {
            Type = type;
            Code = code;
            Result = result;
        }

        public WdFieldType Type { get; }

        public Range Code { get; }

        public Range Result { get; }

        /// <summary>
        /// Does nothing in this stub, unlike Word, which recalculates the field's result.
        /// </summary>
        public void Update() { }

        /// <summary>
        /// Only drops the field from Document.Fields in this stub and leaves the text alone, unlike
        /// Word, which replaces the field with its result text.
        /// </summary>
        public void Unlink() => Result.Document.Fields.Remove(this);
    }

    public class Bookmark
    {
        private readonly Bookmarks owner;

        internal Bookmark(Bookmarks owner, string name, Range range)
        {
            this.owner = owner;
            Name = name;
            Range = range;
        }

        public string Name { get; }

        public Range Range { get; }

        public int Start => Range.Start;

        public int End => Range.End;

        public void Delete() => owner.Remove(this);
    }

    /// <summary>The document's bookmarks, or those inside one range (adding there adds to the document).</summary>
    public class Bookmarks : WordList<Bookmark>
    {
        private readonly Bookmarks all;
        private readonly Range within;

        internal Bookmarks() { all = this; }

        internal Bookmarks(Bookmarks all, Range within)
            : base(all.Where(b => b.Start >= within.Start && b.End <= within.End))
        {
            this.all = all;
            this.within = within;
        }

        public Bookmark Add(string name, object range = null)
        {
            var target = range as Range ?? within ?? throw new ArgumentNullException(nameof(range));
            all.Items.RemoveAll(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
            var bookmark = new Bookmark(all, name, target.Duplicate);
            all.Items.Add(bookmark);
            if (!ReferenceEquals(all, this)) Items.Add(bookmark);
            return bookmark;
        }
    }

    public class Shading
    {
        public WdTextureIndex Texture { get; set; } = WdTextureIndex.wdTextureNone;
        public WdColor ForegroundPatternColor { get; set; } = WdColor.wdColorAutomatic;
        public WdColor BackgroundPatternColor { get; set; } = WdColor.wdColorAutomatic;
        public WdColorIndex ForegroundPatternColorIndex { get; set; } = WdColorIndex.wdAuto;
        public WdColorIndex BackgroundPatternColorIndex { get; set; } = WdColorIndex.wdAuto;
    }

    public class Borders
    {
        public WdLineStyle OutsideLineStyle { get; set; } = WdLineStyle.wdLineStyleNone;
        public WdColorIndex OutsideColorIndex { get; set; } = WdColorIndex.wdAuto;
    }

    public class Table
    {
        internal Table(Range range) { Range = range; }

        public Range Range { get; }

        public Shading Shading { get; } = new Shading();
    }

    public class Cell
    {
        internal Cell(Range range, int row, int column)
        {
            Range = range;
            RowIndex = row;
            ColumnIndex = column;
        }

        public Range Range { get; }

        public int RowIndex { get; }

        public int ColumnIndex { get; }

        public Shading Shading { get; } = new Shading();
    }

    public class TextFrame
    {
        internal TextFrame(Range textRange) { TextRange = textRange; }

        public int HasText => TextRange != null && TextRange.Text.Trim().Length > 0 ? -1 : 0;

        public Range TextRange { get; }
    }

    public class InlineShape
    {
        internal InlineShape(Range range, string alternativeText)
        {
            Range = range;
            AlternativeText = alternativeText;
        }

        public Range Range { get; }

        /// <summary>
        /// Always a picture in this stub, unlike Word, which reports the shape's real type.
        /// </summary>
        public Microsoft.Office.Core.MsoShapeType Type => Microsoft.Office.Core.MsoShapeType.msoPicture;

        public string AlternativeText { get; set; }
    }

    public class Shape
    {
        internal Shape(Range anchor, TextFrame textFrame, string alternativeText)
        {
            Anchor = anchor;
            TextFrame = textFrame;
            AlternativeText = alternativeText;
        }

        public Range Anchor { get; }

        public TextFrame TextFrame { get; }

        public Microsoft.Office.Core.MsoShapeType Type => TextFrame != null ? Microsoft.Office.Core.MsoShapeType.msoTextBox : Microsoft.Office.Core.MsoShapeType.msoPicture;

        public string AlternativeText { get; set; }
    }

    /// <summary>Anything that is only a range of the document: a table of contents or authorities, an index, a note.</summary>
    public class RangeHolder
    {
        internal RangeHolder(Range range) { Range = range; }

        public Range Range { get; }

        /// <summary>
        /// Does nothing in this stub, unlike Word, which rebuilds the table or index.
        /// </summary>
        public void Update() { }
    }

    /// <summary>A saved version of the document (Word 2003's versions); none are kept here.</summary>
    public class Version
    {
        private readonly Document document;

        internal Version(Document document) { this.document = document; }

        public void Delete() => document.Versions.Remove(this);
    }
}
