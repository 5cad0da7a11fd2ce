/*
 * Runs caller-supplied work inside try/catch so that failures come back as an Either holding a
 * Failure rather than as exceptions, and reports errors to the user. Every TryDispatcherInvoke and
 * TryTaskRun overload funnels into a matching TryRunProcess, which runs the work directly, through
 * a WPF Dispatcher, or on the thread pool, and calls the supplied handler with the exception
 * before building the Failure. The Exception overload of ShowErrorForm screens out known
 * conditions with a message box, logs an info block from BuildErrorInfo, and then passes the
 * logger's text to the string overload. That overload trims the log to its last critical entry.
 * Depending on Settings.Default.MultiDoc, it then shows ExceptionForm or a message box, or saves
 * the text to the multi-doc error collection.
 */
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.Logging;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Interop.Word;
using LanguageExt;
using PerfectIt.Helpers;
using PerfectIt.MultiDoc;
using PerfectIt.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;

namespace PerfectIt.ExceptionHandling
{
    /// <summary>
    /// Stateless helpers. Every wrapper returns an Either: Right holds the result (or Unit), and
    /// Left holds a Failure made from the caught exception.
    /// </summary>
    public static class ExceptionHelpers
    {
        #region TryDispatcherInvoke                

        /// <summary>
        /// Dispatcher.Invoke runs the delegate on the dispatcher's thread and blocks the caller
        /// until it returns. TryRunProcess catches the exception inside the delegate, so a failing
        /// process comes back as a Left value rather than being rethrown by Invoke.
        /// </summary>
        public static Either<Failure, Unit> TryDispatcherInvoke(Action<Exception> exceptionHandler, Dispatcher dispatcher, Action process)
        {
            return dispatcher.Invoke(() => TryRunProcess(exceptionHandler, process));
        }

        public async static Task<Either<Failure, Unit>> TryDispatcherInvoke(Action<Exception> exceptionHandler, Dispatcher dispatcher, Func<Task> process)
        {
            // Invoke returns as soon as the delegate hands back its Task, which may be before the
            // async work has finished. Awaiting that Task waits for completion, and any exception
            // thrown after the work's first await is still caught inside TryRunProcess.
            var result = await dispatcher.Invoke(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        public async static Task<Either<Failure, T>> TryDispatcherInvoke<T>(Action<Exception> exceptionHandler, Dispatcher dispatcher, Func<Task<T>> process)
        {
            var result = await dispatcher.Invoke(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        public static Either<Failure, T> TryDispatcherInvoke<T>(Action<Exception> exceptionHandler, Dispatcher dispatcher, Func<T> process)
        {
            var result = dispatcher.Invoke(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        public async static Task<Either<Failure, Unit>> TryDispatcherInvokeAsync(Action<Exception> exceptionHandler, Dispatcher dispatcher, Action process)
        {
            // InvokeAsync queues the delegate instead of running it at once. The returned
            // DispatcherOperation is awaitable, so one await yields the Either once the dispatcher
            // has run it.
            var result = await dispatcher.InvokeAsync(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        public async static Task<Either<Failure, T>> TryDispatcherInvokeAsync<T>(Action<Exception> exceptionHandler, Dispatcher dispatcher, Func<T> process)
        {
            var result = await dispatcher.InvokeAsync(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        /// <summary>
        /// Queues the asynchronous work on the dispatcher; the result arrives when the work has
        /// run there and its task has completed.
        /// </summary>
        public async static Task<Either<Failure, Unit>> TryDispatcherInvokeAsync(Action<Exception> exceptionHandler, Dispatcher dispatcher, Func<Task> process)
        {
            // Two awaits are needed. The first unwraps the DispatcherOperation to get the Task
            // that TryRunProcess returned, and the second waits for that Task. With a single await
            // the result would still be a Task rather than the Either.
            var result = await await dispatcher.InvokeAsync(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        public async static Task<Either<Failure, T>> TryDispatcherInvokeAsync<T>(Action<Exception> exceptionHandler, Dispatcher dispatcher, Func<Task<T>> process)
        {
            // Same double await as the non-generic overload: the operation first, then the inner
            // task carrying the value.
            var result = await await dispatcher.InvokeAsync(() => TryRunProcess(exceptionHandler, process));
            return result;
        }
        #endregion

        #region TryTaskRun         
        public async static Task<Either<Failure, Unit>> TryTaskRun(Action<Exception> exceptionHandler, Action process)
        {
            // The work runs on a thread-pool thread, not on a dispatcher. Code that touches
            // objects bound to a dispatcher thread would throw there, and that exception returns
            // as a Failure.
            var result = await Task.Run(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        public async static Task<Either<Failure, T>> TryTaskRun<T>(Action<Exception> exceptionHandler, Func<Task<T>> process)
        {
            // Task.Run with a function that returns a task unwraps the inner task, so a single
            // await here gives the Either directly.
            var result = await Task.Run(() => TryRunProcess(exceptionHandler, process));
            return result;
        }

        public async static Task<Either<Failure, T>> TryTaskRun<T>(Action<Exception> exceptionHandler, Func<T> process)
        {
            var result = await Task.Run(() => TryRunProcess(exceptionHandler, process));
            return result;
        }
        #endregion

        #region TryRunProcess

        /// <summary>
        /// Success converts implicitly into a Right holding the value, and the Failure into a Left.
        /// The handler runs before the Failure is built; if the handler itself throws, that
        /// exception leaves this method.
        /// </summary>
        public static Either<Failure, T> TryRunProcess<T>(Action<Exception> exceptionHandler, Func<T> process)
        {
            Either<Failure, T> result;
            try
            {
                result = process();
            }
            catch (Exception ex)
            {
                exceptionHandler(ex);
                result = new Failure(ex);
            }

            return result;
        }

        public static Either<Failure, Unit> TryRunProcess(Action<Exception> exceptionHandler, Action process)
        {
            Either<Failure, Unit> result;
            try
            {
                process();
                // Unit.Default marks success for work that produces no value.
                result = Unit.Default;
            }
            catch (Exception ex)
            {
                exceptionHandler(ex);
                result = new Failure(ex);
            }

            return result;
        }

        public async static Task<Either<Failure, Unit>> TryRunProcess(Action<Exception> exceptionHandler, Func<Task> process)
        {
            Either<Failure, Unit> result;
            try
            {
                // The await sits inside the try, so faults raised anywhere in the returned task
                // are caught, not just those thrown before its first await.
                await process();
                result = Unit.Default;
            }
            catch (Exception ex)
            {
                exceptionHandler(ex);
                result = new Failure(ex);
            }

            return result;
        }

        public async static Task<Either<Failure, T>> TryRunProcess<T>(Action<Exception> exceptionHandler, Func<Task<T>> process)
        {
            Either<Failure, T> result;
            try
            {
                // The awaited value becomes the Right side; a faulted task lands in the catch just
                // as a synchronous throw would.
                result = await process();
            }
            catch (Exception ex)
            {
                exceptionHandler(ex);
                result = new Failure(ex);
            }

            return result;
        }
        #endregion

        #region Error Form Display
        /// <summary>
        /// For the four recognised conditions below, it shows a fixed message and returns Abort
        /// without logging or building info. For any other exception, it logs the exception
        /// together with an info block and defers to the string overload.
        /// </summary>
        public static ExceptionFormResult ShowErrorForm(IFeaturesService featuresService, ILoggerService logger, MultiDocWriterCollection multiDocWriter, TorvoTor.PerfectIt.Interop.Word.Application wordApp, string documentName, StyleId currentStyle, CheckType currentCheck, bool? selectionSearch, Exception exception, object sender, bool showContinue = false)
        {
            // Check for certain error messages that likely to cause an app crash or be happening wildly frequently
            // The logger won't manage to communicate with Word in those cases, so don't try asking it for info
            if (IsEditingCommentsException(exception))
            {
                System.Windows.Forms.MessageBox.Show(featuresService.ApplicationName + " cannot perform comparisons because at least one of the documents is inside a comment."
                + Environment.NewLine + "Please close all of your comment panes, bubbles, etc. and run " + featuresService.ApplicationName + " again.", 
                    "Can't process comments",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return ExceptionFormResult.Abort;
            }
            
            if (IsApplicationBusyException(exception))
            {
                System.Windows.Forms.MessageBox.Show("Word is really busy and appears to be hung." + Environment.NewLine +
                    "You might need to end all running programs of Word via the Task Manager, and run "
                    + featuresService.ApplicationName + " again.", "Word appears hung",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return ExceptionFormResult.Abort;
            }

            if (IsOutOfMemoryException(exception))
            {
                System.Windows.Forms.MessageBox.Show("Unfortunately, there is not enough memory in your computer for " + featuresService.ApplicationName + " to complete the operation successfully." + Environment.NewLine +
                    "You might have too many programs running on your computer, or Word may be having issues. Try running "
                    + featuresService.ApplicationName + " again.", "Running out of memory",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return ExceptionFormResult.Abort;
            }

            // This test matches only an ArgumentException (or a derived type) whose message
            // carries the [SQLCipher] tag. The string overload has no counterpart for it.
            if (IsAntiVirusQuarantinedSQLCipherException(exception))
            {
                System.Windows.Forms.MessageBox.Show("We detected that your anti-virus software has closed/quarantined files used by PerfectIt. Please add the C:\\ProgramData folder used by PerfectIt to your anti-virus exclusion/allow list.  Then restart PerfectIt and Word.",
                "PerfectIt files quarantined", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return ExceptionFormResult.Abort;
            }

            // BuildErrorInfo and the logger run only after the checks above. For those exception
            // types Word may not answer, and querying it could hang or crash. A null sender, as the
            // module's own error handlers pass, names no sender.
            string message = BuildErrorInfo(logger, wordApp, documentName, currentStyle, currentCheck, selectionSearch, sender?.ToString() ?? string.Empty, string.Empty);
            // The critical entry goes to the logger before the string overload runs. That overload
            // reads the logger's log file and looks for "CRITICAL" and "Word Version: " markers,
            // and this block supplies the latter when wordApp was available.
            logger?.LogCritical(message, exception);
            // Call the main ShowErrorForm routine
            ExceptionFormResult retval = ShowErrorForm(featuresService, logger, multiDocWriter, wordApp, documentName, currentStyle, currentCheck, selectionSearch, logger?.ToText(), showContinue);
            
            return retval;
        }

        public static ExceptionFormResult ShowErrorForm(IFeaturesService featuresService, ILoggerService logger, MultiDocWriterCollection multiDocWriter, TorvoTor.PerfectIt.Interop.Word.Application wordApp, string documentName, StyleId currentStyle, CheckType currentCheck, bool? selectionSearch, string message, bool showContinue = false)
        {
            // Exit stays the result whenever the outer try fails before a branch sets retval,
            // because the catch below swallows the error.
            ExceptionFormResult retval = ExceptionFormResult.Exit;
            string logtext = string.Empty;

            try
            {
                // Use the text in this order of priority:
                // 1) The log file
                // 2) The passed-in message (exception)
                // 3) Empty - not ideal, and shouldn't usually happen
                StreamReader sr = new StreamReader(FileLoggingSetup.CreateLogFile(logger));
                string templog = sr.ReadToEnd();
                sr.Close();
                if (!string.IsNullOrEmpty(templog))
                    logtext = string.Copy(templog);
                try
                {
                    // A missing "Word Version: " line means no info block with a Word version is
                    // in the log; BuildErrorInfo writes that line only when wordApp is non-null. A
                    // fresh block is then appended, labelled as a startup failure and carrying
                    // message. The inner try keeps a failure here from abandoning the display.
                    if(logtext.IndexOf("Word Version: ") == -1)
                    {
                        logtext += BuildErrorInfo(logger, wordApp, documentName, currentStyle, currentCheck, selectionSearch, "[apparent startup failure]", message);
                    }
                }
                catch(Exception)
                {
                // Suppress - non-critical
                }

                if (!string.IsNullOrEmpty(logtext))
                {
                    // If we have errors, we only show the most recent error (should handle tons of errors)
                    int errstart = logtext.LastIndexOf("CRITICAL");
                    // The text is cut to start 17 characters past the last "CRITICAL", so earlier
                    // entries are dropped. For example, a marker at index 100 keeps the text from
                    // index 117 on. A marker at index 0 leaves the text as it is.
                    if (errstart > 0)
                        logtext = logtext.Substring(errstart + 17, logtext.Length - errstart - 17);
                    // Move the info to the end
                    int infostart = logtext.IndexOf("Application Version: ");
                    // The text from "Application Version: " to the end is moved to the front, and
                    // the earlier part follows after a newline. For example, "Err\nApplication
                    // Version: 5\n" becomes "Application Version: 5\n" + newline + "Err\n". If the
                    // marker is already at index 0, nothing changes.
                    if(infostart > 0)
                    {
                        string loginfo = logtext.Substring(infostart, logtext.Length - infostart);
                        loginfo = loginfo + Environment.NewLine + logtext.Substring(0, infostart);
                        logtext = string.Copy(loginfo);
                    }
                    // Remove line numbers
                    logtext = logtext.Replace("at line=", string.Empty);
                    logtext = logtext.Replace("function=", string.Empty);
                    logtext = logtext.Replace("from=", string.Empty);
                    // Each Replace removes only its literal fragment; the text after the fragment
                    // stays in place. The "from=" prefix that BuildErrorInfo writes before a
                    // passed-in message is removed here too.
                    logtext = logtext.Replace("(MDIHOST.cs", string.Empty);
                    logtext = logtext.Replace("(Connect.cs", string.Empty);
                    logtext = logtext.Replace("(core1.cs", string.Empty);
                    // Special case for word range error
                    if (logtext.IndexOf("(HRESULT 0x800A1440)") > -1)
                    {
                        // The whole log is replaced by guidance and the Continue option is hidden.
                        // In multi-doc mode the branch below still saves this text and sets
                        // Continue.
                        logtext = "Please don't run PerfectIt with a non-text selection included in the checked range" + Environment.NewLine + Environment.NewLine
                            + "(To unpin/clear a Find match - select it, and press Ctrl + Shift + C)";
                        showContinue = false;
                        retval = ExceptionFormResult.Exit;
                    }
                }
                                    
                // The setting chooses between an interactive display and silent recording of the
                // error for the multi-doc run.
                if(!Settings.Default.MultiDoc)
                {
                    // In multi-doc mode, PerfectIt is still in control and can read the log for
                    // fatal errors - so always show the errors. In non-multi mode, Word is in
                    // control and these app-level errors mean we'll crash, so take corrective
                    // action to stop. Ideally, we'd fix these errors, but it's hard to say what
                    // has caused them, and some relate to weird app/memory issues that can't be
                    // usefully addressed. WHERE POSSIBLE, USE MULTI-DOC MODE!
                    
                    if (ContainsEditingCommentsException(logtext))
                    {
                        // These are the same three conditions as the exception-based checks, but
                        // matched against the trimmed log text, because only text reaches this
                        // overload. The first match shows its box and returns Abort, and the form
                        // is skipped.
                        System.Windows.Forms.MessageBox.Show(featuresService.ApplicationName + " cannot perform comparisons because at least one of the documents is inside a comment."
                            + Environment.NewLine + "Please close all of your comment panes, bubbles, etc. and run " + featuresService.ApplicationName + " again.",
                            "Can't process comments",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        retval = ExceptionFormResult.Abort;
                    }
                    else if (ContainsApplicationBusyException(logtext))
                    {
                        System.Windows.Forms.MessageBox.Show("Word is really busy and appears to be hung." + Environment.NewLine +
                            "You might need to end all running programs of Word via the Task Manager, and run "
                            + featuresService.ApplicationName + " again.", "Word appears hung",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        retval = ExceptionFormResult.Abort;
                    }
                    else if (ContainsOutOfMemoryException(logtext))
                    {
                        System.Windows.Forms.MessageBox.Show("Unfortunately, there is not enough memory in your computer for " + featuresService.ApplicationName + " to complete the operation successfully." + Environment.NewLine +
                            "You might have too many programs running on your computer, or Word may be having issues. Try running "
                            + featuresService.ApplicationName + " again.", "Running out of memory",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        retval = ExceptionFormResult.Abort;
                    }
                    else
                    {
                        using ExceptionForm theErrorDialog = new ExceptionForm(featuresService, logtext, showContinue);
                        theErrorDialog.StartPosition = FormStartPosition.CenterParent;
                        // An OK or Yes result from the dialog maps to Continue. Any other result,
                        // including closing the dialog, maps to Exit.
                        retval = theErrorDialog.ShowDialog().IsYesOrOK() ? ExceptionFormResult.Continue : ExceptionFormResult.Exit;
                    }
                }
                else
                {
                    string path = PerfectIt.Helpers.FileHelper.FullFilePath(string.Empty);
                    // Strip the extension
                    int extensionStart = documentName.LastIndexOf(".");
                    string docname = extensionStart >= 0 ? documentName.Substring(0, extensionStart) : documentName;
                    // AddError returns the object SaveError is chained on. The error is stored
                    // with the document name, style, version and path, and Continue lets the
                    // multi-doc run go on to its next document.
                    multiDocWriter.AddError(logtext).SaveError(docname, currentStyle.ToString(), VersionHelper.VersionForLogs, path);
                    retval = ExceptionFormResult.Continue;
                }

                // Unlock the screen once the error form/message is OK'ed
                if (wordApp != null)
                    wordApp.ScreenUpdating = true;
            }
            catch (Exception)
            {
                // Suppress - non-critical if we couldn't show the form
            }
        
            // This value is Abort, Continue or Exit, according to the branch taken above.
            return retval;
        }
        #region Editing Comments
        public static bool IsEditingCommentsException(this Exception exception)
        {
            // Both conditions must hold: the exception is a COMException, and its message contains
            // one of the comment phrases.
            return exception is COMException && ContainsEditingCommentsException(exception.Message);
        }

        public static bool ContainsEditingCommentsException(this string message)
        {
            // This also serves for log text. string.Contains is ordinal and case-sensitive, so the
            // phrases must match exactly.
            return message.Contains("can't update a comment") || message.Contains("This operation is not allowed from within comments");
        }
        #endregion
        #region Application Busy Errors
        public static bool IsApplicationBusyException(this Exception exception)
        {
            // This test looks at the exception's type, not at type names in its text.
            return exception is COMException && exception.Message.Contains("Application is busy");
        }

        public static bool ContainsApplicationBusyException(this string log)
        {
            // Both strings may appear anywhere in the log, not necessarily in the same entry; the
            // caller has already trimmed the log to its last critical entry.
            return log.Contains("System.Runtime.InteropServices.COMException") && log.Contains("Application is busy");
        }
        #endregion
        #region Out of Memory Errors
        public static bool IsOutOfMemoryException(this Exception exception)
        {
            // Derived types also match, because the test uses "is".
            return exception is OutOfMemoryException;
        }

        public static bool ContainsOutOfMemoryException(this string log)
        {
            // Matches the full type name as it appears in logged exception text.
            return log.Contains("System.OutOfMemoryException");
        }
        #endregion
        #region Antivirus Quarantined/SQLCipher Errors
        public static bool IsAntiVirusQuarantinedSQLCipherException(this Exception exception)
        {
            // Requires both the type and the "[SQLCipher]" tag in the message.
            return exception is ArgumentException && exception.Message.Contains("[SQLCipher]");
        }
        #endregion
        #region Error Info for Logs
        /// <summary>
        /// Builds the lines in a fixed order: application version, Word version, OS version, check,
        /// sender, UI culture, document, style, then the optional selection and message lines. An
        /// exception part-way, such as a null currentCheck, returns the lines built so far.
        /// </summary>
        public static string BuildErrorInfo(ILoggerService logger, TorvoTor.PerfectIt.Interop.Word.Application wordApp, string documentName, StyleId currentStyle, CheckType currentCheck, bool? selectionSearch, string senderString, string message)
        {
            string s = string.Empty;

            #region Attempt to write errors to file
            try
            {
                s = s + "Application Version: "
                    + VersionHelper.VersionAndBuildType + Environment.NewLine;

                // The Word and OS helpers catch their own errors, so a failing source drops only
                // its own line and the lines after it are still written.
                s = s.WriteWordVersionInfo(wordApp, logger);

                s = s.WriteOSVersion(logger);

                s += string.Format("Check Name: {0}{1}", currentCheck.Name, Environment.NewLine);
                s = s + "Sender: " + senderString + Environment.NewLine;

                // Highlight the UICulture because the checks are executed using the UICulture
                s = s + "Installed UICulture: " + CultureInfo.InstalledUICulture.Name.ToUpper() + Environment.NewLine;

                // The document name is escaped before being written to the log.
                s = s + "Document Name: " + FileHelper.EscapeFilename(documentName) + Environment.NewLine;
                s += string.Format("Style Name: {0}{1}", currentStyle, Environment.NewLine);

                if (selectionSearch.HasValue)
                {
                    // This line is written only when the caller knew whether a selection was
                    // scanned; a null selectionSearch adds nothing.
                    s += string.Format("Document selection at time of scan: {0}{1}", selectionSearch.Value, Environment.NewLine);
                }

                if (!string.IsNullOrWhiteSpace(message))
                {
                    // The "from=" label is later removed by the string overload of ShowErrorForm,
                    // so the displayed text shows just the message.
                    s = s + "Passed-in error message: from=" + message + Environment.NewLine;
                }
            }
            catch (Exception)
            {
                // Suppress - non-critical
            }
            #endregion

            // An empty string is returned only if the very first line failed.
            return s;
        }


        /// <summary>
        /// On failure it logs the problem, calls CreateLogFile, and returns s unchanged, so
        /// BuildErrorInfo carries on without an OS line.
        /// </summary>
        private static string WriteOSVersion(this string s, ILoggerService logger)
        {
            try
            {
                s += string.Format("OS Version: {0}{1}", Environment.OSVersion.Version, Environment.NewLine);
            }
            catch (Exception)
            {
                logger.LogCritical("Trouble encountered getting OS Version");
                FileLoggingSetup.CreateLogFile(logger);
            }

            return s;
        }

        /// <summary>
        /// A null wordApp adds no line. This leaves the log without "Word Version: ", which leads
        /// the string overload of ShowErrorForm to append a startup-failure block. If reading
        /// Version throws, the error is logged and s is returned without the line.
        /// </summary>
        private static string WriteWordVersionInfo(this string s, TorvoTor.PerfectIt.Interop.Word.Application wordApp, ILoggerService logger)
        {
            try
            {
                if (wordApp != null)
                    s = s + "Word Version: " + wordApp.Version + Environment.NewLine;
            }
            catch (Exception ex)
            {
                logger.LogCritical("Trouble encountered while getting the Word app version");
                logger.LogCritical(ex);
                FileLoggingSetup.CreateLogFile(logger);
            }

            return s;
        }

        #endregion
        #endregion
    }
}
