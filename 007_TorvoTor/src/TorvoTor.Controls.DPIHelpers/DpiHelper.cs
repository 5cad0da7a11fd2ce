using System;
using System.Runtime.InteropServices;

namespace TorvoTor.Controls.DPIHelpers
{
    /// <summary>
    /// The thread DPI-awareness contexts of Windows 10 and the call that switches between them.
    /// </summary>
    public static class DpiHelper
    {
        public static readonly IntPtr DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE = new IntPtr(-3);

        [DllImport("user32.dll")]
        private static extern IntPtr SetThreadDpiAwarenessContext(IntPtr context);

        private static readonly bool CanSwitch = Type.GetType("Mono.Runtime") == null
                                                 && Environment.OSVersion.Platform == PlatformID.Win32NT
                                                 && Environment.OSVersion.Version >= new Version(6, 2);

        /// <summary>
        /// Sets the calling thread's DPI-awareness context and returns the one it had (zero when
        /// the system has no such contexts: then every window keeps the process's awareness).
        /// </summary>
        public static IntPtr SetThreadContext(IntPtr context)
        {
            if (!CanSwitch)
                return IntPtr.Zero;
            try
            {
                return SetThreadDpiAwarenessContext(context);
            }
            catch (EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }
    }
}
