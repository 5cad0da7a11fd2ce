using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using PerfectIt.MultiDoc;

namespace PerfectIt.TaskPaneUI
{
    public partial class MultiCheckContainerPane : UserControl
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(MultiCheckContainerPane));
        private readonly MultiDocSettingsModel _model;

        private IContainer components;
        private GroupBox groupBox;
        /// <summary>The kind of checks the run does (its text goes into the run's record).</summary>
        internal Label testTypeLabel;
        internal Button secondButton;
        internal Button firstButton;

        public MultiCheckContainerPane(MultiDocSettingsModel model)
        {
            const string Name = nameof(MultiCheckContainerPane);
            Logger.TraceEnter(Name, default, new[] { "model:" }, new object[] { model });
            var sw_total = Stopwatch.GetTimestamp();
            components = null;
            try
            {
                if (model is null)
                {
                    throw new ArgumentNullException(nameof(model));
                }
                _model = model;
                InitializeComponent();
                RefreshData();
            }
            catch (Exception ex)
            {
                Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp(), new[] { StringResources.GetString(564396372) }, new object[] { ex });
                throw;
            }
            Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp());
        }

        public void RefreshData()
        {
            const string Name = "RefreshData";
            Logger.TraceEnter(Name);
            var sw_total = Stopwatch.GetTimestamp();
            try
            {
                testTypeLabel.Text = _model.TestTypeString;
            }
            catch (Exception ex)
            {
                Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp(), new[] { StringResources.GetString(564396372) }, new object[] { ex });
                throw;
            }
            Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp());
        }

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
            groupBox = new GroupBox();
            testTypeLabel = new Label();
            secondButton = new Button();
            firstButton = new Button();
            groupBox.SuspendLayout();
            SuspendLayout();

            // groupBox
            groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox.Controls.Add(testTypeLabel);
            groupBox.Controls.Add(secondButton);
            groupBox.Controls.Add(firstButton);
            groupBox.Location = new Point(8, 4);
            groupBox.Name = StringResources.GetString(564468540);
            groupBox.Size = new Size(284, 45);
            groupBox.TabIndex = 38;
            groupBox.TabStop = false;
            groupBox.Text = StringResources.GetString(564468520);

            // testTypeLabel
            testTypeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            testTypeLabel.AutoEllipsis = true;
            testTypeLabel.Font = new Font(StringResources.GetString(564397807), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            testTypeLabel.Location = new Point(6, 21);
            testTypeLabel.Name = StringResources.GetString(564468509);
            testTypeLabel.Size = new Size(144, 13);
            testTypeLabel.TabIndex = 2;
            testTypeLabel.Text = StringResources.GetString(564468480);

            // secondButton
            secondButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            secondButton.Location = new Point(218, 14);
            secondButton.Name = StringResources.GetString(564468723);
            secondButton.Size = new Size(55, 24);
            secondButton.TabIndex = 1;
            secondButton.Text = StringResources.GetString(564413492);
            secondButton.UseVisualStyleBackColor = true;

            // firstButton
            firstButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            firstButton.Location = new Point(156, 14);
            firstButton.Name = StringResources.GetString(564468696);
            firstButton.Size = new Size(57, 24);
            firstButton.TabIndex = 0;
            firstButton.Text = StringResources.GetString(564468674);
            firstButton.UseVisualStyleBackColor = true;

            // MultiCheckContainerPane
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(groupBox);
            Margin = new Padding(2);
            Name = StringResources.GetString(564468659);
            Size = new Size(300, 53);
            groupBox.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
