using System;
using System.Windows.Forms;

namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// Changes to controls made on the thread that owns them, whichever thread calls.
    /// </summary>
    public static class ThreadSafeHelpers
    {
        /// <summary>
        /// Runs the action on the control's thread: at once when already there (or when the
        /// control has no window yet), else through Invoke.
        /// </summary>
        public static void InvokeOnControl(Control owner, Action action)
        {
            if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
                owner.Invoke(action);
            else
                action();
        }

        /// <summary>Enables or disables a menu item of the owner's menus.</summary>
        public static void SetMenuItemEnabled(Control owner, ToolStripItem item, bool enabled)
        {
            if (item == null)
                return;
            InvokeOnControl(owner, () => item.Enabled = enabled);
        }
    }
}
