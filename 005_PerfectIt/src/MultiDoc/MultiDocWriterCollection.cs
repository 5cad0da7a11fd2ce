/*
 * Passes each result, error and save call on to every registered IMultiDocWriter, so one sequence
 * of calls feeds several writers at once. The writers live in a private list. Add and Remove
 * change that list, and each other method walks it in the order the writers were added, handing
 * its arguments on unchanged. Every method returns the same instance, so calls can be chained, for
 * example Add(a).Add(b).AddError(e).
 */
using System;
using System.Collections.Generic;
using PerfectIt.MultiDoc.Results;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Sections;
using TorvoTor.PerfectIt.Core.DataTypes.Wrappers;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace PerfectIt.MultiDoc
{
    public class MultiDocWriterCollection
    {
        public MultiDocWriterCollection()
        {
            writers = new List<IMultiDocWriter>();
        }

        /// <summary>
        /// Holds each writer at most once (see Add), and the list order is the order in which
        /// writers receive each call.
        /// </summary>
        private readonly List<IMultiDocWriter> writers;

        public MultiDocWriterCollection Add(IMultiDocWriter writer)
        {
            // Contains uses the writer's equality, so adding the same writer twice leaves one
            // entry, and that writer receives each call only once.
            if (!writers.Contains(writer))
            {
                writers.Add(writer);
            }
            return this;
        }

        public MultiDocWriterCollection Remove(IMultiDocWriter writer)
        {
            // List.Remove drops the first matching entry and does nothing when the writer isn't
            // registered, so removing an unknown writer is a no-op.
            writers.Remove(writer);
            return this;
        }

        public MultiDocWriterCollection Clear()
        {
            // Only each writer's own Clear is called, and the writers stay registered, so later
            // Add and Save calls still reach them.
            foreach (IMultiDocWriter writer in writers)
            {
                writer.Clear();
            }
            return this;
        }

        public MultiDocWriterCollection AddGatherResults(GatherData gatherData)
        {
            foreach (IMultiDocWriter writer in writers)
            {
                writer.AddGatherResults(gatherData);
            }
            return this;
        }

        public MultiDocWriterCollection AddSections(SectionsData sections)
        {
            foreach (IMultiDocWriter writer in writers)
            {
                writer.AddSections(sections);
            }
            return this;
        }

        public MultiDocWriterCollection AddPreferences(DefinitionPreferences preferences)
        {
            foreach (IMultiDocWriter writer in writers)
            {
                writer.AddPreferences(preferences);
            }
            return this;
        }

        public MultiDocWriterCollection AddServerTestResult(TestData testResults)
        {
            foreach (IMultiDocWriter writer in writers)
            {
                writer.AddServerTestResult(testResults);
            }
            return this;
        }

        public MultiDocWriterCollection AddClientTestResult(CheckType testType, DefinitionTestResult testResult)
        {
            foreach (IMultiDocWriter writer in writers)
            {
                writer.AddClientTestResult(testType, testResult);
            }
            return this;
        }

        public MultiDocWriterCollection AddFixResult(CheckType testType, int issue, LocationTypes locationType, DefinitionFixResultItem fixResult)
        {
            foreach (IMultiDocWriter writer in writers)
            {
                // issue and locationType are passed on exactly as given, and nothing here checks
                // their values.
                writer.AddFixResult(testType, issue, locationType, fixResult);
            }
            return this;
        }

        public MultiDocWriterCollection AddError(string error)
        {
            foreach (IMultiDocWriter writer in writers)
            {
                writer.AddError(error);
            }
            return this;
        }

        public MultiDocWriterCollection Save(string document, string style, string product, string path)
        {
            // None of these loops catches exceptions, so if one writer throws, the loop stops and
            // the writers after it in the list don't get the call.
            foreach (IMultiDocWriter writer in writers)
            {
                writer.Save(document, style, product, path);
            }
            return this;
        }

        public MultiDocWriterCollection SaveError(string document, string style, string product, string path)
        {
            // Takes the same four strings as Save. The caller chooses between Save and SaveError,
            // and this method just forwards the call.
            foreach (IMultiDocWriter writer in writers)
            {
                writer.SaveError(document, style, product, path);
            }
            return this;
        }
    }
}
