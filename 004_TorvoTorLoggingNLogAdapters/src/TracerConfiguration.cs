namespace TorvoTor.Logging.NLog.Tracer
{
    /// <summary>
    /// The tracer's settings, shared by every <see cref="Adapters.LoggerAdapter"/>.
    /// </summary>
    public static class TracerConfiguration
    {
        /// <summary>
        /// The lowest level written; lower entries are dropped.
        /// </summary>
        public static TracerLevel Level { get; set; } = TracerLevel.Info;
    }
}
