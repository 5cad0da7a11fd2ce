using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using TorvoTor.Controls;
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.TaskPaneUI
{
    [ToolboxItem(false), ComVisible(false)]
    public class MainStripEx : ToolStripEx
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(MainStripEx));

        private Color _borderColor;
        private Color _itemSelectedColor;
        private MainStripDropDownButtonEx _selectedItem;
        internal bool isSuppressed;

        public MainStripEx()
        {
            const string Name = "MainStripEx";
            Logger.TraceEnter(Name);
            var sw_total = Stopwatch.GetTimestamp();

            _borderColor = Color.FromArgb(206, 206, 206);
            _itemSelectedColor = Color.FromArgb(74, 120, 176);
            _selectedItem = null;

            isSuppressed = false;
            try
            {
                Renderer = new MainStripRenderer();
            }
            catch (Exception ex)
            {
                Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp(), new[] { StringResources.GetString(564396372) }, new object[] { ex });
                throw;
            }
            Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp());
        }

        public Color BorderColor { get => _borderColor;
            set
            {
                if (value.IsEmpty)
                    _borderColor = Color.FromArgb(206, 206, 206);
                else
                    _borderColor = value;

                Invalidate();
            }
        }

        public Color ItemSelectedColor { get => _itemSelectedColor;
            set
            {
                _itemSelectedColor =value;
                Invalidate();
            }
        }

        internal MainStripDropDownButtonEx GetActiveDropDown() => _selectedItem;

        internal void SetActiveDropDown(MainStripDropDownButtonEx selectedItem)
        {
            if (_selectedItem != selectedItem)
            {
                if (selectedItem != null && _selectedItem != null && _selectedItem.IsOpened)
                    selectedItem.ShowDropDown();
                _selectedItem = selectedItem;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            dpi = DPIAwareAPI.GetDpiForWindow(Handle);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Cursor = Cursors.Default;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            _selectedItem = null;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
    }
}
