using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorvoTor.Controls.Utilities
{
    /// <summary>
    /// The window functions the add-in needs. On Windows they call user32; where there is no
    /// user32 (Mono) they do the same job through Windows Forms' own window layer, so a call never
    /// fails for want of the DLL.
    /// </summary>
    public static class WinAPI
    {
        /// <summary>A window rectangle in screen coordinates.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(Rectangle r)
            {
                Left = r.Left;
                Top = r.Top;
                Right = r.Right;
                Bottom = r.Bottom;
            }
        }

        /// <summary>The message a WH_CALLWNDPROC hook is given.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CWPSTRUCT
        {
            public IntPtr lParam;
            public IntPtr wParam;
            public int message;
            public IntPtr hWnd;
        }

        private static readonly bool HasUser32 = Type.GetType("Mono.Runtime") == null
                                                 && Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>Windows Forms' own window layer (Mono), reached by reflection.</summary>
        private static readonly Type XplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");

        private static object CallXplat(string name, Type[] types, params object[] args)
        {
            var method = XplatUI?.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
            return method?.Invoke(null, args);
        }

        private static class User32
        {
            [DllImport("user32.dll")] public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
            [DllImport("user32.dll")] public static extern IntPtr GetActiveWindow();
            [DllImport("user32.dll")] public static extern IntPtr GetForegroundWindow();
            [DllImport("user32.dll")] public static extern bool EnableWindow(IntPtr hWnd, bool enable);
            [DllImport("user32.dll")] public static extern IntPtr GetFocus();
            [DllImport("user32.dll")] public static extern IntPtr GetDesktopWindow();
            [DllImport("user32.dll")] public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);
            [DllImport("user32.dll", CharSet = CharSet.Unicode)] public static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder name, int max);
            [DllImport("user32.dll", CharSet = CharSet.Unicode)] public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr after, string className, string caption);
        }

        /// <summary>
        /// Puts a message in the queue of the window's thread; the window's WndProc gets it later.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            if (hWnd == IntPtr.Zero)
                return false;
            if (HasUser32)
                return User32.PostMessage(hWnd, msg, wParam, lParam);

            var msgType = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            var result = CallXplat("PostMessage", new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) },
                hWnd, Enum.ToObject(msgType, (int)msg), wParam, lParam);
            return result is bool ok && ok;
        }

        /// <summary>The handle of the active top-level window of this application.</summary>
        public static IntPtr GetActiveWindow()
        {
            if (HasUser32)
                return User32.GetActiveWindow();
            var form = ActiveOrFirstForm();
            return form != null && form.IsHandleCreated ? form.Handle : IntPtr.Zero;
        }

        /// <summary>
        /// The handle of the active top-level window when its window class is the one named (on
        /// Windows), else zero. Without window classes the active form of this application is
        /// the host's window.
        /// </summary>
        public static IntPtr GetActiveWindow(string className)
        {
            if (HasUser32)
            {
                var handle = User32.GetForegroundWindow();
                return GetClassName(handle) == className ? handle : IntPtr.Zero;
            }
            return GetActiveWindow();
        }

        /// <summary>The top-level window that owns the add-in's dialogs.</summary>
        public static IWin32Window GetOwnerWindow()
        {
            var handle = GetActiveWindow();
            if (handle == IntPtr.Zero)
                return null;
            return Control.FromHandle(handle) ?? (IWin32Window)new WindowHandle(handle);
        }

        /// <summary>Enables or disables mouse and keyboard input to the window.</summary>
        public static bool EnableWindow(IntPtr hWnd, bool enable)
        {
            if (HasUser32)
                return User32.EnableWindow(hWnd, enable);
            var control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            bool wasDisabled = !control.Enabled;
            control.Enabled = enable;
            return wasDisabled;
        }

        /// <summary>The handle of the control that has the keyboard focus.</summary>
        public static IntPtr GetFocus()
        {
            if (HasUser32)
                return User32.GetFocus();
            foreach (Form form in Application.OpenForms)
            {
                var focused = FindFocused(form);
                if (focused != null)
                    return focused.Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>The desktop window, the parent of all top-level windows.</summary>
        public static IntPtr GetDesktopWindow() => HasUser32 ? User32.GetDesktopWindow() : IntPtr.Zero;

        /// <summary>The window's bounds in screen coordinates.</summary>
        public static bool GetWindowRect(IntPtr hWnd, out RECT rect)
        {
            if (HasUser32)
                return User32.GetWindowRect(hWnd, out rect);
            var control = Control.FromHandle(hWnd);
            if (control == null)
            {
                rect = new RECT(Screen.PrimaryScreen.WorkingArea);
                return false;
            }
            rect = new RECT(control.Parent == null ? control.Bounds : control.RectangleToScreen(control.ClientRectangle));
            return true;
        }

        /// <summary>
        /// The window's class name; without window classes, the name of the control's type.
        /// </summary>
        public static string GetClassName(IntPtr hWnd)
        {
            if (HasUser32)
            {
                var sb = new System.Text.StringBuilder(256);
                User32.GetClassName(hWnd, sb, sb.Capacity);
                return sb.ToString();
            }
            return Control.FromHandle(hWnd)?.GetType().Name ?? string.Empty;
        }

        /// <summary>
        /// The handle of a top-level window of this process with the caption given (and, on
        /// Windows, the class given), or zero.
        /// </summary>
        public static IntPtr FindMainWindowInProcess(IntPtr parent, string caption, string className, bool partialCaption)
        {
            if (HasUser32)
            {
                var pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                IntPtr after = IntPtr.Zero;
                while ((after = User32.FindWindowEx(parent, after, className, null)) != IntPtr.Zero)
                {
                    var form = Control.FromHandle(after);
                    var text = form?.Text;
                    if (text == null || (partialCaption ? text.Contains(caption) : text == caption))
                        return after;
                }
                return IntPtr.Zero;
            }
            foreach (Form form in Application.OpenForms)
            {
                var text = form.Text ?? string.Empty;
                if (partialCaption ? text.Contains(caption ?? string.Empty) : text == caption)
                    return form.Handle;
            }
            return IntPtr.Zero;
        }

        private static Form ActiveOrFirstForm()
        {
            var form = Form.ActiveForm;
            if (form == null && Application.OpenForms.Count > 0)
                form = Application.OpenForms[0];
            return form;
        }

        private static Control FindFocused(Control control)
        {
            if (control.Focused)
                return control;
            if (!control.ContainsFocus)
                return null;
            foreach (Control child in control.Controls)
            {
                var found = FindFocused(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>A bare window handle as an owner for dialogs.</summary>
        private sealed class WindowHandle : IWin32Window
        {
            public WindowHandle(IntPtr handle) => Handle = handle;
            public IntPtr Handle { get; }
        }
    }
}
