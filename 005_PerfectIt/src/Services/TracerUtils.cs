/*
 * Adds a file log target to NLog's configuration at run time, writing into a directory the caller
 * chooses. When the directory is missing it returns false and leaves logging as it was. Otherwise
 * it merges the target into any configuration already loaded, so existing targets and rules stay
 * in place.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;
using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.Diagnostics;
using System.IO;
using Target = NLog.Targets.Target;

namespace PerfectIt.Services
{
    public static class TracerUtils
    {
        private static readonly LoggerAdapter Logger = LogManagerAdapter.GetLogger(typeof(TracerUtils)); //secureHint

        public static bool InitializeFileTrace(string logDirectory)
        {
            Logger.TraceEnter($@"Function_['{nameof(InitializeFileTrace)}'_Begin]", null, new[] { nameof(logDirectory) }, logDirectory); 
            var ____eetlocal_diagnosticsStopwatchTimestamp = Stopwatch.GetTimestamp();
            try
            {
                bool ____eetlocal_returnValue;
                // A missing directory is not created; the caller gets false and logging keeps its
                // current targets.
                if (!Directory.Exists(logDirectory)) ____eetlocal_returnValue = false;
                else
                {
                    // Each start-up archives the previous log file and keeps at most ten archives;
                    // each line holds the context variable, the upper-case level and the message
                    // with any exception, joined by asterisks.
                    var fileTarget = new FileTarget
                    {
                        ArchiveOldFileOnStartup = true,
                        MaxArchiveFiles = 10,
                        FileName = Path.Combine(logDirectory, "perfectit5.log"),
                        Layout = "${var:appcontext}*${level:uppercase=true}*${message:withexception=true}"
                    };
                    // Reusing the loaded configuration keeps the targets already set up; a new
                    // configuration is made only when none is loaded.
                    var config = LogManager.Configuration ?? new LoggingConfiguration();
                    config.AddTarget("file", fileTarget);
                    // The "*" logger name pattern sends every logger, at every level, to the file.
                    config.AddRuleForAllLevels(fileTarget, "*");
                    // Assigning the configuration back is what makes NLog apply the new target.
                    LogManager.Configuration = config;

                    ____eetlocal_returnValue = true;
                }
                Logger.TraceLeave($@"Function_['{nameof(InitializeFileTrace)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new string[] { null }, ____eetlocal_returnValue); //secureHint
	            return ____eetlocal_returnValue;
            }
            catch (System.Exception ____eetlocal_exception)
            {
                Logger.TraceLeave($@"Function_['{nameof(InitializeFileTrace)}'_End]", null, ____eetlocal_diagnosticsStopwatchTimestamp, Stopwatch.GetTimestamp(), new[] { nameof(____eetlocal_exception) }, ____eetlocal_exception); //secureHint
                throw;
            }
        }
    }
}
