/*
 * Locates a single preferences file inside a caller-given folder and hands out fresh text readers
 * and writers over it, creating the folder on demand. The constructor fixes the folder and file
 * name once. Exists lets a caller check for the file before asking for a reader, because opening a
 * missing file throws. Each call is traced on entry and exit, and any exception is logged and
 * rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Preferences
{

  public class PreferencesRepository : IPreferencesRepository
  {
    private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(PreferencesRepository));

    /// <summary>
    /// A whitespace-only folder is rejected as well as a null one, and both cases raise
    /// ArgumentNullException.
    /// </summary>
    public PreferencesRepository(string folder)
    {
      using (var t = logger.TraceEnter(new MethodTraceInfo().WithParameters(folder)))
      {
        long startTimestamp = Stopwatch.GetTimestamp();
        prefFileName = $"PerfectItV42.ini";
        try
        {
          if (string.IsNullOrWhiteSpace(folder))
            throw new ArgumentNullException(nameof(folder));

          prefFolder = folder;

        }
        catch (Exception ex)
        {
          t.TraceLeave(startTimestamp, $"exception occurred: {ex}");
          throw;
        }
        t.TraceLeave(startTimestamp);
      }
    }

    /// <summary>
    /// The caller owns the returned reader and must dispose it. Only the folder is created here,
    /// not the file, so a missing file still throws.
    /// </summary>
    public TextReader GetNewReader()
    {
      using (var t = logger.TraceEnter())
      {
        long startTimestamp = Stopwatch.GetTimestamp();
        try
        {
          if (!Directory.Exists(prefFolder))
            Directory.CreateDirectory(prefFolder);

          var result = new StreamReader(FullPath);
          t.TraceLeave(startTimestamp, result);
          return result;
        }
        catch (Exception ex)
        {
          t.TraceLeave(startTimestamp, $"exception occurred: {ex}");
          throw;
        }
      }
    }

    /// <summary>
    /// The returned writer replaces any existing file content, and the caller must dispose it so
    /// the text is flushed.
    /// </summary>
    public TextWriter GetNewWriter()
    {
      using (var t = logger.TraceEnter())
      {
        long startTimestamp = Stopwatch.GetTimestamp();
        try
        {
          if (!Directory.Exists(prefFolder))
            Directory.CreateDirectory(prefFolder);

          var result = new StreamWriter(FullPath);
          t.TraceLeave(startTimestamp, result);
          return result;
        }
        catch (Exception ex)
        {
          t.TraceLeave(startTimestamp, $"exception occurred: {ex}");
          throw;
        }
      }
    }

    public bool Exists => File.Exists(FullPath);

    private string FullPath => Path.Combine(prefFolder, prefFileName);

    private readonly string prefFolder;
    private readonly string prefFileName;
  }
}
