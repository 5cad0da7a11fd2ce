using global::NLog.Targets;

namespace TorvoTor.Logging.NLog
{
    /// <summary>
    /// Keeps the log of a run in memory, for the error report and for transfer to a file log.
    /// </summary>
    public class MemoryLoggerService : NLogLoggerService
    {
        private readonly MemoryTarget target;

        public MemoryLoggerService() : this(new MemoryTarget("memory"))
        {
        }

        private MemoryLoggerService(MemoryTarget target) : base(target)
        {
            this.target = target;
        }

        protected override string[] Lines()
        {
            lock (target.Logs)
            {
                return new System.Collections.Generic.List<string>(target.Logs).ToArray();
            }
        }
    }
}
