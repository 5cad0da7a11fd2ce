// Stand-in for Microsoft.Office.Interop.Word's _Document/Document (Word's interop, not served here):
// a plain in-memory document. Its main story is one string, paragraphs ended by '\r' as in Word,
// with a formatting entry per character; ranges made on it are kept up to date when the text changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public interface _Document
    {
        string Name { get; }
    }

    public class Document : _Document
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly List<CharFormat> formats = new List<CharFormat>();
        private readonly List<WeakReference<Range>> liveRanges = new List<WeakReference<Range>>();
        private int version;
        private string textCache;
        private int textVersion = -1;

        internal Document(Application application, string fullName, IEnumerable<(string Text, string Style)> paragraphs)
        {
            Application = application;
            FullName = fullName;
            if (paragraphs == null)
                return;
            foreach (var (paragraphText, style) in paragraphs)
            {
                var format = CharFormat.Default.With(f => f.Style = string.IsNullOrEmpty(style) ? "Normal" : style);
                Append(paragraphText.Replace("\r\n", "\v").Replace('\n', '\v').Replace('\r', '\v') + "\r", format);
            }
            EnsureParagraph();
        }

        public Application Application { get; }

        public string FullName { get; private set; }

        public string Name => System.IO.Path.GetFileName(FullName);

        public string Path => System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(FullName)) ?? string.Empty;

        /// <summary>The whole text of the main story, paragraph marks as '\r'.</summary>
        public string Text
        {
            get
            {
                if (textVersion != version || textCache == null)
                {
                    textCache = text.ToString();
                    textVersion = version;
                }
                return textCache;
            }
        }

        /// <summary>Grows by one on every change of the text, so cached unit lists know when to rebuild.</summary>
        internal int Version => version;

        public Range Content => new Range(this, 0, text.Length);

        public Range Range(object start = null, object end = null)
        {
            int s = start is int i ? i : start == null || start == Type.Missing ? 0 : Convert.ToInt32(start);
            int e = end is int j ? j : end == null || end == Type.Missing ? text.Length : Convert.ToInt32(end);
            return new Range(this, s, e);
        }

        public WordList<Paragraph> Paragraphs => Content.Paragraphs;

        public WordList<Comment> Comments { get; } = new WordList<Comment>();

        public WordList<Revision> Revisions => Content.Revisions;

        public WordList<Field> Fields { get; } = new WordList<Field>();

        public Bookmarks Bookmarks { get; } = new Bookmarks();

        public WordList<Table> Tables { get; } = new WordList<Table>();

        public WordList<InlineShape> InlineShapes { get; } = new WordList<InlineShape>();

        public WordList<Shape> Shapes { get; } = new WordList<Shape>();

        public WordList<RangeHolder> TablesOfContents { get; } = new WordList<RangeHolder>();

        public WordList<RangeHolder> TablesOfAuthorities { get; } = new WordList<RangeHolder>();

        public WordList<RangeHolder> Indexes { get; } = new WordList<RangeHolder>();

        public WordList<Version> Versions { get; } = new WordList<Version>();

        /// <summary>
        /// Only the main story is returned in this stub, unlike Word, which also gives the
        /// footnote, endnote, comment, header, footer and text-frame stories that have content.
        /// </summary>
        public IEnumerable<Range> StoryRanges => new[] { Content };

        public DocumentProperties BuiltInDocumentProperties { get; } = new DocumentProperties(
            "Title", "Subject", "Author", "Keywords", "Comments", "Template", "Last Author", "Revision Number",
            "Application Name", "Category", "Manager", "Company");

        public DocumentProperties CustomDocumentProperties { get; } = new DocumentProperties();

        public bool TrackRevisions { get; set; }

        public bool ShowRevisions { get; set; } = true;

        public WdProtectionType ProtectionType { get; set; } = WdProtectionType.wdNoProtection;

        public bool Saved { get; set; } = true;

        /// <summary>The window showing this document, made when the application opens it.</summary>
        public Window ActiveWindow { get; internal set; }

        /// <summary>The paragraphs of the document as a flat-OPC WordprocessingML package.</summary>
        public string WordOpenXML => Content.WordOpenXML;

        /// <summary>
        /// Does nothing in this stub, which keeps no undo list, unlike Word, which clears its undo
        /// history.
        /// </summary>
        public void UndoClear() { }

        /// <summary>
        /// Writes each list paragraph's number (or bullet) and a tab at its start, as Word does; the
        /// paragraph keeps its style but is no longer a list paragraph.
        /// </summary>
        public void ConvertNumbersToText()
        {
            var paragraphs = TextUnits.Spans(this, WdUnits.wdParagraph).ToList();
            var numbers = paragraphs.Select(p => new Range(this, p.Start, p.End).ListFormat.ListString).ToList();
            for (int i = paragraphs.Count - 1; i >= 0; i--)
            {
                if (numbers[i].Length == 0) continue;
                int start = paragraphs[i].Start, length = numbers[i].Length + 1;
                var own = formats[start];
                Replace(start, start, numbers[i] + "\t", null);
                CharFormat from = null, to = null;
                for (int k = start; k < paragraphs[i].End + length; k++)
                {
                    var format = k < start + length ? own.With(f => { f.Inserted = formats[k].Inserted; f.Author = formats[k].Author; }) : formats[k];
                    if (!ReferenceEquals(format, from)) { from = format; to = format.With(f => f.NumberAsText = true); }
                    formats[k] = to;
                }
            }
        }

        public void AcceptAllRevisions()
        {
            for (int i = formats.Count - 1; i >= 0; i--)
            {
                if (formats[i].Deleted)
                    Replace(i, i + 1, string.Empty, null);
                else if (formats[i].Inserted)
                    formats[i] = formats[i].With(f => f.Inserted = false);
            }
        }

        public int ComputeStatistics(WdStatistic statistic, object includeFootnotesAndEndnotes = null)
        {
            switch (statistic)
            {
                case WdStatistic.wdStatisticCharacters:
                    return Text.Count(c => c != '\r' && !char.IsWhiteSpace(c));
                case WdStatistic.wdStatisticParagraphs:
                    return Text.Split('\r').Count(p => p.Trim().Length > 0);
                // Lines, pages and every other statistic not matched above return this word count
                // in this stub, unlike Word, which counts each as asked;
                // includeFootnotesAndEndnotes is ignored.
                default:
                    return Text.Split(new[] { ' ', '\t', '\r', '\v', '\u00A0' }, StringSplitOptions.RemoveEmptyEntries)
                        .Count(w => w.Any(char.IsLetterOrDigit));
            }
        }

        public void SaveAs(object fileName = null, object fileFormat = null)
        {
            var path = fileName == null || fileName == Type.Missing ? FullName : Convert.ToString(fileName);
            // The file is always written by DocxFile.Save whatever fileFormat says, unlike Word,
            // which saves in the format asked for.
            DocxFile.Save(this, path);
            FullName = path;
            Saved = true;
            if (ActiveWindow != null) ActiveWindow.Refresh();
        }

        /// <summary>
        /// saveChanges is ignored, so unsaved changes are dropped without a prompt in this stub,
        /// unlike Word, which saves, discards or asks as saveChanges says.
        /// </summary>
        public void Close(object saveChanges = null, object originalFormat = null, object routeDocument = null) =>
            Application.CloseDocument(this);

        // ----- the text store, used by Range -----

        internal int Length => text.Length;

        internal char CharAt(int index) => text[index];

        internal string Slice(int start, int end) => text.ToString(start, end - start);

        internal CharFormat FormatAt(int index) => formats[Math.Max(0, Math.Min(index, formats.Count - 1))];

        internal void SetFormat(int start, int end, Func<CharFormat, CharFormat> change)
        {
            for (int i = start; i < end && i < formats.Count; i++)
                formats[i] = change(formats[i]);
            Saved = false;
        }

        internal void Register(Range range)
        {
            if (liveRanges.Count > 256 && liveRanges.Count % 256 == 0)
                liveRanges.RemoveAll(w => !w.TryGetTarget(out _));
            liveRanges.Add(new WeakReference<Range>(range));
        }

        /// <summary>Every document holds at least its final paragraph mark.</summary>
        internal void EnsureParagraph()
        {
            if (text.Length == 0 || text[text.Length - 1] != '\r')
                Append("\r", formats.Count > 0 ? formats[formats.Count - 1] : CharFormat.Default);
        }

        internal void Append(string s, CharFormat format)
        {
            text.Append(s);
            formats.AddRange(Enumerable.Repeat(format, s.Length));
        }

        /// <summary>
        /// Replaces the text from start to end with newText (formatted like the first replaced character,
        /// or the one before); every other live range shifts as Word's would. The document keeps its final
        /// paragraph mark.
        /// </summary>
        internal void Replace(int start, int end, string newText, Range editing)
        {
            newText = newText ?? string.Empty;
            newText = newText.Replace("\r\n", "\r").Replace('\n', '\r');
            start = Math.Max(0, Math.Min(start, text.Length));
            end = Math.Max(start, Math.Min(end, text.Length));
            if (end == text.Length && end > start && (newText.Length == 0 || newText[newText.Length - 1] != '\r'))
                end--; // the last paragraph mark stays
            var format = start < formats.Count && end > start ? formats[start] : FormatAt(start - 1);
            format = format.Deleted || format.Inserted ? format.With(f => { f.Deleted = false; f.Inserted = false; }) : format;
            if (TrackRevisions)
                format = format.With(f => { f.Inserted = true; f.Author = Application.UserName; });
            // Even with TrackRevisions on, the replaced text is removed at once rather than kept
            // as a tracked deletion, unlike Word, which keeps it in the document marked deleted.
            text.Remove(start, end - start).Insert(start, newText);
            formats.RemoveRange(start, end - start);
            formats.InsertRange(start, Enumerable.Repeat(format, newText.Length));
            int delta = newText.Length - (end - start);
            foreach (var weak in liveRanges)
            {
                if (!weak.TryGetTarget(out var r) || ReferenceEquals(r, editing) || r.Document != this)
                    continue;
                r.Shift(start, end, newText.Length, delta);
            }
            if (editing != null)
                editing.SetBounds(start, start + newText.Length);
            version++;
            Saved = false;
        }
    }
}
