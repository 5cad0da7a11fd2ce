using System.Windows.Forms;
using TorvoTor.Controls.WinForms;

namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// Message boxes and balloon tips of the add-in, shown over the window that asks for them.
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// Shows a message box owned by the window given (the caption is the product's name when
        /// empty) and returns the button the user chose.
        /// </summary>
        public static DialogResult ShowBox(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            if (owner is Control control && control.InvokeRequired)
                return (DialogResult)control.Invoke(new System.Func<DialogResult>(() => ShowBox(owner, text, caption, buttons, icon)));
            return FlexiMessageBox.Show(owner, text, caption, buttons, icon);
        }

        /// <summary>True for the answers that mean go ahead: Yes and OK.</summary>
        public static bool IsYesOrOK(this DialogResult result) =>
            result == DialogResult.Yes || result == DialogResult.OK;

        /// <summary>
        /// Shows a balloon tip at the middle-top of the control for the time given (ms).
        /// </summary>
        public static void ShowBalloon(Control anchor, string text, string title, int duration) =>
            ShowBalloon(anchor, text, title, anchor.Width / 2, 0, duration);

        /// <summary>
        /// Shows a balloon tip at the point (x, y) relative to the control for the time given (ms).
        /// </summary>
        public static void ShowBalloon(Control anchor, string text, string title, int x, int y, int duration)
        {
            if (anchor == null || anchor.IsDisposed)
                return;
            var tip = new ToolTip { IsBalloon = true, ToolTipTitle = title ?? string.Empty, UseFading = true, UseAnimation = true };
            tip.Show(text ?? string.Empty, anchor, x, y, duration);
            // The tip is disposed once its time is up.
            var timer = new Timer { Interval = System.Math.Max(duration, 1) + 500 };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                tip.Dispose();
            };
            timer.Start();
        }
    }
}
