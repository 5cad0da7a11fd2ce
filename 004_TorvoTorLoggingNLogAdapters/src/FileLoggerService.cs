/*
 * Writes log entries through an NLog file target that does not keep the file open, and gives back
 * everything written so far as the file's lines.
 */
using System.IO;
using global::NLog.Targets;

namespace TorvoTor.Logging.NLog
{
    /// <summary>
    /// Appends the log to a file.
    /// </summary>
    public class FileLoggerService : NLogLoggerService
    {
        private readonly string path;

        public FileLoggerService(string path) : base(new FileTarget("file") { FileName = path, KeepFileOpen = false })
        {
            this.path = path;
        }

        protected override string[] Lines()
        {
            // Flush comes before the read so the lines include what was just logged; a file that
            // does not exist yet gives an empty array.
            Flush();
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }
    }
}
