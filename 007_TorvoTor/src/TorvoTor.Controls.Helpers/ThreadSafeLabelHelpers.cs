namespace TorvoTor.Controls.Helpers
{
    /// <summary>
    /// Label changes made on the label's own thread.
    /// </summary>
    public static class ThreadSafeLabelHelpers
    {
    }
}
