/*
 * Runs a caller-supplied action while the WinForms wait cursor is shown, sets the cursor back to
 * the default afterwards whether the action succeeds or throws, and traces entry and exit with
 * Stopwatch timestamps. CursorWait runs the action on the calling thread, while CursorWaitAsync
 * hands it to the thread pool and awaits it. On failure, both log the exception with the timing
 * and rethrow it unchanged.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Helpers
{
    public static class AddinModuleFormExtension
    {
        private static LoggerAdapter _log = LogManagerAdapter.GetLogger(typeof(AddinModuleFormExtension)); 
        public static void CursorWait(this AddinModule addinModule, System.Action action)
        {
            _log.TraceEnter(addinModule, action);
            var timestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                action();
            }
            catch (System.Exception exception)
            {
                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), exception);
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached only when the action succeeds, after the finally block has already restored
            // the cursor.
            _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp());
        }
        
        public static async Task CursorWaitAsync(this AddinModule addinModule, System.Action action)
        {
            _log.TraceEnter(addinModule, action);
            var timestamp = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Task.Run moves the action off the calling thread; an exception it throws is
                // rethrown at this await and handled by the catch below.
                await Task.Run(action); // super important to try and get back onto a background thread
            }
            catch (System.Exception exception)
            {
                _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp(), exception);
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            _log.TraceLeave(timestamp, System.Diagnostics.Stopwatch.GetTimestamp());
        }
    }
}
