using System;
using TorvoTor.Logging.NLog.Tracer.Annotations;

namespace TorvoTor.Logging.NLog.Tracer
{
    /// <summary>
    /// The leave form the preferences code writes inside a traced scope:
    /// <c>t.TraceLeave(startTimestamp, value)</c>.
    /// </summary>
    public static class TraceScopeExtensions
    {
        /// <summary>
        /// Marks the end of the traced method. The scope traces the leave itself when it is
        /// disposed; an exception given as the value is recorded on the scope so the leave is
        /// traced as an error.
        /// </summary>
        public static void TraceLeave(this ITraceScope scope, long startTimestamp, object returnValue = null)
        {
            if (returnValue is Exception exception)
            {
                scope.Error(exception);
            }
        }
    }
}
