namespace TorvoTor.Logging.NLog.Tracer.Enums
{
    /// <summary>
    /// The area of the add-in a traced method belongs to.
    /// </summary>
    public enum Category
    {
        UI,
        Options,
        Licensing,
        Adjustments
    }
}
