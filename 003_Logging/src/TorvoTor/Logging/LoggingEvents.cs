namespace TorvoTor.Logging
{
    /// <summary>
    /// The user actions the add-in logs the details of.
    /// </summary>
    public enum LoggingEvents
    {
        ChangedTaskFilter
    }
}
