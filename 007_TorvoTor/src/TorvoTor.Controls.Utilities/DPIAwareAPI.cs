using System;
using System.Windows.Forms;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// Per-window DPI, read through the window's own graphics context (works with and without
    /// user32).
    /// </summary>
    public static class DPIAwareAPI
    {
        /// <summary>The DPI of the window (96 = 100%); the screen's DPI when it cannot be read.</summary>
        public static int GetDpiForWindow(IntPtr hWnd)
        {
            var control = Control.FromHandle(hWnd);
            if (control == null)
                return Utils.DPI;
            try
            {
                using (var g = control.CreateGraphics())
                    return g.DpiX > 0 ? (int)Math.Round(g.DpiX) : Utils.DPI;
            }
            catch (Exception)
            {
                return Utils.DPI;
            }
        }
    }
}
