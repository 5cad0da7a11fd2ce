/*
 * One queued callback for AsyncDispatcher: an optional name, the handler, the argument passed to
 * it, and the ID that the dispatcher's window message carries back to find it.
 */
using System;
using System.Diagnostics;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Utilities
{
    public class AsyncProc
    {
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(AsyncProc));

        #region Fields

        private string name;
        private AsyncHandler action;
        private object param;
        private int nID;

        #endregion Fields

        #region constructors

        /// <summary>
        /// Stores the values as given, with no checks.
        /// </summary>
        public AsyncProc(string name, AsyncHandler action, object param, int id)
        {
            logger.TraceEnter(new[] { "name", "action", "param", "id" }, new object[] { name, action, param, id });
            var t = Stopwatch.GetTimestamp();
            try
            {
                Name = name;
                ID = id;
                Action = action;
                Param = param;
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        #endregion constructors

        #region properties

        /// <summary>
        /// Only stored and exposed. The dispatcher never uses the name to look entries up.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            private set { this.name = value; }
        }
        /// <summary>
        /// Private setters mean only the constructor assigns these values, so an entry cannot
        /// change while it waits in the queue.
        /// </summary>
        public AsyncHandler Action
        {
            get { return this.action; }
            private set { this.action = value; }
        }
        public object Param
        {
            get { return this.param; }
            private set { this.param = value; }
        }
        /// <summary>
        /// Compared against the message's LParam in AsyncDispatcher.ExecuteAction to find this
        /// entry.
        /// </summary>
        public int ID
        {
            get  {  return this.nID;  }
            private set {  this.nID = value;   }
        }
        #endregion properties
    }
}
