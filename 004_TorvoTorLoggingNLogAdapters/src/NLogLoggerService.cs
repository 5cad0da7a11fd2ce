using System;
using System.Linq;
using global::NLog;
using global::NLog.Config;
using global::NLog.Targets;

namespace TorvoTor.Logging.NLog
{
    /// <summary>
    /// An <see cref="ILoggerService"/> over a private NLog factory whose one target is chosen by
    /// the derived class. Entries are written as "{category} - &lt;Level&gt; - timestamp - message",
    /// the form <see cref="LogItem.Parse"/> reads back; critical entries are marked &lt;CRITICAL&gt;,
    /// the mark the error form looks for to show the latest error.
    /// </summary>
    public abstract class NLogLoggerService : ILoggerService
    {
        private const string Layout = "{${logger}} - <${event-properties:mark}> - ${date:format=yyyy-MM-dd HH\\:mm\\:ss} - ${message}";
        private const string DefaultCategory = "General";
        private const string CriticalMark = "CRITICAL";
        private readonly LogFactory factory;

        protected NLogLoggerService(TargetWithLayout target)
        {
            target.Layout = Layout;
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target, "*");
            factory = new LogFactory { Configuration = config };
        }

        public void LogCritical(object data) => LogCritical(DefaultCategory, data);
        public void LogCritical(string category, object data) => Write(category, LogLevel.Fatal, data, CriticalMark);
        public void LogDebug(object data) => LogDebug(DefaultCategory, data);
        public void LogDebug(string category, object data) => Write(category, LogLevel.Debug, data);
        public void LogError(object data) => LogError(DefaultCategory, data);
        public void LogError(string category, object data) => Write(category, LogLevel.Error, data);
        public void LogFatal(object data) => LogFatal(DefaultCategory, data);
        public void LogFatal(string category, object data) => Write(category, LogLevel.Fatal, data);
        public void LogInfo(object data) => LogInfo(DefaultCategory, data);
        public void LogInfo(string category, object data) => Write(category, LogLevel.Info, data);
        public void LogStatus(object data) => LogStatus(DefaultCategory, data);
        public void LogStatus(string category, object data) => Write(category, LogLevel.Info, data);
        public void LogWarning(object data) => LogWarning(DefaultCategory, data);
        public void LogWarning(string category, object data) => Write(category, LogLevel.Warn, data);

        /// <summary>
        /// Writes every entry logged here into the other logger, under its category and level.
        /// </summary>
        public bool TransferTo(ILoggerService logger)
        {
            if (logger == null || ReferenceEquals(logger, this))
            {
                return false;
            }

            foreach (var item in Lines().Select(LogItem.Parse).Where(i => i.Timestamp != DateTime.MinValue))
            {
                var category = string.IsNullOrEmpty(item.Category) ? DefaultCategory : item.Category;
                switch (item.Level)
                {
                    case CriticalMark: logger.LogCritical(category, item.Message); break;
                    case "Fatal": logger.LogFatal(category, item.Message); break;
                    case "Error": logger.LogError(category, item.Message); break;
                    case "Warn": logger.LogWarning(category, item.Message); break;
                    case "Debug":
                    case "Trace": logger.LogDebug(category, item.Message); break;
                    default: logger.LogInfo(category, item.Message); break;
                }
            }

            return true;
        }

        public string ToText() => string.Join(Environment.NewLine, Lines());

        /// <summary>
        /// The entries written so far, one line each.
        /// </summary>
        protected abstract string[] Lines();

        protected void Flush() => factory.Flush();

        private void Write(string category, LogLevel level, object data, string mark = null)
        {
            var entry = new LogEventInfo(level, category ?? DefaultCategory, data?.ToString() ?? string.Empty);
            entry.Properties["mark"] = mark ?? level.Name;
            factory.GetLogger(entry.LoggerName).Log(entry);
        }
    }
}
