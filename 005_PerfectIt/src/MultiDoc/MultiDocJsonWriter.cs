/*
 * Collects the results of one document's checks into a Definition object and writes it out as
 * indented camel-case JSON, along with a separate text file of error lines. Callers build it up
 * through chained calls, since each Add method stores into the current Definition or error list
 * and returns the same writer. Clear starts a fresh Definition and empties the errors, so one
 * writer can be reused for several documents. Save stamps the document name and serialises the
 * Definition without the raw gathered data, and SaveError writes the collected errors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TorvoTor.DataTypes.Json;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.DataTypes.Wrappers;
using TorvoTor.PerfectIt.Core.Checks;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;
using Newtonsoft.Json;
using PerfectIt.MultiDoc.Results;

namespace PerfectIt.MultiDoc
{
    public class MultiDocJsonWriter : IMultiDocWriter
    {
        /// <summary>
        /// Not readonly because Clear swaps in a new Definition instead of resetting the old one.
        /// </summary>
        private PerfectIt.MultiDoc.Results.Definition m_definition;
        /// <summary>
        /// Readonly and emptied in place by Clear. Only SaveError reads it; the serialised
        /// Definition never includes these errors.
        /// </summary>
        private readonly List<string> _errors;
        private static readonly TorvoTor.Logging.NLog.Tracer.Adapters.LoggerAdapter tracer =
            TorvoTor.Logging.NLog.Tracer.Adapters.LogManagerAdapter.GetLogger(typeof(MultiDocJsonWriter));

        public MultiDocJsonWriter()
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("ctor", null, null, null);

            var traceStart = Stopwatch.GetTimestamp();

            // Both holders exist before any Add call, so a newly built writer can be filled
            // without calling Clear first.
            m_definition = new Results.Definition();
            _errors = new List<string>();

            try
            {
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("ctor", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("ctor", null, traceStart, Stopwatch.GetTimestamp(), null, null);
        }

        /// <summary>
        /// Returns this, so a reused writer can be cleared and refilled in one chain.
        /// </summary>
        public IMultiDocWriter Clear()
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("Clear", null, null, null);

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            try
            {
                // Replacing the whole Definition discards everything added since construction or
                // the previous Clear.
                m_definition = new Results.Definition();
                _errors.Clear();

                result = this;
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("Clear", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("Clear", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        /// <summary>
        /// Replaces any earlier gathered data with the draft made from this one.
        /// </summary>
        public IMultiDocWriter AddGatherResults(GatherData gatherData)
        {
            // The paragraph positions are computed now, so later changes to the gathered arrays do
            // not move them. The GatherResults reference, however, still points at the same
            // gatherData object.
            m_definition.GatherData = gatherData.TransformToDraftData();
            return this;
        }

        public IMultiDocWriter AddSections(SectionsData sections)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("AddSections", null, new[] { "sections" }, new object[] { sections });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            try
            {
                // Stores the reference as given, replacing any earlier sections; a null value is
                // stored as well.
                m_definition.Sections = sections;

                result = this;
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("AddSections", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("AddSections", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        public IMultiDocWriter AddPreferences(DefinitionPreferences preferences)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("AddPreferences", null, new[] { "preferences" }, new object[] { preferences });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            try
            {
                // As with AddSections, the last call wins.
                m_definition.Preferences = preferences;

                result = this;
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("AddPreferences", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("AddPreferences", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        public IMultiDocWriter AddServerTestResult(TestData testResult)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("AddServerTestResult", null, new[] { "testResult" }, new object[] { testResult });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            try
            {
                // A null collection means the Definition holds no list for this test type, and the
                // result is dropped without error.
                var collection = m_definition.ServerTestResults.GetCheckTestResults(testResult.TestType);

                if (collection == null)
                    result = this;
                else
                {
                    // Each issue from the test data becomes one DefinitionTestResult, appended
                    // after any results already stored for this type, so repeated calls
                    // accumulate.
                    var list = testResult.TransformToTextResultCollection();
                    collection.AddRange(list.Select(DefinitionTestResult.FromIssue));

                    result = this;
                }
            }
            catch (Exception ex)
            {
                // throw; rethrows the same exception with its original stack trace once the
                // failure and timings have been logged.
                tracer.TraceLeave("AddServerTestResult", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("AddServerTestResult", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        public IMultiDocWriter AddClientTestResult(CheckType testType, DefinitionTestResult testResult)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("AddClientTestResult", null, new[] { "testType", "testResult" }, new object[] { testType, testResult });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            try
            {
                // Client results go into a set separate from the server results, looked up the
                // same way by check type, and are added as given without conversion.
                var collection = m_definition.ClientTestResults.GetCheckTestResults(testType);

                if (collection == null)
                    result = this;
                else
                {
                    collection.Add(testResult);

                    result = this;
                }
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("AddClientTestResult", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("AddClientTestResult", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }


        /// <summary>
        /// Unlike the test result methods, fixes are placed by issue index rather than appended to
        /// one list, so several fixes for one issue and location build up in that issue's own list.
        /// </summary>
        public IMultiDocWriter AddFixResult(CheckType testType, int issue, LocationTypes locationType, DefinitionFixResultItem fixResult)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("AddFixResult", null, new[] { "testType", "issue", "locationType", "fixResult" }, new object[] { testType, issue, locationType, fixResult });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            try
            {
                // Fix results are kept per check type as a list indexed by issue number, and each
                // entry holds four location lists.
                var collection = m_definition.FixResults.GetCheckFixResults(testType);

                if (collection == null)
                    result = this;
                else
                {
                    // Pads the list so that index issue exists. For an empty list and issue 2,
                    // three empty DefinitionFixResult entries are added for issues 0 to 2, and
                    // later calls for issue 0 or 1 reuse them.
                    while (collection.Count <= issue)
                        collection.Add(new DefinitionFixResult());

                    // A location type other than these four leaves the fix result unstored, though
                    // the padding above has already been applied.
                    if (locationType == LocationTypes.Main)
                        collection[issue].MainLocations.Add(fixResult);
                    else if (locationType == LocationTypes.Reverse)
                        collection[issue].ReverseLocations.Add(fixResult);
                    else if (locationType == LocationTypes.ExtraMain)
                        collection[issue].ExtraMainLocations.Add(fixResult);
                    else if (locationType == LocationTypes.ExtraReverse)
                        collection[issue].ExtraReverseLocations.Add(fixResult);

                    result = this;
                }
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("AddFixResult", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("AddFixResult", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        public IMultiDocWriter AddError(string error)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("AddError", null, new[] { "error" }, new object[] { error });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            try
            {
                // Errors accumulate in call order until Clear; null or duplicate entries are kept
                // as given.
                _errors.Add(error);

                result = this;
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("AddError", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("AddError", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        /// <summary>
        /// Writes only the error list; it neither calls Save nor touches the Definition.
        /// </summary>
        public IMultiDocWriter SaveError(string document, string style, string product, string path)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("SaveError", null, new[] { "document", "style", "product", "path" }, new object[] { document, style, product, path });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            // The file name is the path, a backslash, then document, style and product joined by
            // dots, with a .txt extension. For path "out", document "report", style "s1" and
            // product "p1" this gives out\report.s1.p1.txt, which overwrites any existing file of
            // that name.
            try
            {
                // Open the file
                using (var stream = new StreamWriter(path + "\\" + document + "." + style + "." + product + ".txt"))
                {
                    // Write each line
                    foreach (var line in _errors)
                    {
                        // With no errors recorded the file is still created, and it is left empty.
                        stream.WriteLine(line);
                    }

                    // Close the file
                    stream.Close();
                }

                result = this;
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("SaveError", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("SaveError", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        /// <summary>
        /// Nothing is cleared after writing, so a second Save writes the same data plus whatever
        /// was added in between.
        /// </summary>
        public IMultiDocWriter Save(string document, string style, string product, string path)
        {
            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceEnter("Save", null, new[] { "document", "style", "product", "path" }, new object[] { document, style, product, path });

            var traceStart = Stopwatch.GetTimestamp();

            IMultiDocWriter result;

            // Uses the same name pattern as SaveError but with a .json extension, so a document's
            // results file and errors file share a base name in the same folder.
            try
            {
                // The document name is set before serialising so that it appears in the JSON, and
                // it stays on the Definition until Clear.
                m_definition.Document = document;

                var json = Serialise(m_definition);

                // Open the file
                using (var stream = new StreamWriter(path + "\\" + document + "." + style + "." + product + ".json"))
                {
                    // Write the JSON
                    stream.WriteLine(json);

                    // Close the file
                    stream.Close();
                }

                result = this;
            }
            catch (Exception ex)
            {
                tracer.TraceLeave("Save", null, traceStart, Stopwatch.GetTimestamp(), new[] { "EXCEPTION" }, new object[] { ex });
                throw;
            }

            // ReSharper disable once ExplicitCallerInfoArgument
            tracer.TraceLeave("Save", null, traceStart, Stopwatch.GetTimestamp(), new string[] { null }, new object[] { result });

            return result;
        }

        /// <summary>
        /// Builds a new resolver on each call that camel-cases property names and skips
        /// BareDraftData.GatherResults. The JSON therefore carries the draft text and paragraph
        /// positions but not the gathered data object they were built from.
        /// </summary>
        private static string Serialise<T>(T obj)
        {
            var ccpn = new CamelCasePropertyNamesAndCustomIgnoreContractResolver();
            ccpn.IgnoreProperty(typeof(BareDraftData), nameof(BareDraftData.GatherResults));

            var json = JsonConvert.SerializeObject(obj, Formatting.Indented,
                new JsonSerializerSettings { ContractResolver = ccpn });

            return json;
        }

        /// <summary>
        /// Reads JSON back into T, passing a converter typed with BareDraftData and IDraftData so
        /// that a draft declared as the interface can be read back as the concrete class.
        /// </summary>
        private static T Deserialise<T>(string obj)
        {
            var json = JsonConvert.DeserializeObject<T>(obj, new JsonAbstractConverter<BareDraftData, IDraftData>());

            return json;
        }
    }
}
