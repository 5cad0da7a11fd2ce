namespace PerfectIt.Utilities
{
    /// <summary>
    /// A callback the <see cref="AsyncDispatcher"/> runs later on the window's thread, with the
    /// argument it was posted with.
    /// </summary>
    public delegate void AsyncHandler(object param);
}
