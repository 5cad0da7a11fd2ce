/*
 * Writes entries through the memory and file loggers, reads their text back line by line with
 * LogItem.Parse, and checks category, level, message and a recent timestamp; parse edge cases and
 * copying between loggers are covered too.
 */
using System;
using System.IO;
using System.Linq;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog;
using Xunit;

namespace Tests.Shared
{
    public class LoggingTests
    {
        /// <summary>
        /// One entry per line; empty lines are dropped.
        /// </summary>
        private static LogItem[] Items(string text) =>
            text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(LogItem.Parse).ToArray();

        private static void AssertItem(LogItem item, string category, string level, string message)
        {
            Assert.Equal(category, item.Category);
            Assert.Equal(level, item.Level);
            Assert.Equal(message, item.Message);
            // The entries were just written, so each timestamp must be within five minutes of now.
            Assert.True(DateTime.Now - item.Timestamp < TimeSpan.FromMinutes(5));
        }

        [Fact]
        public void MemoryLogTextParsesBackToItsEntries()
        {
            var log = new MemoryLoggerService();
            // A message containing the ' - ' separator must still parse back whole.
            log.LogWarning("Checks", "one - two");
            // Without a category, status goes to General at Info level.
            log.LogStatus("busy");
            // A non-string message is written as its text, at level CRITICAL.
            log.LogCritical("Licence", 42);

            var items = Items(log.ToText());
            Assert.Equal(3, items.Length);
            AssertItem(items[0], "Checks", "Warn", "one - two");
            AssertItem(items[1], "General", "Info", "busy");
            AssertItem(items[2], "Licence", "CRITICAL", "42");
        }

        [Fact]
        public void LogItemParseReadsLinesWithAndWithoutCategory()
        {
            // A line without a braced category parses with an empty Category.
            var plain = LogItem.Parse("<Info> - 2020-01-02 03:04:05 - hello");
            Assert.Equal("", plain.Category);
            Assert.Equal("Info", plain.Level);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), plain.Timestamp);
            Assert.Equal("hello", plain.Message);
            // Too few parts give DateTime.MinValue rather than an error, while a malformed date
            // throws.
            Assert.Equal(DateTime.MinValue, LogItem.Parse("too - short").Timestamp);
            Assert.Throws<FormatException>(() => LogItem.Parse("<Info> - not a date - hello"));
        }

        [Fact]
        public void TransferCopiesEntriesIntoAFileLog()
        {
            var path = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                var memory = new MemoryLoggerService();
                memory.LogError("Run", "failed");
                memory.LogDebug("Run", "detail");
                var file = new FileLoggerService(path);

                // Transfer to itself or to null is refused with false; a real target receives both
                // entries in order.
                Assert.False(memory.TransferTo(memory));
                Assert.False(memory.TransferTo(null));
                Assert.True(memory.TransferTo(file));

                var items = Items(file.ToText());
                Assert.Equal(2, items.Length);
                AssertItem(items[0], "Run", "Error", "failed");
                AssertItem(items[1], "Run", "Debug", "detail");
                // Lines in the file start with the braced category, then the level in angle
                // brackets.
                Assert.Contains("{Run} - <Error> - ", File.ReadAllText(path));
            }
            finally
            {
                // The temp file is removed even when an assert fails.
                File.Delete(path);
            }
        }
    }
}
