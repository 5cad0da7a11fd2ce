using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// Runs work under the wait cursor of a control.
    /// </summary>
    public static class FormExtension
    {
        /// <summary>
        /// Shows the wait cursor over the control while the action runs on the calling thread;
        /// the cursor is put back even when the action throws.
        /// </summary>
        public static void CursorWait(this Control control, Action action)
        {
            var old = control.Cursor;
            try
            {
                control.Cursor = Cursors.WaitCursor;
                Cursor.Current = Cursors.WaitCursor;
                action();
            }
            finally
            {
                control.Cursor = old;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the wait cursor over the control until the action (run on the calling thread,
        /// which for the add-in is the thread Word's objects live on) has finished.
        /// </summary>
        public static Task CursorWaitAsync(this Control control, Action action)
        {
            control.CursorWait(action);
            return Task.CompletedTask;
        }
    }
}
