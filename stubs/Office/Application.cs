// Stand-in for Microsoft.Office.Interop.Word's _Application/Application, Documents and Selection
// (Word's interop, not served here): a plain in-memory Word that opens .txt and .docx files, keeps
// them as Documents, and has one Selection on the active document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        Document ActiveDocument { get; }

        Documents Documents { get; }

        Windows Windows { get; }
    }

    public class Application : _Application
    {
        private Document activeDocument;
        private Selection selection;

        public Application()
        {
            Documents = new Documents(this);
            Windows = new Windows();
        }

        public Documents Documents { get; }

        public Windows Windows { get; }

        /// <summary>The document in front; Word throws a COMException (error 4248) when none is open.</summary>
        public Document ActiveDocument => activeDocument ?? throw new COMException("This command is not available because no document is open.", unchecked((int)0x800A1098));

        public Window ActiveWindow => activeDocument?.ActiveWindow;

        public Selection Selection
        {
            get
            {
                if (activeDocument == null) return null;
                if (selection == null || selection.Document != activeDocument) selection = new Selection(activeDocument);
                return selection;
            }
        }

        public bool ScreenUpdating { get; set; } = true;

        public Options Options { get; } = new Options();

        public string Version => "16.0";

        public string UserName { get; set; } = Environment.UserName;

        /// <summary>Raised when a document becomes active (opened or activated).</summary>
        public event Action<Document> DocumentChange;

        /// <summary>Raised after a document is opened.</summary>
        public event Action<Document> DocumentOpen;

        /// <summary>Raised before a document is closed.</summary>
        public event Action<Document> DocumentBeforeClose;

        public void Activate() => ActiveWindow?.Activate();

        internal Document Add(Document document)
        {
            Documents.Items.Add(document);
            var window = new Window(document);
            document.ActiveWindow = window;
            Windows.Items.Add(window);
            DocumentOpen?.Invoke(document);
            ActivateDocument(document);
            return document;
        }

        internal void ActivateDocument(Document document)
        {
            activeDocument = document;
            DocumentChange?.Invoke(document);
        }

        internal void CloseDocument(Document document)
        {
            // Handlers get no Cancel flag, so closing always goes ahead in this stub, unlike Word,
            // whose DocumentBeforeClose lets a handler cancel the close.
            DocumentBeforeClose?.Invoke(document);
            Documents.Items.Remove(document);
            if (document.ActiveWindow != null)
            {
                Windows.Items.Remove(document.ActiveWindow);
                document.ActiveWindow.Close();
            }
            if (activeDocument == document)
            {
                activeDocument = Documents.Items.LastOrDefault();
                if (activeDocument != null) DocumentChange?.Invoke(activeDocument);
            }
        }
    }

    public class Documents : IEnumerable<Document>
    {
        private readonly Application application;
        internal readonly List<Document> Items = new List<Document>();

        internal Documents(Application application) { this.application = application; }

        public int Count => Items.Count;

        /// <summary>Opens a .docx (paragraphs, styles, comments) or any other file as plain text, one paragraph a line.</summary>
        public Document Open(object fileName, object confirmConversions = null, object readOnly = null, object addToRecentFiles = null,
            object passwordDocument = null, object passwordTemplate = null, object revert = null, object writePasswordDocument = null,
            object writePasswordTemplate = null, object format = null, object encoding = null, object visible = null)
        {
            // Only fileName is read in this stub; readOnly, passwords, format, encoding and
            // visible are ignored, unlike Word's Documents.Open, which honours them.
            var path = Path.GetFullPath(Convert.ToString(fileName));
            var open = Items.FirstOrDefault(d => string.Equals(d.FullName, path, StringComparison.OrdinalIgnoreCase));
            if (open != null)
            {
                application.ActivateDocument(open);
                return open;
            }
            var document = DocxFile.IsDocx(path)
                ? DocxFile.Load(application, path)
                : new Document(application, path, File.ReadAllLines(path).Select(line => (line, "Normal")));
            return application.Add(document);
        }

        public IEnumerator<Document> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The selection in the active document: a range that Find moves and Select sets.</summary>
    public class Selection : Range
    {
        internal Selection(Document document) : base(document, 0, 0) { }

        public Range Range => Duplicate;

        public int HomeKey(object unit = null, object extend = null)
        {
            int old = Start;
            var u = unit == null || unit == Type.Missing ? WdUnits.wdLine : (WdUnits)Convert.ToInt32(unit);
            int to = 0;
            if (u != WdUnits.wdStory)
            {
                var line = new Range(Document, Start, Start);
                // With no page layout, a line here is the whole paragraph, so wdLine goes to the
                // paragraph start in this stub, unlike Word, which goes to the start of the
                // displayed line.
                line.Expand(WdUnits.wdParagraph);
                to = line.Start;
            }
            SetRange(to, Convert.ToBoolean(extend ?? false) ? End : to);
            return to - old;
        }
    }
}
