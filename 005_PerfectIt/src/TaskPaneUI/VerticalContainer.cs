/*
 * A UserControl that fills its parent with a 36‑pixel header panel on top and a one‑column table
 * layout below it. On each resize it gives the table the height left under the header, or pins the
 * table to its minimum height and turns on scrolling when that space is too small. The table's own
 * resizes are raised again as LayoutResize. ShowAsync can delay Show: a background task sleeps,
 * then posts a private message to the handle that OnHandleCreated recorded, and WndProc calls Show
 * on the UI thread when that message arrives.
 */
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using PerfectIt.Utilities;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    public class VerticalContainer
        : UserControl
    {
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(VerticalContainer));

        #region Fields

        /// <summary>
        /// The private message number that requests a deferred Show. The constructor sets it and
        /// WndProc matches it.
        /// </summary>
        private uint wm_delayed_show;
        /// <summary>
        /// IntPtr.Zero until OnHandleCreated runs. The ShowAsync worker thread posts to this plain
        /// field instead of reading the control's Handle property.
        /// </summary>
        private IntPtr wmOwner;
        private System.ComponentModel.IContainer components;
        internal Panel HeaderPanel;
        internal VerticalTableLayout ContentLayout;
        #endregion Fields

        #region constructors
        public VerticalContainer()
        {
            logger.TraceEnter();
            var t = Stopwatch.GetTimestamp();
            {
                wm_delayed_show = 0x04C5;
                wmOwner = IntPtr.Zero;
                LayoutResize = null;
                components = null;
            }
            // Exceptions are logged with the start timestamp and rethrown unchanged, so callers
            // still see the failure.
            try
            {
                InitializeComponent();
                Dock = DockStyle.Fill;
                // This comes after InitializeComponent because that is where ContentLayout is
                // created.
                ContentLayout.Resize += ContentLayout_Resize;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        #endregion constructors

        #region events

        public event EventHandler LayoutResize;
        #endregion events

        #region methods

        /// <summary>
        /// Passes the table, not this control, as the sender. Nothing happens when there are no
        /// subscribers.
        /// </summary>
        private void ContentLayout_Resize(object sender, EventArgs e)
        {
            if (LayoutResize != null)
                LayoutResize(ContentLayout, e);
        }
        /// <summary>
        /// Removes the controls from both collections. ControlCollection.Clear does not dispose
        /// them, so the caller still owns them.
        /// </summary>
        public void Clear()
        {
            logger.TraceEnter();
            var t = Stopwatch.GetTimestamp();
            try
            {
                HeaderPanel.Controls.Clear();
                ContentLayout.Controls.Clear();
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        /// <summary>
        /// Runs on this control's Resize and from UpdateLayout. Example: Height 560 minus a
        /// 36‑pixel header gives 524. If the table's minimum height is 600, the table is set to 600
        /// and AutoScroll turns on so the overflow can scroll. Otherwise the table gets 524 and
        /// scrolling turns off.
        /// </summary>
        private void MUserControl_Resize(object sender, EventArgs e)
        {
            if (ContentLayout != null)
            {
                var h = Height - HeaderPanel.Height;
                // This value may come from the table's GetMinimumSize callback instead of a stored
                // size.
                var minHeight = ContentLayout.MinimumSize.Height;
                if (h < minHeight)
                {
                    AutoScroll = true;
                    ContentLayout.Height = minHeight;
                }
                else
                {
                    AutoScroll = false;
                    ContentLayout.Height = h;
                }
            }
        }
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            wmOwner = this.Handle;
        }
        /// <summary>
        /// After base processing, a WParam of 1 marks the message as coming from ShowAsync. It is
        /// then shown synchronously on the UI thread.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == wm_delayed_show && m.WParam.ToInt32() == 1)
                ShowAsync(0, false);
        }
        /// <summary>
        /// With async true, this returns at once. The task sleeps for delay milliseconds off the UI
        /// thread and posts the message, and the control becomes visible later. With async false,
        /// Show runs directly and delay is ignored.
        /// </summary>
        public void ShowAsync(int delay, bool async = true)
        {
            logger.TraceEnter(new[] { "delay", "async" }, new object[] { delay, async });
            var t = Stopwatch.GetTimestamp();
            try
            {
                if (async)
                    new System.Threading.Tasks.Task(
                    () =>
                    {
                        System.Threading.Thread.Sleep(delay);
                        WinAPI.PostMessage(wmOwner, wm_delayed_show, new IntPtr(1), IntPtr.Zero);
                    })
                        .Start();
                else
                    this.Show();
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        /// <summary>
        /// Reapplies the header and table height split without a real resize. MUserControl_Resize
        /// never reads the null event args.
        /// </summary>
        internal void UpdateLayout()
        {
            MUserControl_Resize(this, null);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion methods

        #region designer

        /// <summary>
        /// The table has seven auto‑sized rows, except the fourth, which takes the remaining
        /// height. Both panels dock Top, and the control added last is docked first, so HeaderPanel
        /// ends up above the table. Scaling follows the display DPI relative to 96.
        /// </summary>
        private void InitializeComponent()
        {
            HeaderPanel = new Panel();
            ContentLayout = new VerticalTableLayout();
            SuspendLayout();
            HeaderPanel.Dock = DockStyle.Top;
            HeaderPanel.Location = new Point(0, 0);
            HeaderPanel.Name = "HeaderPanel";
            HeaderPanel.Size = new Size(300, 36);
            HeaderPanel.TabIndex = 0;
            ContentLayout.ColumnCount = 1;
            ContentLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            ContentLayout.Dock = DockStyle.Top;
            ContentLayout.Location = new Point(0, 36);
            ContentLayout.Name = "ContentLayout";
            ContentLayout.RowCount = 7;
            ContentLayout.RowStyles.Add(new RowStyle());
            ContentLayout.RowStyles.Add(new RowStyle());
            ContentLayout.RowStyles.Add(new RowStyle());
            ContentLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            ContentLayout.RowStyles.Add(new RowStyle());
            ContentLayout.RowStyles.Add(new RowStyle());
            ContentLayout.RowStyles.Add(new RowStyle());
            ContentLayout.Size = new Size(300, 518);
            ContentLayout.TabIndex = 3;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(ContentLayout);
            Controls.Add(HeaderPanel);
            Name = "VerticalContainer";
            Size = new Size(300, 560);
            Resize += MUserControl_Resize;
            ResumeLayout(false);
        }

        #endregion designer
    }
}
