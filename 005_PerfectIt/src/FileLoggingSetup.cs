using PerfectIt;
using PerfectIt.Helpers;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog;

/// <summary>
/// Moves the given logger's output into a file logger writing to the debug file, and returns that
/// file's full path.
/// </summary>
internal static class FileLoggingSetup
{
    /// <summary>
    /// Dump routine output for everything in the log file
    /// </summary>
    internal static string CreateLogFile(ILoggerService logger)
    {
        string text = FileHelper.FullFilePath(SR.DebugFile);
        FileLoggerService fileLoggerService = new FileLoggerService(text);
        // Must run after the file logger exists, because the transfer targets that instance.
        logger.TransferTo(fileLoggerService);
        return text;
    }
}
