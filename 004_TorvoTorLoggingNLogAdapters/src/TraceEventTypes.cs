namespace TorvoTor.Logging.NLog.Tracer.Enums
{
    /// <summary>
    /// The kind of a traced event.
    /// </summary>
    public enum TraceEventTypes
    {
        Verbose,
        Information
    }
}
