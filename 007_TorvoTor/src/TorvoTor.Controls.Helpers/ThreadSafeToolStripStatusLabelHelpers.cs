namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// Status-strip label changes made on the strip's own thread.
    /// </summary>
    public static class ThreadSafeToolStripStatusLabelHelpers
    {
    }
}
