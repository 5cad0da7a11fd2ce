using TorvoTor.Controls;
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using PerfectIt.Styles;
using PerfectIt.Properties;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// Panel which is shown while the error list is being repopulated.
    /// </summary>
    public class LoadingPane : UserControl
	{
		/// <summary>
		/// A counter for the number of animation dots.
		/// </summary>
		private int _dotCount;

		/// <summary>
		/// Backing field for the Message property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _message;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private PictureBox _pictureBox1;

		private TorvoTor.Controls.Label _statusLabel;

		private PictureBox _pictureBox2;

		private TorvoTor.Controls.Label _messageLabel;

		private System.Windows.Forms.Timer _animationTimer;

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadingPane"/> class.
		/// </summary>
		public LoadingPane()
		{
			_logger.TraceEnter("LoadingPane()", (System.Tuple<string, string>[])null, (string[])null, (object[])null);
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			// Starting at 3 makes the first tick wrap to one dot: 1 + 3 % 3 = 1.
			_dotCount = 3;
			components = null;
			try
			{
				InitializeComponent();
				// Replaces the designer images with ones chosen for the current DPI.
				_pictureBox1.Image = ImageProviders.ButtonImages.GetImage(Utils.DPI);
				_pictureBox2.Image = ImageProviders.CreateToolbarProvider().GetImage(Utils.DPI);
				// Only the field is set; the label keeps its designer text until the first timer
				// tick.
				Message = Resources.CHECKING_DOCUMENT;
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("LoadingPane()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("LoadingPane()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}


		/// <summary>
		/// The current state of the loading.
		/// </summary>
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}

		/// <summary>
		/// Event handler for the animation timer's tick event.
		/// </summary>
		/// <param name="sender">The timer instance.</param>
		/// <param name="e">The event arguments (unused).</param>
		private void OnAnimationTimerTick(object sender, EventArgs e)
		{
			// The helper may replace the message with upgrade status text, and the result is kept
			// for the next tick.
			Message = StyleUpgradeHelper.GetMessage(StyleUpgradeHelper.Status, Message);
			// Cycles 1, 2, 3, 1 and so on, one step each 500 ms tick.
			_dotCount = 1 + _dotCount % 3;
			// Padding with spaces keeps the text 3 characters long so centred text does not shift,
			// e.g. 2 dots give ".. ".
			string arg = new string('.', _dotCount) + new string(' ', 3 - _dotCount);
			_messageLabel.Text = Message + arg;
		}

		/// <summary>
		/// Event handler for the visible changed event.
		/// </summary>
		/// <param name="sender">The loading pane instance.</param>
		/// <param name="e">The event arguments (unused).</param>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			// The timer runs only while the pane is visible, so hidden panes do no message
			// updates.
			_animationTimer.Enabled = base.Visible;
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
			components = new System.ComponentModel.Container();
			_pictureBox1 = new PictureBox();
			_pictureBox2 = new PictureBox();
			_statusLabel = new TorvoTor.Controls.Label();
			_messageLabel = new TorvoTor.Controls.Label();
			_animationTimer = new System.Windows.Forms.Timer(components);
			((System.ComponentModel.ISupportInitialize)_pictureBox1).BeginInit();
			((System.ComponentModel.ISupportInitialize)_pictureBox2).BeginInit();
			SuspendLayout();
			_pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_pictureBox1.Image = (System.Drawing.Image)ImageResources.ClockwiseArrow();
			_pictureBox1.Location = new System.Drawing.Point(43, 19);
			_pictureBox1.Name = "_pictureBox1";
			_pictureBox1.Size = new System.Drawing.Size(216, 64);
			_pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
			_pictureBox1.TabIndex = 10;
			_pictureBox1.TabStop = false;
			_pictureBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_pictureBox2.Image = (System.Drawing.Image)ImageResources.LoadingStep2();
			_pictureBox2.Location = new System.Drawing.Point(43, 96);
			_pictureBox2.Name = "_pictureBox2";
			_pictureBox2.Size = new System.Drawing.Size(216, 45);
			_pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
			_pictureBox2.TabIndex = 13;
			_pictureBox2.TabStop = false;
			_statusLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_statusLabel.Font = new System.Drawing.Font("Segoe UI", 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
			_statusLabel.Location = new System.Drawing.Point(43, 141);
			_statusLabel.Name = "_statusLabel";
			_statusLabel.Size = new System.Drawing.Size(216, 19);
			_statusLabel.TabIndex = 12;
			_statusLabel.Text = "正在运行文档检查...";
			_statusLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			_messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_messageLabel.Font = new System.Drawing.Font("Segoe UI", 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
			_messageLabel.Location = new System.Drawing.Point(42, 221);
			_messageLabel.Name = "_messageLabel";
			_messageLabel.Size = new System.Drawing.Size(216, 19);
			_messageLabel.TabIndex = 14;
			_messageLabel.Text = "正在对照相关规则检查类型...";
			_messageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			_animationTimer.Enabled = true;
			_animationTimer.Interval = 500;
			_animationTimer.Tick += new System.EventHandler(OnAnimationTimerTick);
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			base.Controls.Add(_messageLabel);
			base.Controls.Add(_pictureBox2);
			base.Controls.Add(_statusLabel);
			base.Controls.Add(_pictureBox1);
			Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)204);
			base.Margin = new Padding(2);
			base.Name = "LoadingPane";
			base.Size = new System.Drawing.Size(300, 460);
			base.VisibleChanged += new System.EventHandler(OnVisibleChanged);
			((System.ComponentModel.ISupportInitialize)_pictureBox1).EndInit();
			((System.ComponentModel.ISupportInitialize)_pictureBox2).EndInit();
			ResumeLayout(false);
		}

		private static readonly LoggerAdapter _logger = LogManagerAdapter.GetLogger(typeof(LoadingPane));
	}
}
