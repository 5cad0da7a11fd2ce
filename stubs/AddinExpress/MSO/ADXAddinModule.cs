// Stand-in for Add-in Express's AddinExpress.MSO.ADXAddinModule (the add-in module base class; Add-in
// Express is not served here). In Word the module is created by the host and its events are raised by
// Add-in Express; here a host program calls StartInHost/RunInHost with the Word stand-in application,
// which raises the same events in Word's order and shows the ribbon, the document and the task panes in
// one host window.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);

    public delegate void ADXKeyDown_EventHandler(object sender, ADXKeyDownEventArgs e);

    public delegate void ADXOfficeColorSchemeChanged_EventHandler(object sender, OfficeColorScheme theme);

    public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);

    public delegate void ADXTaskPaneBeforeCreate_EventHandler(object sender, ADXTaskPaneCreateEventArgs e);

    public delegate void ADXTaskPaneAfterCreate_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control);

    public delegate void ADXTaskPaneBeforeShow_EventHandler(object sender, ADXTaskPaneShowEventArgs e);

    /// <summary>The Office applications a module can load in.</summary>
    public enum ADXOfficeHostApp
    {
        ohaWord
    }

    /// <summary>The Office theme.</summary>
    public enum OfficeColorScheme
    {
        Colorful,
        Black,
        schemeDark
    }

    /// <summary>
    /// Base class of an add-in module: holds the host application, raises the add-in's life-cycle
    /// events and owns the ribbon controls, the Word event component and the task-pane managers
    /// created in its component container.
    /// </summary>
    public class ADXAddinModule : Component
    {
        private HostWindow hostWindow;

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        /// <summary>The module the host loaded last.</summary>
        public static ADXAddinModule CurrentInstance { get; private set; }

        /// <summary>The host's application object (the Word stand-in's Application).</summary>
        public object HostApplication { get; private set; }

        /// <summary>The host's major version, read from its Version ("16.0" gives 16).</summary>
        public int HostMajorVersion
        {
            get
            {
                var version = (HostApplication as Microsoft.Office.Interop.Word.Application)?.Version;
                return version != null && int.TryParse(version.Split('.')[0], out var major) ? major : 0;
            }
        }

        /// <summary>The host's Word application as Add-in Express's Word wrapper.</summary>
        public object Word => HostApplication == null ? null : new AddinExpress.WD.ADXWDApplication(HostApplication);

        public string AddinName { get; set; }

        public bool HandleShortcuts { get; set; }

        public bool RegisterForAllUsers { get; set; }

        public ADXOfficeHostApp SupportedApps { get; set; }

        /// <summary>The host's theme (Colorful until the host window's Office Theme is changed).</summary>
        public OfficeColorScheme OfficeColorScheme { get; private set; } = OfficeColorScheme.Colorful;

        public event EventHandler AddinInitialize;

        public event EventHandler AddinStartupComplete;

        public event EventHandler AddinBeginShutdown;

        /// <summary>Raised when one of the add-in's ribbon handlers throws.</summary>
        public event ADXError_EventHandler OnError;

        /// <summary>Raised for each key pressed in the host window while HandleShortcuts is set.</summary>
        public event ADXKeyDown_EventHandler OnKeyDown;

        public event ADXOfficeColorSchemeChanged_EventHandler OfficeColorSchemeChanged;

        /// <summary>Raised before the host builds the ribbon, with the ribbon's id.</summary>
        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;

        // Office custom task panes (ADXTaskPane): the stand-in host has none, so these are never raised.
        public event ADXTaskPaneBeforeCreate_EventHandler OnTaskPaneBeforeCreate;

        public event ADXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate;

        public event ADXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow;

        /// <summary>The container holding the module's ribbon controls and components.</summary>
        public virtual IContainer GetContainer() => null;

        /// <summary>COM registration; there is no registry of Office add-ins here, so it records nothing.</summary>
        public static void ADXRegister(Type t)
        {
        }

        public static void ADXUnregister(Type t)
        {
        }

        /// <summary>Removes the module's controls from the host: the ribbon of the host window.</summary>
        public virtual void UninstallControls()
        {
            hostWindow?.RemoveRibbon();
        }

        /// <summary>Called once the host application is known, before AddinInitialize.</summary>
        protected virtual void OnHostApplicationInitialized()
        {
        }

        /// <summary>
        /// The host's part, as Word does it on start-up: takes <paramref name="hostApplication"/> (the Word
        /// stand-in's Application, with the document already open) as the host, raises AddinInitialize,
        /// builds the host window (ribbon, document, task panes), shows it and raises AddinStartupComplete.
        /// Returns the shown window; <see cref="RunInHost"/> also runs it until it is closed.
        /// </summary>
        public Form StartInHost(object hostApplication)
        {
            HostApplication = hostApplication ?? throw new ArgumentNullException(nameof(hostApplication));
            CurrentInstance = this;
            RunHandler(OnHostApplicationInitialized);
            RunHandler(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
            RunHandler(() => OnRibbonBeforeCreate?.Invoke(this, "Microsoft.Word.Document"));
            hostWindow = new HostWindow(this);
            hostWindow.Show();
            RunHandler(() => AddinStartupComplete?.Invoke(this, EventArgs.Empty));
            return hostWindow;
        }

        /// <summary>Starts the module in the host window and runs the window until the user closes it.</summary>
        public void RunInHost(object hostApplication)
        {
            Application.Run(StartInHost(hostApplication));
        }

        internal HostWindow Host => hostWindow;

        internal void RaiseBeginShutdown() => RunHandler(() => AddinBeginShutdown?.Invoke(this, EventArgs.Empty));

        /// <summary>Runs an add-in handler as the host does: what it throws goes to OnError.</summary>
        internal void RunHandler(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                RaiseError(e);
            }
        }

        /// <summary>Passes a key to OnKeyDown; true when a handler marked it handled.</summary>
        /// <summary>The user chose another Office theme: the module hears of it as Word tells it.</summary>
        internal void ChangeColorScheme(OfficeColorScheme scheme)
        {
            if (scheme == OfficeColorScheme) return;
            OfficeColorScheme = scheme;
            RunHandler(() => OfficeColorSchemeChanged?.Invoke(this, scheme));
        }

        internal bool RaiseKeyDown(Keys keyData)
        {
            if (!HandleShortcuts || OnKeyDown == null) return false;
            var e = new ADXKeyDownEventArgs((int)(keyData & Keys.KeyCode), (keyData & Keys.Control) != 0, (keyData & Keys.Shift) != 0);
            RunHandler(() => OnKeyDown(this, e));
            return e.Handled;
        }

        /// <summary>Reports an exception from an add-in handler; without an OnError handler it is shown.</summary>
        internal void RaiseError(Exception exception)
        {
            var e = new ADXErrorEventArgs(exception);
            if (OnError != null)
                OnError(e);
            else
                MessageBox.Show(exception.ToString(), AddinName);
        }
    }

    /// <summary>A key pressed in the host.</summary>
    public class ADXKeyDownEventArgs : EventArgs
    {
        public ADXKeyDownEventArgs(int virtualKey, bool ctrl, bool shift)
        {
            VirtualKey = virtualKey;
            Ctrl = ctrl;
            Shift = shift;
        }

        public int VirtualKey { get; }

        public bool Ctrl { get; }

        public bool Shift { get; }

        /// <summary>Set to keep the key from the host.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>An exception raised in one of the add-in's handlers.</summary>
    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error) { ADXError = error; }

        public Exception ADXError { get; }
    }

    /// <summary>Office custom task panes (not used by the stand-in host).</summary>
    public class ADXTaskPane
    {
        public class ADXCustomTaskPaneInstance
        {
        }
    }

    public class ADXTaskPaneCreateEventArgs : EventArgs
    {
    }

    public class ADXTaskPaneShowEventArgs : EventArgs
    {
    }

    /// <summary>A component that adds to the add-in module (registered under its ModuleName).</summary>
    public class ADXAddinAdditionalModule : Component
    {
        public string ModuleName { get; set; }

        /// <summary>The container of the module's components (a module overrides it to give its own).</summary>
        public virtual System.ComponentModel.IContainer GetContainer() => Container;
    }
}
