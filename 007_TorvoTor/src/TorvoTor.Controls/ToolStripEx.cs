using System.Windows.Forms;
using TorvoTor.Controls.Utilities;

namespace TorvoTor.Controls
{
    /// <summary>
    /// A tool strip that knows the DPI of its window and scales its image size with it.
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
        private int _dpi = Utils.DPI;

        /// <summary>The DPI the strip is drawn at (96 = 100%).</summary>
        protected int dpi
        {
            get => _dpi;
            set
            {
                if (value <= 0 || value == _dpi)
                    return;
                _dpi = value;
                ImageScalingSize = new System.Drawing.Size(Utils.GetDPISize(16, value), Utils.GetDPISize(16, value));
                Invalidate();
            }
        }
    }
}
