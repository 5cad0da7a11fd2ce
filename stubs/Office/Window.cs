// Stand-in for Microsoft.Office.Interop.Word's Window, Windows and View (Word's interop, not served here):
// a document's window. Its Windows Forms control (a read-only RichTextBox showing the text and the
// selection) is made only when a host asks for Control, so the application works without a display.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
    public class View
    {
        public bool ShowAll { get; set; }

        public bool ShowParagraphs { get; set; }
    }

    public class Window
    {
        private RichTextBox textBox;
        private Timer selectionTimer;
        private int shownVersion = -1;

        internal Window(Document document) { Document = document; }

        public Document Document { get; }

        public string Caption => Document.Name + " - Word";

        public View View { get; } = new View();

        public bool DisplayRulers { get; set; } = true;

        public int UsableHeight => textBox?.Height ?? 600;

        /// <summary>The control showing the document, for a host to place in its own form.</summary>
        public Control Control
        {
            get
            {
                if (textBox == null)
                {
                    textBox = new RichTextBox
                    {
                        ReadOnly = true,
                        HideSelection = false,
                        Dock = DockStyle.Fill,
                        BackColor = SystemColors.Window,
                        Font = new System.Drawing.Font(FontFamily.GenericSerif, 11f),
                        WordWrap = true,
                    };
                    selectionTimer = new Timer { Interval = 250 };
                    selectionTimer.Tick += (s, e) => Refresh();
                    selectionTimer.Start();
                    textBox.Disposed += (s, e) => selectionTimer.Dispose();
                    Refresh();
                }
                return textBox;
            }
        }

        public void Activate() => Document.Application.ActivateDocument(Document);

        /// <summary>Shows the current text (when it changed) and the application's selection.</summary>
        public void Refresh()
        {
            if (textBox == null || textBox.IsDisposed) return;
            if (shownVersion != Document.Version)
            {
                textBox.Text = Document.Text.Replace('\r', '\n').Replace('\v', '\n');
                shownVersion = Document.Version;
            }
            var application = Document.Application;
            if (application.ScreenUpdating && ReferenceEquals(application.ActiveWindow, this))
            {
                var selection = application.Selection;
                if (selection != null && (textBox.SelectionStart != selection.Start || textBox.SelectionLength != selection.End - selection.Start))
                    textBox.Select(selection.Start, selection.End - selection.Start);
            }
        }

        internal void Close()
        {
            selectionTimer?.Dispose();
        }
    }

    public class Windows : IEnumerable<Window>
    {
        internal readonly List<Window> Items = new List<Window>();

        public int Count => Items.Count;

        public Window this[int index] => Items[index - 1];

        public IEnumerator<Window> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
