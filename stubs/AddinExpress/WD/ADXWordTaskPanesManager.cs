// Stand-in for Add-in Express's AddinExpress.WD.ADXWordTaskPanesManager and ADXWordTaskPanesCollectionItem
// (the components that create a Word task pane per Word window; Add-in Express is not served here). The item
// creates its pane class by name, gives it the Word application, and has the stand-in host window dock it
// beside the document.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using AddinExpress.MSO;

namespace AddinExpress.WD
{
    public delegate void ADXBeforeTaskPaneInstanceCreateEventHandler(object sender, ADXBeforeTaskPaneInstanceCreateEventArgs e);

    public delegate void ADXErrorEventHandler(object sender, ADXErrorEventArgs e);

    public class ADXBeforeTaskPaneInstanceCreateEventArgs : EventArgs
    {
    }

    /// <summary>An exception raised while the manager created or showed a pane.</summary>
    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; }
    }

    public class ADXWordTaskPanesManager : Component
    {
        public ADXWordTaskPanesManager(IContainer container)
        {
            container?.Add(this);
            Items = new ADXWordTaskPanesCollection(this);
        }

        public ADXWordTaskPanesCollection Items { get; }

        public event ADXBeforeTaskPaneInstanceCreateEventHandler ADXBeforeTaskPaneInstanceCreate;

        public event ADXErrorEventHandler ADXError;

        internal ADXAddinModule Owner { get; private set; }

        /// <summary>Ties the manager to the add-in module whose host shows the panes.</summary>
        public void SetOwner(ADXAddinModule owner) => Owner = owner;

        internal void RaiseBeforeInstanceCreate() => ADXBeforeTaskPaneInstanceCreate?.Invoke(this, new ADXBeforeTaskPaneInstanceCreateEventArgs());

        internal void RaiseError(Exception exception)
        {
            if (ADXError != null)
                ADXError(this, new ADXErrorEventArgs(exception));
            else
                (Owner ?? ADXAddinModule.CurrentInstance)?.RaiseError(exception);
        }
    }

    public class ADXWordTaskPanesCollection : Collection<ADXWordTaskPanesCollectionItem>
    {
        private readonly ADXWordTaskPanesManager manager;

        internal ADXWordTaskPanesCollection(ADXWordTaskPanesManager manager) { this.manager = manager; }

        protected override void InsertItem(int index, ADXWordTaskPanesCollectionItem item)
        {
            item.Manager = manager;
            base.InsertItem(index, item);
        }
    }

    /// <summary>One kind of task pane: its class, where it docks and how it looks; it holds a pane per Word window.</summary>
    public class ADXWordTaskPanesCollectionItem : Component
    {
        private readonly List<ADXWordTaskPane> instances = new List<ADXWordTaskPane>();
        private ADXWordTaskPanePosition position = ADXWordTaskPanePosition.Right;

        public ADXWordTaskPanesCollectionItem(IContainer container)
        {
            container?.Add(this);
        }

        internal ADXWordTaskPanesManager Manager { get; set; }

        /// <summary>Full name of the ADXWordTaskPane subclass to create.</summary>
        public string TaskPaneClassName { get; set; }

        /// <summary>False keeps ShowTaskPane from making or showing panes.</summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Where the panes dock. A Dockable pane starts at the first allowed side of Right, Left, Bottom,
        /// Top, and reads as that side.
        /// </summary>
        public ADXWordTaskPanePosition Position
        {
            get
            {
                if (position != ADXWordTaskPanePosition.Dockable) return position;
                if (AllowedDropPositions == 0 || AllowedDropPositions.HasFlag(ADXWordAllowedDropPositions.Right)) return ADXWordTaskPanePosition.Right;
                if (AllowedDropPositions.HasFlag(ADXWordAllowedDropPositions.Left)) return ADXWordTaskPanePosition.Left;
                return AllowedDropPositions.HasFlag(ADXWordAllowedDropPositions.Bottom) ? ADXWordTaskPanePosition.Bottom : ADXWordTaskPanePosition.Top;
            }
            set => position = value;
        }

        public ADXWordAllowedDropPositions AllowedDropPositions { get; set; }

        public bool AlwaysShowHeader { get; set; }

        public bool CloseButton { get; set; }

        public bool IsDragDropAllowed { get; set; }

        public bool RestoreFromMinimizedState { get; set; }

        public int SplitterSize { get; set; } = 4;

        /// <summary>The panes made so far, one per Word window.</summary>
        public IReadOnlyList<ADXWordTaskPane> TaskPaneInstances => instances;

        /// <summary>The pane of the active Word window, or null.</summary>
        public ADXWordTaskPane CurrentTaskPaneInstance
        {
            get
            {
                var window = Host?.ActiveWordWindow;
                return window == null ? null : instances.FirstOrDefault(p => p.WindowObj == window);
            }
        }

        private HostWindow Host => (Manager?.Owner ?? ADXAddinModule.CurrentInstance)?.Host;

        /// <summary>Makes the pane for the active Word window if there is none, and shows it.</summary>
        public void ShowTaskPane()
        {
            var host = Host;
            var window = host?.ActiveWordWindow;
            if (!Enabled || window == null) return;
            try
            {
                var pane = CurrentTaskPaneInstance ?? CreateInstance(host, window);
                pane?.ShowInHost();
            }
            catch (Exception e)
            {
                Manager?.RaiseError(e);
            }
        }

        private ADXWordTaskPane CreateInstance(HostWindow host, object window)
        {
            Manager?.RaiseBeforeInstanceCreate();
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(TaskPaneClassName ?? string.Empty, false))
                .FirstOrDefault(t => t != null);
            if (type == null || !typeof(ADXWordTaskPane).IsAssignableFrom(type))
                throw new TypeLoadException("The task pane class '" + TaskPaneClassName + "' is not an ADXWordTaskPane in any loaded assembly.");
            ADXWordTaskPane pane;
            try
            {
                pane = (ADXWordTaskPane)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            pane.Item = this;
            pane.WordAppObj = host.Module.HostApplication;
            pane.WindowObj = window;
            instances.Add(pane);
            host.AttachPane(pane);
            return pane;
        }

        /// <summary>Drops the pane of a Word window that closed.</summary>
        internal void RemoveInstance(ADXWordTaskPane pane)
        {
            instances.Remove(pane);
            pane.Dispose();
        }
    }

    /// <summary>Add-in Express's view of the Word application.</summary>
    public class ADXWDApplication
    {
        private readonly object application;

        internal ADXWDApplication(object application) { this.application = application; }

        public Microsoft.Office.Interop.Word.Selection Selection => (application as Microsoft.Office.Interop.Word.Application)?.Selection;
    }
}
