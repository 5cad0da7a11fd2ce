using TorvoTor.Logging.NLog.Tracer.Adapters;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// Extension of the <see cref="T:System.Windows.Forms.ToolStripDropDownButton" /> class that keeps its owning
    /// <see cref="MainStripEx"/> informed about its drop-down state.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(false)]
    public class MainStripDropDownButtonEx : ToolStripDropDownButton
	{
		/// <summary>
		/// Changed only by the drop-down open and close overrides below.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _isOpened;

		/// <summary>
		/// Initializes a new instance of the <see cref="MainStripDropDownButtonEx" /> class.
		/// </summary>
		public MainStripDropDownButtonEx()
		{
			_logger.TraceEnter("MainStripDropDownButtonEx()", (System.Tuple<string, string>[])null, (string[])null, (object[])null);
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			try
			{
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("MainStripDropDownButtonEx()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("MainStripDropDownButtonEx()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}

		private static readonly LoggerAdapter _logger = LogManagerAdapter.GetLogger(typeof(MainStripDropDownButtonEx));

		/// <summary>
		/// Gets a value indicating whether the drop-down is open.
		/// </summary>
		public bool IsOpened => _isOpened;

		/// <summary>
		/// Sets whether the drop-down is open.
		/// </summary>
		/// <param name="isOpened">Whether the drop-down has been opened.</param>
		private void SetIsOpened(bool isOpened) => _isOpened = isOpened;

		/// <summary>
		/// Returns a value indicating whether or not this <see cref="T:System.Windows.Forms.ToolStripDropDownButton" /> object can be selected.
		/// </summary>
		public override bool CanSelect
		{
			get
			{
				// Owners that are not a MainStripEx fall back to the default selection rules.
				MainStripEx mainStripEx = base.Owner as MainStripEx;
				if (mainStripEx != null)
				{
					// While any drop-down of the strip is open, no button on it can be selected.
					return !mainStripEx.isSuppressed;
				}
				return base.CanSelect;
			}
		}

		/// <summary>
		/// Raises the DropDownOpened event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnDropDownOpened(EventArgs e)
		{
			// The base runs first so Opened handlers see the old state; the strip is suppressed
			// only afterwards.
			base.OnDropDownOpened(e);
			SetIsOpened(true);
			MainStripEx mainStripEx = base.Owner as MainStripEx;
			if (mainStripEx != null)
			{
				// Suppression is strip-wide, and closing any button's drop-down lifts it again.
				mainStripEx.isSuppressed = true;
				mainStripEx.SetActiveDropDown(this);
			}
		}

		/// <summary>
		/// Raises the DropDownClosed event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnDropDownClosed(EventArgs e)
		{
			// State is reset before the base raises Closed, so handlers already see the drop-down
			// as closed and the strip as unsuppressed.
			SetIsOpened(false);
			MainStripEx mainStripEx = base.Owner as MainStripEx;
			if (mainStripEx != null)
			{
				mainStripEx.isSuppressed = false;
			}
			base.OnDropDownClosed(e);
		}

		/// <summary>
		/// Raises the MouseEnter event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			MainStripEx mainStripEx = base.Owner as MainStripEx;
			if (mainStripEx != null)
			{
				// Hovering a button makes it the strip's active drop-down even when none is open.
				mainStripEx.SetActiveDropDown(this);
			}
		}
	}
}
