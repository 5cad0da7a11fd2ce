using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// Handler of a <see cref="CustomHook"/>: gets the hook code and a pointer to the message
    /// (a <see cref="WinAPI.CWPSTRUCT"/> for hook type 4) and returns the hook result.
    /// </summary>
    public delegate int CustomHookHandler(IntPtr code, IntPtr lParam, ref bool handled);

    /// <summary>
    /// A window-message hook on this thread. Each message dispatched to a window of the
    /// application is handed to <see cref="OnCallback"/> as a CWPSTRUCT, watched and never
    /// changed. It listens through Windows Forms' message filter, so it runs without user32.
    /// </summary>
    public class CustomHook : IMessageFilter, IDisposable
    {
        private bool _installed;

        /// <summary>The kind of hook (4 = WH_CALLWNDPROC).</summary>
        public int HookType { get; }

        /// <summary>Raised for each message.</summary>
        public event CustomHookHandler OnCallback;

        public CustomHook(int hookType)
        {
            HookType = hookType;
            Application.AddMessageFilter(this);
            _installed = true;
        }

        /// <summary>Hands the message to the handlers; the message always goes on unchanged.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            var handler = OnCallback;
            if (handler == null)
                return false;
            var info = new WinAPI.CWPSTRUCT { hWnd = m.HWnd, message = m.Msg, wParam = m.WParam, lParam = m.LParam };
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinAPI.CWPSTRUCT)));
            try
            {
                Marshal.StructureToPtr(info, ptr, false);
                bool handled = false;
                handler(IntPtr.Zero, ptr, ref handled);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return false;
        }

        public void Dispose()
        {
            if (_installed)
            {
                Application.RemoveMessageFilter(this);
                _installed = false;
            }
        }
    }
}
