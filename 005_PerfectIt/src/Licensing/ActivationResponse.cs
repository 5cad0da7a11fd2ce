/*
 * Status text from the activation reply; the caller treats only "SUCCESS" as activated.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Licensing
{
    public class ActivationResponse
    {
        private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(ActivationResponse));

        public string Status { get; set; }
    }
}
