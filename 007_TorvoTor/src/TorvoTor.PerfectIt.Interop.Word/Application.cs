using System;
using System.Collections.Generic;
using System.Linq;
using W = Microsoft.Office.Interop.Word;

namespace TorvoTor.PerfectIt.Interop.Word
{
    /// <summary>
    /// The add-in's view of Word: wraps the host's application object and hands out wrapped
    /// documents, selection and windows.
    /// </summary>
    public class Application
    {
        private readonly W.Application application;

        /// <summary>Wraps the host's Word application.</summary>
        public Application(W.Application application)
        {
            this.application = application;
        }

        /// <summary>The add-in's name, as it captions its messages in Word.</summary>
        public static string AppName => global::PerfectIt.Configuration.SingletonServices.ProductName;

        /// <summary>The selection in the active document, or null when no document is open.</summary>
        public Selection Selection => application.Selection == null ? null : new Selection(application.Selection);

        /// <summary>Whether Word redraws its windows while the add-in works.</summary>
        public bool ScreenUpdating
        {
            get => application.ScreenUpdating;
            set => application.ScreenUpdating = value;
        }

        /// <summary>The document in front.</summary>
        public Document ActiveDocument => new Document(application.ActiveDocument);

        /// <summary>The window in front, or null.</summary>
        public Window ActiveWindow => application.ActiveWindow == null ? null : new Window(application.ActiveWindow);

        /// <summary>Word's application-wide settings.</summary>
        public Options Options => new Options(application.Options);

        /// <summary>Word's version number, e.g. "16.0".</summary>
        public string Version => application.Version;

        /// <summary>The open documents.</summary>
        public Documents Documents => new Documents(application.Documents);

        /// <summary>The open windows.</summary>
        public Windows Windows => new Windows(application.Windows);

        /// <summary>Brings Word to the front.</summary>
        public void Activate() => application.Activate();
    }
}
