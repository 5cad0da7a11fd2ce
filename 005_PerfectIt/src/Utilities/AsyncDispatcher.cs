/*
 * Runs queued callbacks later on the thread that created a hidden native window, by posting a
 * private message to that window. PostCallback stores each callback as an AsyncProc under a rising
 * ID and posts that ID, either at once or after a delay from a background task. WndProc passes the
 * ID to ExecuteAction, which finds the entry, runs it and removes it. Force runs everything still
 * queued at once. Messages with the same number but a different WParam go to OnPostCommand. The
 * list and the ID counter are shared across threads and guarded by syncLock.
 */
using TorvoTor.Controls.Utilities;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PerfectIt.Utilities
{
    public class AsyncDispatcher
        :
        NativeWindow
    {
        private static readonly LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(AsyncDispatcher));

        #region Fields

        /// <summary>
        /// Captured right after CreateHandle. Worker tasks post to this field instead of reading
        /// the Handle property.
        /// </summary>
        private IntPtr hwnd;
        /// <summary>
        /// Pending callbacks. An entry leaves only after it has run, in ExecuteAction or in Force.
        /// </summary>
        private List<AsyncProc> actions;
        private uint wm_post_async;
        /// <summary>
        /// The WParam that marks a message as a queued callback. Any other WParam with the same
        /// message number goes to OnPostCommand.
        /// </summary>
        private uint nCallback;   
        /// <summary>
        /// The next callback ID. It starts at 1 and wraps back to 1 before reaching int.MaxValue.
        /// </summary>
        private int nID;
        private object syncLock;

        #endregion Fields

        #region constructors
        public AsyncDispatcher()
            :
            base()
        {
            logger.TraceEnter();
            CreateParams createParams;
            var t = Stopwatch.GetTimestamp();
            {
                hwnd = IntPtr.Zero;
                actions = null;
                wm_post_async = 0x04A0;
                nCallback = 0x0C00;
                nID = 1;
                syncLock = new object();
            }
            try
            {
                // An empty caption: Mono's window layer cannot create a window with none.
                createParams = new CreateParams { Caption = string.Empty };
                // The window belongs to the constructing thread, so callbacks run on that thread's
                // message loop.
                CreateHandle(createParams);
                hwnd = this.Handle;
                actions = new List<AsyncProc>();
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        #endregion constructors

        #region events

        /// <summary>
        /// Gets the WParam converted to int and the LParam unchanged.
        /// </summary>
        public event Action<int, IntPtr> OnPostCommand;

        #endregion events

        #region methods

        public void Dispose()
        {
            logger.TraceEnter();
            var t = Stopwatch.GetTimestamp();
            try
            {
                // Mono's window layer can't destroy a window that isn't a control's; there the
                // handle is only released, and the window goes with the process.
                if (Type.GetType("Mono.Runtime") != null)
                    ReleaseHandle();
                else
                    DestroyHandle();
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        /// <summary>
        /// Runs every queued callback at once, in the order queued, then removes them from the queue; a
        /// message arriving later for a run ID finds nothing.
        /// </summary>
        public void Force()
        {
            logger.TraceEnter();
            var t = Stopwatch.GetTimestamp();
            try
            {
                List<AsyncProc> pending;
                lock (syncLock)
                    pending = actions.ToList();
                foreach (var p in pending)
                {
                    if (p != null)
                        p.Action(p.Param);
                }
                // Removes only the entries that actually ran. Callbacks queued in the meantime,
                // including by the callbacks themselves, stay queued for their own messages.
                lock (syncLock)
                    actions.RemoveAll(x => pending.Contains(x));
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }

        /// <summary>
        /// If Force has already run the entry, or the ID is unknown, the message does nothing. The
        /// callback runs outside the lock, so other threads can queue work while it runs.
        /// </summary>
        private void ExecuteAction(int id)
        {
            var actionid = id;
            // Reads the list under syncLock, as PostCallback does.
            AsyncProc action;
            lock (syncLock)
                action = actions.FirstOrDefault(x => x.ID == actionid);
            if (action != null)
            {
                action.Action(action.Param);
                lock (syncLock)
                    actions.Remove(action);
            }
        }
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == wm_post_async)
            {
                if (m.WParam == (IntPtr)nCallback)
                    ExecuteAction(m.LParam.ToInt32());
                else
                {
                    if (OnPostCommand != null)
                        OnPostCommand(m.WParam.ToInt32(), m.LParam);
                }
            }
        }
        /// <summary>
        /// Same as the named overload with an empty name.
        /// </summary>
        public void PostCallback(AsyncHandler callback, object param, int delay)
        {
            logger.TraceEnter(new[] { "callback", "param", "delay" }, new object[] { callback, param, delay });
            var t = Stopwatch.GetTimestamp();
            try
            {
                PostCallback(string.Empty, callback, param, delay);
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        /// <summary>
        /// The entry is added under the lock before anything is posted, so a message never arrives
        /// ahead of its entry. Example: with nID 5 and delay 200, entry 5 is queued, a task sleeps
        /// 200 ms and then posts LParam 5, and nID is already 6 when this returns. With delay 0,
        /// the post happens here, synchronously.
        /// </summary>
        public void PostCallback(string name, AsyncHandler callback, object param, int delay)
        {
            logger.TraceEnter(new[] { "name", "callback", "param", "delay" }, new object[] { name, callback, param, delay });
            var t = Stopwatch.GetTimestamp();
            try
            {
                lock (syncLock)
                {
                    actions.Add(new AsyncProc(name, callback, param, nID));
                    // A local copy, so the delayed task posts this entry's ID even after nID has
                    // moved on.
                    var id = nID;
                    if (delay > 0)
                        System.Threading.Tasks.Task.Factory.StartNew(
                            () =>
                            {
                                Thread.Sleep(delay);
                                WinAPI.PostMessage(hwnd, wm_post_async, (IntPtr)nCallback, (IntPtr)id);
                            }
                        );
                    else
                        WinAPI.PostMessage(hwnd, wm_post_async, (IntPtr)nCallback, (IntPtr)nID);
                    // IDs run from 1 to int.MaxValue − 1, then start again at 1.
                    if (++nID >= int.MaxValue)
                        nID = 1;
                }
            }
            catch (Exception ex)
            {
                logger.TraceLeave(new[] { "error" }, new object[] { ex }, t);
                throw;
            }
            logger.TraceLeave(t);
        }
        #endregion methods
    }
}
