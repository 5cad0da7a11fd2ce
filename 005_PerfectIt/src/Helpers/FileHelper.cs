namespace PerfectIt.Helpers
{
    using System;
    using System.IO;
    using TorvoTor.Logging.NLog.Tracer.Adapters;
    using PerfectIt.Configuration;

    /// <summary>
    /// Represents the file extensions.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// gets the logger
        /// </summary>
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(FileHelper));

        /// <summary>
        /// gets the full path of a file in Perfect It's local folder, creating the folder if needed.
        /// </summary>
        public static string FullFilePath(string fileName = "PiDatabase.txt")
        {
            logger.TraceEnter(new { fileName });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // The folder is created on demand so callers can open the returned path without
                // creating it themselves.
                if (!Directory.Exists(SingletonServices.LocalFolder))
                {
                    Directory.CreateDirectory(SingletonServices.LocalFolder);
                }

                // With the default name this gives the local folder joined with "PiDatabase.txt";
                // a rooted fileName would replace the folder part entirely.
                var result = Path.Combine(SingletonServices.LocalFolder, fileName);
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }

        /// <summary>
        /// ensures the filename is OK
        /// </summary>
        /// <param name="filename">the filename</param>
        /// <returns>the escape filename</returns>
        public static string EscapeFilename(this string filename)
        {
            logger.TraceEnter(new { filename });
            var stopwatch = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                // Only colons are replaced, so "a:b:c" becomes "a_b_c"; other characters invalid
                // in file names pass through unchanged.
                var result = filename.Replace(":", "_");

                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { result });
                return result;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(null, System.Diagnostics.Stopwatch.GetTimestamp() - stopwatch, new { ex });
                throw;
            }
        }
    }
}
