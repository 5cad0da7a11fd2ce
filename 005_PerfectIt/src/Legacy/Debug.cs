/*
 * Debug helpers for GatherData. SafeGet reads arrays with a bounds check. Stringify uses it to
 * turn the parallel per-paragraph arrays into one record per paragraph, then serializes those
 * records together with the document text as indented JSON. DumpToFile writes that summary and a
 * full serialization of the data side by side. Every method traces its entry and exit.
 */
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.Core.DataTypes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace PerfectIt.Legacy
{
    public static class Debug
    {
        private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(Debug));

        /// <summary>
        /// Returns default(T) when the index is out of range instead of throwing. For example,
        /// index 3 on a three-element array gives null for strings or 0 for ints. A null array
        /// still throws on arr.Length, and that exception is traced and rethrown.
        /// </summary>
        public static T SafeGet<T>(this T[] arr, int index)
        {
            logger.TraceEnter(arr, index);
            var stopwatch = Stopwatch.GetTimestamp();
            try
            {
                return index >= 0 && index < arr.Length ? arr[index] : default(T);
            }
            catch (Exception e)
            {
                logger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                logger.TraceLeave(stopwatch, null);
            }
        }

        /// <summary>
        /// Holds one paragraph's values, taken from the same index of each parallel array in
        /// GatherData.
        /// </summary>
        private sealed class ParagraphRecord
        {
            public string Text { get; set; }
            public int ExpectedType { get; set; }
            public string FirstWord { get; set; }
            public int WordCount { get; set; }
        }

        public static string Stringify(this GatherData data)
        {
            logger.TraceEnter(data);
            var stopwatch = Stopwatch.GetTimestamp();
            try
            {
                var p = new List<ParagraphRecord>();
                // The paragraph text array sets the count. Shorter arrays are padded through
                // SafeGet with defaults, and extra entries in longer arrays are ignored.
                for (int i = 0; i < data.arrParagraphStrings.Length; i++)
                {
                    p.Add(new ParagraphRecord()
                    {
                        ExpectedType = data.arrExpectedParaTypes.SafeGet(i),
                        Text = data.arrParagraphStrings.SafeGet(i),
                        FirstWord = data.arrStrFirstWordsSplit.SafeGet(i),
                        WordCount = data.WordCountInEachParaFromSplit.SafeGet(i)
                    });
                }
                // The anonymous object fixes the top-level JSON keys as Paragraphs and Doc.
                var x = new { Paragraphs = p, Doc = data.VSTODocumentText };
                string json = JsonConvert.SerializeObject(x, Formatting.Indented);
                return json;
            }
            catch (Exception e)
            {
                logger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                logger.TraceLeave(stopwatch, null);
            }
        }

        public static void DumpToFile(this GatherData data, string filename)
        {
            logger.TraceEnter(data, filename);
            var stopwatch = Stopwatch.GetTimestamp();
            try
            {
                // The filename gets two extensions. The .txt file holds the indented paragraph
                // summary, and the .json file holds the whole GatherData in default compact form.
                File.WriteAllText(filename + ".txt", data.Stringify());
                File.WriteAllText(filename + ".json", JsonConvert.SerializeObject(data));
            }
            catch (Exception e)
            {
                logger.TraceLeave(stopwatch, e);
                throw;
            }
            finally
            {
                logger.TraceLeave(stopwatch, null);
            }
        }
    }
}
