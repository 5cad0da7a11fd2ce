namespace TorvoTor.Logging.NLog.Tracer
{
    /// <summary>
    /// How much the tracer writes: everything, information and errors, or errors only.
    /// </summary>
    public enum TracerLevel
    {
        Verbose = 1,
        Info = 2,
        Error = 3
    }
}
