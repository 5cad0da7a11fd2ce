/*
 * Loads and saves the multi-document settings held in a MultiDocSettingsModel, which is passed in
 * once and must not be null. LoadSettings prefers the JSON settings file. Only when that file is
 * absent does it fall back to a plain folder list, one folder per line. SaveSettings always writes
 * the JSON file, so once a save has happened later loads take the JSON path. Each public method
 * logs entry and exit with timestamps, and on failure it logs the exception and rethrows it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PerfectIt.Helpers;

namespace PerfectIt.MultiDoc
{
    public class MultiDocController
    {
        /// <summary>
        /// Supplied by the caller and changed in place by loading, so the caller's own model
        /// reference sees the loaded values.
        /// </summary>
        private readonly MultiDocSettingsModel _model;
        private static readonly TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter tracer =
            TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(MultiDocController));


        public MultiDocController(MultiDocSettingsModel model)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("ctor", null, new[] { "model" }, new object[] { model });

            var traceStart = Stopwatch.GetTimestamp();

            try
            {
                // The check sits inside the try, so a null model is traced as an exception before
                // the ArgumentNullException reaches the caller.
                if (model == null)
                    throw new ArgumentNullException(nameof(model));

                _model = model;
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("ctor", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("ctor", null, traceStart, Stopwatch.GetTimestamp(), null, null);
        }


        public void LoadSettings()
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("LoadSettings", null, null, null);

            var traceStart = Stopwatch.GetTimestamp();

            try
            {
                var fileName = FileHelper.FullFilePath("MultiDocSettings.json");

                if (File.Exists(fileName))
                {
                    using (var stream = new StreamReader(fileName))
                    {
                        var json = stream.ReadToEnd();

                        // The whole file is read into one string and handed to the model's
                        // FromJson, which applies it to the same model instance.
                        _model.FromJson(json);
                    }
                }
                else
                {
                    OldLoadSettings();
                }
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("LoadSettings", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("LoadSettings", null, traceStart, Stopwatch.GetTimestamp(), null, null);
        }


        /// <summary>
        /// Reads FolderList.txt when no JSON file exists. If that file is also absent, the model is
        /// left unchanged. Otherwise the folder list is replaced by the file's non-empty lines:
        /// empty lines are dropped, but lines holding only spaces are kept.
        /// </summary>
        private void OldLoadSettings()
        {
            var listFile = FileHelper.FullFilePath("FolderList.txt");
            if (File.Exists(listFile))
            {
                _model.FolderList.Clear();

                using (var reader = new StreamReader(listFile))
                {
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        if (!string.IsNullOrEmpty(line))
                        {
                            _model.FolderList.Add(line);
                        }
                    }
                }
            }
        }


        public void SaveSettings()
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("SaveSettings", null, null, null);

            var traceStart = Stopwatch.GetTimestamp();

            try
            {
                // Save the settings
                var json = JsonConvert.SerializeObject(_model, Formatting.Indented,
                    new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });

                // Get the filename
                var fileName = FileHelper.FullFilePath("MultiDocSettings.json");

                // A StreamWriter opened with only a path overwrites any existing file, so the
                // saved settings replace the previous ones instead of being appended.
                using (var stream = new StreamWriter(fileName))
                {
                    stream.WriteLine(json);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("SaveSettings", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("SaveSettings", null, traceStart, Stopwatch.GetTimestamp(), null, null);
        }
    }
}
