using System;

namespace TorvoTor.Controls.DPIHelpers
{
    /// <summary>
    /// Runs a block (a using scope) under a thread DPI-awareness context, and puts the previous
    /// context back when disposed.
    /// </summary>
    public sealed class DpiContextBlock : IDisposable
    {
        private IntPtr _previous;

        public DpiContextBlock(IntPtr context)
        {
            Context = context;
            _previous = DpiHelper.SetThreadContext(context);
        }

        /// <summary>The context the block runs under.</summary>
        public IntPtr Context { get; }

        public void Dispose()
        {
            if (_previous != IntPtr.Zero)
                DpiHelper.SetThreadContext(_previous);
            _previous = IntPtr.Zero;
        }
    }
}
