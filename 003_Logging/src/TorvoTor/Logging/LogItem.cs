using System;
using System.Linq;

namespace TorvoTor.Logging
{
    /// <summary>
    /// Represents a single logging entry.
    /// </summary>
    public struct LogItem
    {
        /// <summary>
        /// Gets the category the log message belongs to.
        /// </summary>
        public string Category { get; }

        /// <summary>
        /// Gets the display name for the level of the log message.
        /// </summary>
        public string Level { get; }

        /// <summary>
        /// Gets the date and time the log message was recorded.
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// Gets the text of the log message.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogItem"/> structure.
        /// </summary>
        /// <param name="category">The log category</param>
        /// <param name="level">The display name for the level of the log message</param>
        /// <param name="timestamp">The date and time the message was recorded</param>
        /// <param name="message">The text for the log message</param>
        public LogItem(string category, string level, DateTime timestamp, string message)
        {
            Category = category;
            Level = level;
            Timestamp = timestamp;
            Message = message;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogItem"/> structure.
        /// </summary>
        /// <param name="level">The display name for the level of the log message</param>
        /// <param name="timestamp">The date and time the message was recorded</param>
        /// <param name="message">The text for the log message</param>
        public LogItem(string level, DateTime timestamp, string message) : this(string.Empty, level, timestamp, message)
        {
        }

        /// <summary>
        /// Creates a new <see cref="LogItem"/> from a log line of text.
        /// </summary>
        /// <param name="logLine">The log line to parse</param>
        /// <returns>A new <see cref="LogItem"/> instance</returns>
        public static LogItem Parse(string logLine)
        {
            // Splitting on " - " means a message that itself contains " - " yields extra pieces;
            // the join below puts them back together, so a line like "<Info> - 2020-01-01 - a - b"
            // gives message "a - b".
            string[] logArray = logLine.Split(new[]{" - "}, StringSplitOptions.None);

            if (logArray.Length < 3)
            {
                // Fewer than three pieces cannot hold level, timestamp and message, so an empty
                // entry with DateTime.MinValue is returned instead of throwing.
                return new LogItem(string.Empty, DateTime.MinValue, string.Empty);
            }

            // A line with four or more pieces is read as having a category first only when the
            // first piece is a braced category; otherwise extra pieces belong to the message.
            var hasCategory = logArray.Length > 3 && logArray[0].TrimStart().StartsWith("{") ? 1 : 0; 

            var category = hasCategory > 0 ? logArray[0]?.Trim().Trim('{', '}') : string.Empty;
            
            var level = logArray[0 + hasCategory]?.Trim().Trim('<', '>');
            
            // DateTime.Parse throws a FormatException on text it cannot read, so a malformed
            // timestamp is not absorbed like a short line is.
            var timestamp = DateTime.Parse(logArray[1 + hasCategory]?.Trim());

            // Skip starts after the level and timestamp, and one more piece when a category is
            // present.
            var message = string.Join(" - ", logArray.Skip(2+ hasCategory).ToArray())
                .Trim();
            
            return new LogItem(category, level, timestamp, message);
        }
    }
}
