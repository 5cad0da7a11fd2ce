using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// DPI and control-tree helpers of the controls library.
    /// </summary>
    public static class Utils
    {
        private static int _dpi;

        /// <summary>
        /// The screen's DPI (96 = 100%), read once from a screen graphics context.
        /// </summary>
        public static int DPI
        {
            get
            {
                if (_dpi == 0)
                {
                    try
                    {
                        using (var bitmap = new Bitmap(1, 1))
                        using (var g = Graphics.FromImage(bitmap))
                            _dpi = (int)Math.Round(g.DpiX);
                    }
                    catch (Exception)
                    {
                        _dpi = 96;
                    }
                    if (_dpi <= 0)
                        _dpi = 96;
                }
                return _dpi;
            }
        }

        /// <summary>
        /// A size given at 96 dpi scaled to the DPI given (the screen's when omitted), rounded to
        /// the nearest pixel.
        /// </summary>
        public static int GetDPISize(int size, int dpi = 0)
        {
            if (dpi <= 0)
                dpi = DPI;
            return (int)Math.Round(size * dpi / 96.0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Calls the action for the control and, depth first, for each of its descendants; where
        /// the action returns false the children of that control are skipped.
        /// </summary>
        public static void EnumControls(Control control, Func<Control, bool> action)
        {
            if (control == null)
                return;
            if (!action(control))
                return;
            foreach (Control child in control.Controls)
                EnumControls(child, action);
        }

        /// <summary>
        /// The descent of the font (the part below the base line) in pixels at the DPI given.
        /// </summary>
        public static float GetDescent(Font font, int dpi = 0)
        {
            if (dpi <= 0)
                dpi = DPI;
            var family = font.FontFamily;
            int descent = family.GetCellDescent(font.Style);
            int em = family.GetEmHeight(font.Style);
            return font.SizeInPoints * descent / em * dpi / 72f;
        }
    }
}
