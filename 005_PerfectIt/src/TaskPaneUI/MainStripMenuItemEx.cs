using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.TaskPaneUI
{
    [ToolboxItem(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MainStripMenuItemEx : ToolStripMenuItem
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(MainStripMenuItemEx));

        public MainStripMenuItemEx()
        {
            const string Name = "MainStripMenuItemEx";
            Logger.TraceEnter(Name);
            var sw_total = Stopwatch.GetTimestamp();
            try
            {
                Padding = new Padding(0, Utils.GetDPISize(2), 0, Utils.GetDPISize(2));
            }
            catch (Exception ex)
            {
                Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp(), new[] { StringResources.GetString(564396372) }, new object[] { ex });
                throw;
            }
            Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp());
        }
    }
}
