using System.Linq;

namespace TorvoTor.Logging.NLog.Tracer
{
    /// <summary>
    /// The parameters of a traced method call, as handed to <see cref="Adapters.LoggerAdapter.TraceEnter"/>.
    /// </summary>
    public class MethodTraceInfo
    {
        private object[] parameters = new object[0];

        /// <summary>
        /// Returns a copy that carries the given parameter values.
        /// </summary>
        public MethodTraceInfo WithParameters(params object[] values) => new MethodTraceInfo { parameters = values };

        public override string ToString() => "(" + string.Join(", ", parameters.Select(p => p?.ToString() ?? "null")) + ")";
    }
}
