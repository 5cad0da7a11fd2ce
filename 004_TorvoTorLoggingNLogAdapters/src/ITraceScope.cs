using System;

namespace TorvoTor.Logging.NLog.Tracer.Annotations
{
    /// <summary>
    /// The trace of one method call: disposing it traces the leave, with the error recorded, if any.
    /// </summary>
    public interface ITraceScope : IDisposable
    {
        /// <summary>
        /// Records the exception the traced method ended with.
        /// </summary>
        void Error(Exception exception);
    }
}
