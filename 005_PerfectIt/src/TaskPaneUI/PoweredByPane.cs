using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Core.Helpers;
using TorvoTor.PerfectIt.StyleSheetEditor.Helpers;
using LanguageExt;

namespace PerfectIt.TaskPaneUI
{
    public class PoweredByPane : UserControl
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(PoweredByPane));

        private IContainer components;
        private PictureBox pbxPoweredByLogo;
        private TorvoTor.Controls.Label lblPoweredBy;

        public PoweredByPane()
        {
            var Name = StringResources.GetString(564400718);
            Logger.TraceEnter(Name);
            var sw_total = Stopwatch.GetTimestamp();
            components = null;
            try
            {
                InitializeComponent();
                SetImages();
            }
            catch (Exception ex)
            {
                Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp(), new[] { StringResources.GetString(564396372) }, new object[] { ex });
                throw;
            }
            Logger.TraceLeave(Name, default, sw_total, Stopwatch.GetTimestamp());
        }

        public static PoweredByImage PerfectItPoweredByImage => PoweredByImage.New(ImageResources.PoweredByLogo().ToSeq());

        private void SetImages()
        {
            lblPoweredBy.Visible = false;
            pbxPoweredByLogo.Visible = false;
        }

        public void RefreshStartScreenImages(StyleDefinition currentStyle, Option<StyleDefinition> parentStyle)
        {
            var Name = StringResources.GetString(564468611);
            Logger.TraceEnter(Name, default, new[] { nameof(currentStyle), nameof(parentStyle) }, new object[] { currentStyle, parentStyle });
            var sw_total = Stopwatch.GetTimestamp();
            try
            {
                StyleBrandingHelper.GetPoweredByLogo(currentStyle, parentStyle, PerfectItPoweredByImage)
                .Match(poweredByImage =>
                {
                    lblPoweredBy.Visible = true;
                    pbxPoweredByLogo.Visible = true;
                    pbxPoweredByLogo.Image = poweredByImage.Value.ToBitmap().Resize(pbxPoweredByLogo.Size);
                },
                () => SetImages());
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
            pbxPoweredByLogo = new PictureBox();
            lblPoweredBy = new TorvoTor.Controls.Label();
            ((ISupportInitialize)pbxPoweredByLogo).BeginInit();
            SuspendLayout();

            // pbxPoweredByLogo
            pbxPoweredByLogo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            pbxPoweredByLogo.Location = new Point(74, 28);
            pbxPoweredByLogo.Name = StringResources.GetString(564467789);
            pbxPoweredByLogo.Size = new Size(150, 40);
            pbxPoweredByLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            pbxPoweredByLogo.TabIndex = 15;
            pbxPoweredByLogo.TabStop = false;

            // lblPoweredBy
            lblPoweredBy.Anchor = AnchorStyles.Top;
            lblPoweredBy.AutoSize = true;
            lblPoweredBy.Location = new Point(113, 10);
            lblPoweredBy.Name = StringResources.GetString(564467762);
            lblPoweredBy.Size = new Size(69, 15);
            lblPoweredBy.TabIndex = 16;
            lblPoweredBy.Text = StringResources.GetString(564467737);

            // PoweredByPane
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(pbxPoweredByLogo);
            Controls.Add(lblPoweredBy);
            Font = new Font(StringResources.GetString(564397807), 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Margin = new Padding(2);
            Name = StringResources.GetString(564467720);
            Size = new Size(300, 90);
            ((ISupportInitialize)pbxPoweredByLogo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
