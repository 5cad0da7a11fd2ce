// Stand-in for Add-in Express's AddinExpress.WD.ADXWordTaskPane (an advanced Word task pane: a form shown
// inside Word's document window; Add-in Express is not served here). Here the pane is a child form that
// the stand-in host window docks beside the document, inside the container control the pane names.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.WD
{
    public delegate void ADXBeforeTaskPaneShowEventHandler(object sender, ADXBeforeTaskPaneShowEventArgs e);

    public delegate void ADXAfterTaskPaneShowEventHandler(object sender, ADXAfterTaskPaneShowEventArgs e);

    public delegate void ADXSplitterMoveEventHandler(object sender, ADXSplitterMoveEventArgs e);

    /// <summary>Where a pane is docked in the Word window.</summary>
    public enum ADXWordTaskPanePosition
    {
        Unknown,
        Left,
        Top,
        Right,
        Bottom,
        Floating,
        Dockable
    }

    /// <summary>The positions a user may drag a dockable pane to.</summary>
    [Flags]
    public enum ADXWordAllowedDropPositions
    {
        Top = 1,
        Right = 2,
        Bottom = 4,
        Left = 8
    }

    /// <summary>How much of the pane's region is shown.</summary>
    public enum ADXRegionState
    {
        Normal,
        Minimized
    }

    public class ADXBeforeTaskPaneShowEventArgs : EventArgs
    {
    }

    public class ADXAfterTaskPaneShowEventArgs : EventArgs
    {
    }

    /// <summary>The user dragged the splitter beside the pane; Cancel puts it back.</summary>
    public class ADXSplitterMoveEventArgs : EventArgs
    {
        public ADXSplitterMoveEventArgs(Size newRegionSize) { NewRegionSize = newRegionSize; }

        public Size NewRegionSize { get; }

        public bool Cancel { get; set; }
    }

    /// <summary>A task pane form, one instance per Word window, created by an ADXWordTaskPanesCollectionItem.</summary>
    public class ADXWordTaskPane : Form
    {
        private ADXRegionState regionState = ADXRegionState.Normal;
        private bool showing;
        private bool visibleTouched;

        public ADXWordTaskPane()
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
        }

        /// <summary>The host's Word application.</summary>
        public object WordAppObj { get; internal set; }

        /// <summary>The collection item that made this pane.</summary>
        public ADXWordTaskPanesCollectionItem Item { get; internal set; }

        /// <summary>The Word window this pane belongs to.</summary>
        internal object WindowObj { get; set; }

        /// <summary>The handle of the main Word window holding the pane.</summary>
        public IntPtr CurrentWordWindowHandle { get; internal set; }

        /// <summary>Minimized leaves only the region's header; Show restores it when the item allows.</summary>
        public ADXRegionState RegionState
        {
            get => regionState;
            set
            {
                regionState = value;
                RegionChanged?.Invoke(this);
            }
        }

        /// <summary>The visibility the add-in asked for (the pane may be hidden with its window).</summary>
        internal bool RequestedVisible { get; private set; }

        internal event Action<ADXWordTaskPane> RegionChanged;

        public event ADXBeforeTaskPaneShowEventHandler ADXBeforeTaskPaneShow;

        public event ADXAfterTaskPaneShowEventHandler ADXAfterTaskPaneShow;

        public event ADXSplitterMoveEventHandler ADXSplitterMove;

        public new void Show()
        {
            if (regionState == ADXRegionState.Minimized && Item != null && Item.RestoreFromMinimizedState)
                RegionState = ADXRegionState.Normal;
            Visible = true;
        }

        public new void Hide() => Visible = false;

        /// <summary>Gives the pane the keyboard focus.</summary>
        public new void Activate()
        {
            if (Visible)
                Focus();
        }

        /// <summary>The type of the control the host puts the pane in.</summary>
        protected virtual Type GetContainerControlType() => typeof(AddinExpress.Extensions.ADXContainerControlWD);

        internal Type ContainerControlType => GetContainerControlType();

        protected override void SetVisibleCore(bool value)
        {
            RequestedVisible = value;
            if (showing) visibleTouched = true;
            base.SetVisibleCore(value);
            RegionChanged?.Invoke(this);
        }

        /// <summary>
        /// Shows the pane as Add-in Express does: ADXBeforeTaskPaneShow may set Visible; unless a handler
        /// hid it, the pane is shown and ADXAfterTaskPaneShow follows.
        /// </summary>
        internal void ShowInHost()
        {
            showing = true;
            visibleTouched = false;
            try
            {
                ADXBeforeTaskPaneShow?.Invoke(this, new ADXBeforeTaskPaneShowEventArgs());
            }
            finally
            {
                showing = false;
            }
            if (visibleTouched && !RequestedVisible) return;
            if (!RequestedVisible) Visible = true;
            ADXAfterTaskPaneShow?.Invoke(this, new ADXAfterTaskPaneShowEventArgs());
        }

        /// <summary>Lets the pane cancel a splitter move; true when it did.</summary>
        internal bool RaiseSplitterMove(Size newRegionSize)
        {
            var e = new ADXSplitterMoveEventArgs(newRegionSize);
            ADXSplitterMove?.Invoke(this, e);
            return e.Cancel;
        }
    }
}
