namespace TorvoTor.Logging
{
    /// <summary>
    /// Represents a logging service with the ability to log various events.
    /// </summary>
    public interface ILoggerService
    {
        /// <summary>
        /// Logs a critical event.
        /// </summary>
        /// <param name="data">
        /// The critical data to log.
        /// </param>
        void LogCritical(object data);

        /// <summary>
        /// Logs a critical event.
        /// </summary>
        /// <param name="category">
        /// The log category.
        /// </param>
        /// <param name="data">
        /// The critical data to log.
        /// </param>
        void LogCritical(string category, object data);

        /// <summary>
        /// Logs a debugging event.
        /// </summary>
        /// <param name="data">
        /// The debugging data to log.
        /// </param>
        void LogDebug(object data);

        /// <summary>
        /// Logs a debugging event.
        /// </summary>
        /// <param name="category">
        /// The log category.
        /// </param>
        /// <param name="data">
        /// The debugging data to log.
        /// </param>
        void LogDebug(string category, object data);

        /// <summary>
        /// Logs an error event.
        /// </summary>
        /// <param name="data">
        /// The error data to log.
        /// </param>
        void LogError(object data);

        /// <summary>
        /// Logs an error event.
        /// </summary>
        /// <param name="category">
        /// The log category.
        /// </param>
        /// <param name="data">
        /// The error data to log.
        /// </param>
        void LogError(string category, object data);

        /// <summary>
        /// Logs a fatal event.
        /// </summary>
        /// <param name="data">
        /// The fatal data to log.
        /// </param>
        void LogFatal(object data);
        
        /// <summary>
        /// Logs a fatal event.
        /// </summary>
        /// <param name="category">The log category</param>
        /// <param name="data">
        /// The fatal data to log.
        /// </param>
        void LogFatal(string category, object data);


        /// <summary>
        /// Logs an informational event.
        /// </summary>
        /// <param name="data">
        /// The informational data to log.
        /// </param>
        void LogInfo(object data);

        /// <summary>
        /// Logs an informational event.
        /// </summary>
        /// <param name="category">
        /// The log category.
        /// </param>
        /// <param name="data">
        /// The informational data to log.
        /// </param>
        void LogInfo(string category, object data);

        /// <summary>
        /// Logs a status event.
        /// </summary>
        /// <param name="data">The status data to log.</param>
        void LogStatus(object data);

        /// <summary>
        /// Logs a status event.
        /// </summary>
        /// <param name="category">
        /// The log category.
        /// </param>
        /// <param name="data">
        /// The status data to log.
        /// </param>
        void LogStatus(string category, object data);

        /// <summary>
        /// Logs a warning event.
        /// </summary>
        /// <param name="data">
        /// The warning data to log.
        /// </param>
        void LogWarning(object data);

        /// <summary>
        /// Logs a warning event.
        /// </summary>
        /// <param name="category">
        /// The log category.
        /// </param>
        /// <param name="data">
        /// The warning data to log.
        /// </param>
        void LogWarning(string category, object data);

        /// <summary>
        /// Transfers all current content of the log to another logger object.
        /// </summary>
        /// <param name="logger">
        /// The logger object to transfer to.
        /// </param>
        bool TransferTo(ILoggerService logger);

        /// <summary>
        /// Returns a textual representation of the log.
        /// </summary>
        /// <returns>The log text.</returns>
        string ToText();
    }
}
