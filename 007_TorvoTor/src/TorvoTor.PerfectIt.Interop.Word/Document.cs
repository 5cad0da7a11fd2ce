using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>A Word document.</summary>
    public class Document
    {
        private readonly W.Document document;

        /// <summary>Wraps a document of the host.</summary>
        public Document(W.Document document)
        {
            this.document = document ?? throw new ArgumentNullException(nameof(document));
        }

        /// <summary>A range of the main text; with no arguments (or Type.Missing) the whole text.</summary>
        public Range Range(object start = null, object end = null) => new Range(document.Range(start, end));

        /// <summary>The file name.</summary>
        public string Name => document.Name;

        /// <summary>The folder of the file.</summary>
        public string Path => document.Path;

        /// <summary>How the document is protected.</summary>
        public WdProtectionType ProtectionType => (WdProtectionType)(int)document.ProtectionType;

        /// <summary>Whether tracked changes show.</summary>
        public bool ShowRevisions
        {
            get => document.ShowRevisions;
            set => document.ShowRevisions = value;
        }

        /// <summary>Whether changes are tracked.</summary>
        public bool TrackRevisions
        {
            get => document.TrackRevisions;
            set => document.TrackRevisions = value;
        }

        /// <summary>The paragraphs.</summary>
        public Paragraphs Paragraphs => new Paragraphs(document.Paragraphs);

        /// <summary>The whole main text.</summary>
        public Range Content => new Range(document.Content);

        /// <summary>The tracked changes.</summary>
        public Revisions Revisions => new Revisions(document.Revisions);

        /// <summary>Accepts every tracked change.</summary>
        public void AcceptAllRevisions() => document.AcceptAllRevisions();

        /// <summary>The document's window.</summary>
        public Window ActiveWindow => document.ActiveWindow == null ? null : new Window(document.ActiveWindow);

        /// <summary>The bookmarks.</summary>
        public Bookmarks Bookmarks => new Bookmarks(document.Bookmarks);

        /// <summary>The built-in properties, a Microsoft.Office.Core.DocumentProperties.</summary>
        public object BuiltInDocumentProperties => document.BuiltInDocumentProperties;

        /// <summary>The custom properties, a Microsoft.Office.Core.DocumentProperties.</summary>
        public object CustomDocumentProperties => document.CustomDocumentProperties;

        /// <summary>Closes the document, saving it or not as saveChanges says.</summary>
        public void Close(object saveChanges = null, object originalFormat = null, object routeDocument = null) =>
            document.Close(saveChanges is WdSaveOptions option ? (object)(W.WdSaveOptions)(int)option : saveChanges, originalFormat, routeDocument);

        /// <summary>The comments.</summary>
        public Comments Comments => new Comments(document.Comments);

        /// <summary>Counts words, characters, paragraphs… of the document.</summary>
        public int ComputeStatistics(WdStatistic statistic, object includeFootnotesAndEndnotes = null) =>
            document.ComputeStatistics((W.WdStatistic)(int)statistic, includeFootnotesAndEndnotes);

        /// <summary>The fields.</summary>
        public Fields Fields => new Fields(document.Fields);

        /// <summary>The tables of contents.</summary>
        public TablesOfContents TablesOfContents => new TablesOfContents(document.TablesOfContents);

        /// <summary>The tables of authorities.</summary>
        public TablesOfAuthorities TablesOfAuthorities => new TablesOfAuthorities(document.TablesOfAuthorities);

        /// <summary>The indexes.</summary>
        public Indexes Indexes => new Indexes(document.Indexes);

        /// <summary>Turns list numbers into plain text.</summary>
        public void ConvertNumbersToText() => document.ConvertNumbersToText();

        /// <summary>The pictures in line with the text.</summary>
        public InlineShapes InlineShapes => new InlineShapes(document.InlineShapes);

        /// <summary>The floating shapes.</summary>
        public Shapes Shapes => new Shapes(document.Shapes);

        /// <summary>The stories (main text, notes…).</summary>
        public StoryRanges StoryRanges => new StoryRanges(document.StoryRanges);

        /// <summary>The tables.</summary>
        public Tables Tables => new Tables(document.Tables);

        /// <summary>The saved versions.</summary>
        public Versions Versions => new Versions(document.Versions);

        /// <summary>Saves the document under a file name (.docx, or plain text for other extensions).</summary>
        public void SaveAs(object fileName) => document.SaveAs(fileName);

        /// <summary>Clears the undo list.</summary>
        public void UndoClear() => document.UndoClear();

        /// <summary>The whole document as flat-OPC WordprocessingML.</summary>
        public string WordOpenXML => document.WordOpenXML;
    }
}
