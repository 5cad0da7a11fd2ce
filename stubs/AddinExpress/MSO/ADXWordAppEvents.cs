// Stand-in for Add-in Express's AddinExpress.MSO.ADXWordAppEvents (Word application events as a component;
// Add-in Express is not served here). The stand-in host raises DocumentOpen when the Word stand-in opens a
// document and DocumentBeforeClose before its window closes a document, honouring Cancel.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);

    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);

    public class ADXWordAppEvents : Component
    {
        public ADXWordAppEvents(IContainer container)
        {
            container?.Add(this);
        }

        public event ADXHostBeforeAction_EventHandler DocumentBeforeClose;

        public event ADXHostActiveObject_EventHandler DocumentOpen;

        // Word raises these for new documents and protected-view windows, which the stand-in host doesn't make.
        public event ADXHostActiveObject_EventHandler NewDocument;

        public event ADXHostActiveObject_EventHandler ProtectedViewWindowOpen;

        internal void RaiseDocumentOpen(object document) => DocumentOpen?.Invoke(this, document);

        /// <summary>True when a handler cancelled the close.</summary>
        internal bool RaiseDocumentBeforeClose(object document)
        {
            var e = new ADXHostBeforeActionEventArgs(document);
            DocumentBeforeClose?.Invoke(this, e);
            return e.Cancel;
        }
    }

    /// <summary>An action the host is about to take on HostObject; Cancel stops it.</summary>
    public class ADXHostBeforeActionEventArgs : EventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObject) { HostObject = hostObject; }

        public object HostObject { get; }

        public bool Cancel { get; set; }
    }
}
