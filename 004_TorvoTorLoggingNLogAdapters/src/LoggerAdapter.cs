using System;
using System.Linq;
using TorvoTor.Logging.NLog.Tracer.Annotations;
using TorvoTor.Logging.NLog.Tracer.Enums;

namespace TorvoTor.Logging.NLog.Tracer.Adapters
{
    /// <summary>
    /// Writes the trace entries of one type (method enter and leave with their values) to the NLog
    /// logger named after that type, at the level <see cref="TracerConfiguration.Level"/> allows.
    /// </summary>
    public class LoggerAdapter
    {
        private readonly global::NLog.Logger logger;

        public LoggerAdapter(Type type)
        {
            logger = global::NLog.LogManager.GetLogger(type.FullName);
        }

        /// <summary>
        /// Traces the entry into a method with the values given, and returns a scope that traces
        /// the leave when disposed.
        /// </summary>
        public ITraceScope TraceEnter(params object[] values)
        {
            Write(TracerLevel.Verbose, "Enter", values);
            return new TraceScope(this, TracerLevel.Verbose);
        }

        /// <summary>
        /// Traces the leave of a method with its return value or exception.
        /// </summary>
        public void TraceLeave(object returnValue = null, Exception exception = null)
        {
            Write(exception == null ? TracerLevel.Verbose : TracerLevel.Error, "Leave", returnValue, exception);
        }

        /// <summary>
        /// Traces the leave of a method with the values given (name, timestamps, names and values).
        /// </summary>
        public void TraceLeave(params object[] values)
        {
            Write(values.OfType<Exception>().Any() ? TracerLevel.Error : TracerLevel.Verbose, "Leave", values);
        }

        /// <summary>
        /// Traces a whole method: the entry now, the leave when the scope is disposed.
        /// </summary>
        public ITraceScope TraceMethod(params object[] values) => TraceEnter(values);

        /// <summary>
        /// Traces a whole method under a category, at the level the event type gives.
        /// </summary>
        public ITraceScope TraceMethodParams(Category category, TraceEventTypes eventType, params object[] values)
        {
            var level = eventType == TraceEventTypes.Information ? TracerLevel.Info : TracerLevel.Verbose;
            Write(level, "Enter " + category, values);
            return new TraceScope(this, level);
        }

        /// <summary>
        /// Traces an error with the values given.
        /// </summary>
        public void TraceError(object values) => Write(TracerLevel.Error, "Error", values);

        /// <summary>
        /// Traces entry into a block tagged for filtering, and its leave when the scope is disposed.
        /// </summary>
        public ITraceScope Enter(params object[] values) => TraceEnter(values);

        /// <summary>
        /// Logs an exception under a tag.
        /// </summary>
        public void Error(object tag, Exception exception) => Write(TracerLevel.Error, tag?.ToString(), exception);

        /// <summary>
        /// Logs a message at information level.
        /// </summary>
        public void Info(string message) => Write(TracerLevel.Info, message);

        /// <summary>
        /// Logs an error message.
        /// </summary>
        public void Error(string message) => Write(TracerLevel.Error, message);

        /// <summary>
        /// Logs an error the add-in can't go on from.
        /// </summary>
        public void Fatal(string message) => Write(TracerLevel.Error, "Fatal " + message);

        private void Write(TracerLevel level, string what, params object[] values)
        {
            if (level < TracerConfiguration.Level)
            {
                return;
            }

            var text = what + " " + string.Join(", ", (values ?? new object[0]).Select(Describe));
            var nlogLevel = level == TracerLevel.Error ? global::NLog.LogLevel.Error
                : level == TracerLevel.Info ? global::NLog.LogLevel.Info
                : global::NLog.LogLevel.Trace;
            logger.Log(nlogLevel, text);
        }

        private static string Describe(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return text;
                case System.Collections.IEnumerable items:
                    return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
                default:
                    return value.ToString();
            }
        }

        private sealed class TraceScope : ITraceScope
        {
            private readonly LoggerAdapter owner;
            private readonly TracerLevel level;
            private readonly long start = System.Diagnostics.Stopwatch.GetTimestamp();
            private Exception error;

            public TraceScope(LoggerAdapter owner, TracerLevel level)
            {
                this.owner = owner;
                this.level = level;
            }

            public void Error(Exception exception)
            {
                error = exception;
            }

            public void Dispose()
            {
                var ticks = System.Diagnostics.Stopwatch.GetTimestamp() - start;
                owner.Write(error == null ? level : TracerLevel.Error, "Leave", ticks, error);
            }
        }
    }
}
