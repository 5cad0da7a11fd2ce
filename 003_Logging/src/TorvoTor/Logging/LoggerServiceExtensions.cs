namespace TorvoTor.Logging
{
    /// <summary>
    /// Logging of what the user did.
    /// </summary>
    public static class LoggerServiceExtensions
    {
        /// <summary>
        /// Logs a user action with its details, under the action's name as the category.
        /// </summary>
        public static void LogUserActionDetails(this ILoggerService logger, LoggingEvents action, string details) =>
            logger.LogInfo(action.ToString(), details);
    }
}
