/*
 * Opens a target through the operating system shell and reports the outcome as an Either instead
 * of letting it escape. One Win32Exception error code shows a warning box owned by the given
 * control and still counts as success. Any other exception becomes the Left value, and entry and
 * exit are traced with timing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using LanguageExt;
using Failure = TorvoTor.DataTypes.Failure;

namespace PerfectIt.Services
{
    public static class InternetBrowserService
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(InternetBrowserService)); //secureHint

        public static Either<Exception, Unit> Browse(Control owner, string target, string noBrowserMessage)
        {
            Logger.TraceEnter($@"Function_['{nameof(Browse)}'_Begin]", null, new[] { nameof(owner), nameof(target), nameof(noBrowserMessage) }, owner, target, noBrowserMessage); //secureHint
            var ____eetlocal_diagnosticsStopwatchTimestamp = Stopwatch.GetTimestamp();
            try
            {
                Either<Exception, Unit> ____eetlocal_returnValue;
                try
                {
                    // Process.Start with a single string hands the target to the shell, so a link
                    // opens in whatever handler is registered for it.
                    Process.Start(target);
	                ____eetlocal_returnValue = Unit.Default;
                }
                catch(Win32Exception ex)
                {
                    // Only this ErrorCode shows noBrowserMessage; any other Win32Exception is
                    // dropped without a message, and both cases return Unit.
                    if (ex.ErrorCode == -2147467259) 
                    {
	                    DialogHelper.ShowBox(owner, noBrowserMessage, string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
	                ____eetlocal_returnValue = Unit.Default;
                }
                catch (Exception ex)
                {
	                // Failures other than Win32Exception are returned, not thrown, so callers must
	                // inspect the Left side.
	                ____eetlocal_returnValue = ex;
                }
                Logger.TraceLeave($@"Function_['{nameof(Browse)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, ____eetlocal_returnValue); //secureHint
	            return ____eetlocal_returnValue;
            }
            catch (System.Exception ____eetlocal_exception)
            {
                Logger.TraceLeave($@"Function_['{nameof(Browse)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(____eetlocal_exception) }, ____eetlocal_exception); //secureHint
                // Only exceptions raised outside the inner handlers, such as in tracing itself,
                // reach here; they are logged and rethrown unchanged.
                throw;
            }
        }
    }
}
