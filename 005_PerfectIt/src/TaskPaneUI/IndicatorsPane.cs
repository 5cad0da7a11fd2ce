/*
 * Shows a 36-pixel strip with two panels: a left one with an icon and a results label, and a right
 * one with a warning icon and a label. Callers toggle each panel through the Set…Visible methods.
 * Showing a panel makes the whole pane visible at once. Hiding one posts a private window message,
 * and WndProc, on receiving it, keeps the pane visible only while either panel still is. Because
 * the message is posted rather than sent, the check runs after the calling method has already set
 * the panel's Visible.
 */
using TorvoTor.Controls;
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using System;
using System.Windows.Forms;

namespace PerfectIt.TaskPaneUI
{
    /// <summary>
    /// Panel which can be shown when there are results, or there are errors, or both.
    /// </summary>
    public partial class IndicatorsPane : UserControl
	{
		/// <summary>
		/// Message posted to the pane when an indicator is hidden. When the pane receives it,
		/// the pane is shown only if at least one of its indicators is visible.
		/// </summary>
		private uint _visibilityMessage;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Left panel; IsLeftVisible and SetLeftVisible read and write its visibility.
		/// </summary>
		private Panel _indicatorsPanel;

		private TorvoTor.Controls.Label _availbaleLinearStandardsLabel;

		private PictureBox _pictureBox2;

		/// <summary>
		/// Right-hand panel, docked to fill whatever width the left panel leaves.
		/// </summary>
		private Panel _topPanel;

		private PictureBox _pictureBox1;

		private TorvoTor.Controls.Label _unavailbaleLinearStandardsLabel;

		/// <summary>
		/// Initializes a new instance of the <see cref="IndicatorsPane"/> class.
		/// </summary>
		public IndicatorsPane()
		{
			_logger.TraceEnter("IndicatorsPane()", (System.Tuple<string, string>[])null, (string[])null, (object[])null);
			long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
			// Assigned before InitializeComponent so WndProc compares against this id from the
			// first message it handles.
			_visibilityMessage = 1042u;
			components = null;
			try
			{
				InitializeComponent();
			}
			catch (System.Exception exception)
			{
				_logger.TraceLeave("IndicatorsPane()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), new string[1] { "Exception" }, new object[1] { exception });
				throw;
			}
			_logger.TraceLeave("IndicatorsPane()", (System.Tuple<string, string>[])null, ticks, System.Diagnostics.Stopwatch.GetTimestamp(), (string[])null, (object[])null);
		}

		/// <summary>
		/// Control.Visible also reads false while the pane itself is hidden, so this reports
		/// whether the panel is actually displayed.
		/// </summary>
		internal bool IsLeftVisible()
		{
			return _indicatorsPanel.Visible;
		}

		internal void SetLeftVisible(bool visible)
		{
			if (visible)
			{
				base.Visible = true;
			}
			else
			{
				// Reading Handle creates the window handle if needed, and posting defers the check
				// until the next line has hidden the panel.
				WinAPI.PostMessage(base.Handle, _visibilityMessage, IntPtr.Zero, IntPtr.Zero);
			}
			_indicatorsPanel.Visible = visible;
		}

		internal bool IsRightVisible()
		{
			return _topPanel.Visible;
		}

		internal void SetRightVisible(bool visible)
		{
			if (visible)
			{
				base.Visible = true;
			}
			else
			{
				// Same deferred check as in SetLeftVisible, queued before the right panel is
				// hidden.
				WinAPI.PostMessage(base.Handle, _visibilityMessage, IntPtr.Zero, IntPtr.Zero);
			}
			_topPanel.Visible = visible;
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message" /> to process.</param>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// Base handling runs first; for the private message, both panels hidden gives false,
			// and either one shown keeps the pane visible.
			if (m.Msg == _visibilityMessage)
			{
				base.Visible = _indicatorsPanel.Visible || _topPanel.Visible;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:PerfectIt.TaskPaneUI.IndicatorsPane" /> and its child controls and optionally releases the managed resources.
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
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorsPane));
			_indicatorsPanel = new Panel();
			_availbaleLinearStandardsLabel = new TorvoTor.Controls.Label();
			_pictureBox2 = new PictureBox();
			_topPanel = new Panel();
			_pictureBox1 = new PictureBox();
			_unavailbaleLinearStandardsLabel = new TorvoTor.Controls.Label();
			_indicatorsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)_pictureBox2).BeginInit();
			_topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)_pictureBox1).BeginInit();
			SuspendLayout();
			_indicatorsPanel.Controls.Add(_availbaleLinearStandardsLabel);
			_indicatorsPanel.Controls.Add(_pictureBox2);
			_indicatorsPanel.Dock = DockStyle.Left;
			_indicatorsPanel.Location = new System.Drawing.Point(0, 0);
			_indicatorsPanel.Name = "_indicatorsPanel";
			_indicatorsPanel.Size = new System.Drawing.Size(138, 36);
			_indicatorsPanel.TabIndex = 52;
			_availbaleLinearStandardsLabel.AutoSize = true;
			_availbaleLinearStandardsLabel.BackColor = System.Drawing.Color.Transparent;
			_availbaleLinearStandardsLabel.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			_availbaleLinearStandardsLabel.Location = new System.Drawing.Point(47, 12);
			_availbaleLinearStandardsLabel.Margin = new Padding(2, 0, 2, 0);
			_availbaleLinearStandardsLabel.Name = "_availbaleLinearStandardsLabel";
			_availbaleLinearStandardsLabel.Size = new System.Drawing.Size(88, 15);
			_availbaleLinearStandardsLabel.TabIndex = 51;
			_availbaleLinearStandardsLabel.Text = "10 个国标结果";
			_pictureBox2.BackColor = System.Drawing.Color.Transparent;
			_pictureBox2.Image = (System.Drawing.Image)componentResourceManager.GetObject("_pictureBox2.Image");
			_pictureBox2.Location = new System.Drawing.Point(10, 2);
			_pictureBox2.Margin = new Padding(2);
			_pictureBox2.Name = "_pictureBox2";
			_pictureBox2.Size = new System.Drawing.Size(32, 32);
			_pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
			_pictureBox2.TabIndex = 50;
			_pictureBox2.TabStop = false;
			_topPanel.Controls.Add(_pictureBox1);
			_topPanel.Controls.Add(_unavailbaleLinearStandardsLabel);
			_topPanel.Dock = DockStyle.Fill;
			_topPanel.Location = new System.Drawing.Point(138, 0);
			_topPanel.Name = "_topPanel";
			_topPanel.Size = new System.Drawing.Size(162, 36);
			_topPanel.TabIndex = 53;
			_pictureBox1.BackColor = System.Drawing.Color.Transparent;
			_pictureBox1.Image = (System.Drawing.Image)ImageResources.ExclamationSign();
			_pictureBox1.Location = new System.Drawing.Point(10, 2);
			_pictureBox1.Margin = new Padding(2);
			_pictureBox1.Name = "_pictureBox1";
			_pictureBox1.Size = new System.Drawing.Size(32, 32);
			_pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			_pictureBox1.TabIndex = 53;
			_pictureBox1.TabStop = false;
			_unavailbaleLinearStandardsLabel.AutoSize = true;
			_unavailbaleLinearStandardsLabel.BackColor = System.Drawing.Color.Transparent;
			_unavailbaleLinearStandardsLabel.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			_unavailbaleLinearStandardsLabel.Location = new System.Drawing.Point(46, 12);
			_unavailbaleLinearStandardsLabel.Margin = new Padding(2, 0, 2, 0);
			_unavailbaleLinearStandardsLabel.Name = "_unavailbaleLinearStandardsLabel";
			_unavailbaleLinearStandardsLabel.Size = new System.Drawing.Size(113, 15);
			_unavailbaleLinearStandardsLabel.TabIndex = 52;
			_unavailbaleLinearStandardsLabel.Text = "不可用的国标检查";
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			base.Controls.Add(_topPanel);
			base.Controls.Add(_indicatorsPanel);
			Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			base.Margin = new Padding(2);
			base.Name = "IndicatorsPane";
			base.Size = new System.Drawing.Size(300, 36);
			_indicatorsPanel.ResumeLayout(false);
			_indicatorsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)_pictureBox2).EndInit();
			_topPanel.ResumeLayout(false);
			_topPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)_pictureBox1).EndInit();
			ResumeLayout(false);
		}

		private static readonly LoggerAdapter _logger = LogManagerAdapter.GetLogger(typeof(IndicatorsPane));
	}
}
