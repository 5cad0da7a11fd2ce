using TorvoTor.Controls;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// Pane holding the buttons used to move between errors.
    /// </summary>
    public partial class ErrorNavigationPane : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Assigned only in InitializeComponent, so these buttons are null until the constructor
		/// has run it.
		/// </summary>
		internal SimpleButton previousButton;

		internal BlueButton nextButton;

		internal SimpleButton skipButton;

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorNavigationPane"/> class.
		/// </summary>
		public ErrorNavigationPane()
		{
			_logger.TraceEnter("ErrorNavigationPane()", (System.Tuple<string, string>[])null, (string[])null, (object[])null);
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			// Cleared before InitializeComponent; nothing in this class creates a container, so
			// Dispose skips it.
			components = null;
			try
			{
				InitializeComponent();
				InitializeExtraControls();
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("ErrorNavigationPane()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("ErrorNavigationPane()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}

		/// <summary>
		/// Enables the previous button unless the current index is the first one.
		/// </summary>
		internal void SetPreviousEnabled(int index, int count)
		{
			// Only index zero disables the button; count is not read, so a negative index still
			// enables it.
			previousButton.Enabled = index != 0;
		}

		/// <summary>
		/// Moves the focus to the next button.
		/// </summary>
		internal void FocusNextButton()
		{
			// Focus has no effect if the button is hidden, disabled or its handle is not yet
			// created.
			nextButton.Focus();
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

		private void InitializeComponent()
		{
			skipButton = new SimpleButton();
			previousButton = new SimpleButton();
			nextButton = new BlueButton();
			SuspendLayout();
			skipButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			skipButton.Location = new System.Drawing.Point(94, 8);
			skipButton.Name = "_resetButton";
			skipButton.Size = new System.Drawing.Size(112, 27);
			skipButton.State = ControlState.Normal;
			skipButton.TabIndex = 25;
			skipButton.Text = "重置(&R)";
			skipButton.UseVisualStyleBackColor = true;
			previousButton.Location = new System.Drawing.Point(8, 8);
			previousButton.Name = "_prevButton";
			previousButton.Size = new System.Drawing.Size(80, 27);
			previousButton.State = ControlState.Normal;
			previousButton.TabIndex = 22;
			previousButton.Text = "上一个(&P)";
			previousButton.UseVisualStyleBackColor = true;
			nextButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			nextButton.Location = new System.Drawing.Point(212, 8);
			nextButton.Name = "_nextButton";
			nextButton.Size = new System.Drawing.Size(80, 27);
			nextButton.State = ControlState.Normal;
			nextButton.TabIndex = 21;
			nextButton.Text = "下一个(&N)";
			nextButton.UseVisualStyleBackColor = true;
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			base.Controls.Add(skipButton);
			base.Controls.Add(previousButton);
			base.Controls.Add(nextButton);
			Font = new System.Drawing.Font("Segoe UI", 10.125f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			base.Margin = new Padding(2);
			base.Name = "ErrorNavigationPane";
			base.Size = new System.Drawing.Size(300, 44);
			ResumeLayout(false);
		}

		private static readonly LoggerAdapter _logger = LogManagerAdapter.GetLogger(typeof(ErrorNavigationPane));
	}
}
