/*
 * A TableLayoutPanel, hidden from the designer toolbox, whose reported minimum size can come from
 * a callback. VerticalContainer compares its free height with this minimum to decide whether the
 * content must scroll.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.TaskPaneUI
{
    [ToolboxItem(false)]
    public class VerticalTableLayout
        : TableLayoutPanel
    {
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(VerticalTableLayout));

        /// <summary>
        /// An optional supplier of the minimum size, called on every read of MinimumSize. While it
        /// is null, the stored base value is used.
        /// </summary>
        public Func<System.Drawing.Size> GetMinimumSize;
        public VerticalTableLayout()
        {
            logger.TraceEnter();
            var t = System.Diagnostics.Stopwatch.GetTimestamp();
            {
                GetMinimumSize = null;
            }
            try
            {
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        /// <summary>
        /// Writes always go to the base property, but whenever a callback is set, reads ignore that
        /// stored value.
        /// </summary>
        public override System.Drawing.Size MinimumSize
        {
            get
            {
                if (GetMinimumSize != null)
                    return GetMinimumSize();
                return base.MinimumSize;
            }
            set
            {
                base.MinimumSize = value;
            }
        }
    }
}
