/*
 * Fills its parent with a scrollable area made of a fixed-height header panel stacked over a
 * left-docked, auto-sizing grid of four columns and one row. Other code fills both parts through
 * the internal fields and empties them with Clear. The constructor and Clear log entry and exit
 * with timing, and log any exception before rethrowing it.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// Scrollable panel with a header panel above a horizontally laid out grid.
    /// </summary>
    public partial class HorizontalContainer : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Header strip docked to the top, 30 pixels high at design size.
		/// </summary>
		internal Panel headerPanel;

		/// <summary>
		/// Docked left with AutoSize on, so added controls widen the grid and the control's
		/// AutoScroll brings up a horizontal scrollbar once it is wider than the pane.
		/// </summary>
		internal TableLayoutPanel contentLayout;

		/// <summary>
		/// Initializes a new instance of the <see cref="HorizontalContainer"/> class.
		/// </summary>
		public HorizontalContainer()
		{
			_logger.TraceEnter("HorizontalContainer()", (System.Tuple<string, string>[])null, (string[])null, (object[])null);
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			components = null;
			try
			{
				InitializeComponent();
				// Set after InitializeComponent so that filling the parent replaces the designer's
				// fixed 304 by 200 size.
				base.Dock = DockStyle.Fill;
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("HorizontalContainer()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("HorizontalContainer()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}


		/// <summary>
		/// Clears the panels.
		/// </summary>
		public void Clear()
        {
			_logger.TraceEnter("Clear()", (System.Tuple<string, string>[])null, (string[])null, (object[])null);
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			try
			{
				// Control collections only detach their children on Clear; the removed controls
				// are not disposed here.
				headerPanel.Controls.Clear();
				contentLayout.Controls.Clear();
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("Clear()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("Clear()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}


		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl" /> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid is added before the header because WinForms docks the last-added control first,
		/// so the top-docked header takes its strip before the grid is placed below it.
		/// </summary>
		private void InitializeComponent()
		{
			headerPanel = new Panel();
			contentLayout = new TableLayoutPanel();
			SuspendLayout();
			headerPanel.Dock = DockStyle.Top;
			headerPanel.Location = new System.Drawing.Point(0, 0);
			headerPanel.Name = "_topPanel";
			headerPanel.Size = new System.Drawing.Size(304, 30);
			headerPanel.TabIndex = 0;
			contentLayout.AutoSize = true;
			contentLayout.ColumnCount = 4;
			contentLayout.ColumnStyles.Add(new ColumnStyle());
			contentLayout.ColumnStyles.Add(new ColumnStyle());
			contentLayout.ColumnStyles.Add(new ColumnStyle());
			contentLayout.ColumnStyles.Add(new ColumnStyle());
			contentLayout.Dock = DockStyle.Left;
			contentLayout.Location = new System.Drawing.Point(0, 30);
			contentLayout.Name = "_horizontalInnerGrid";
			contentLayout.RowCount = 1;
			contentLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			contentLayout.Size = new System.Drawing.Size(0, 170);
			contentLayout.TabIndex = 1;
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			base.AutoScroll = true;
			base.Controls.Add(contentLayout);
			base.Controls.Add(headerPanel);
			base.Name = "HorizontalContainer";
			base.Size = new System.Drawing.Size(304, 200);
			ResumeLayout(false);
			PerformLayout();
		}

		private static readonly LoggerAdapter _logger = LogManagerAdapter.GetLogger(typeof(HorizontalContainer));
	}
}
