using System;
using TorvoTor.Logging.NLog.Tracer.Annotations;

namespace TorvoTor.Logging.NLog.Tracer.Adapters
{
    /// <summary>
    /// The forms the forms' tracing writes: <c>log.TraceMethod(nameof(x).NameValue(x))</c> and
    /// <c>scope.Failed(exception)</c>.
    /// </summary>
    public static class TraceValueExtensions
    {
        /// <summary>A traced argument as "name=value".</summary>
        public static string NameValue(this string name, object value) => name + "=" + (value ?? "null");

        /// <summary>Records on the scope the exception the traced method ended with.</summary>
        public static void Failed(this ITraceScope scope, Exception exception) => scope.Error(exception);
    }
}
