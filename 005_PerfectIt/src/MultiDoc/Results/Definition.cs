/*
 * Holds everything recorded for one document: the Document string, gather data, sections,
 * preferences, server and client test results, and fix results, each as a read-write property.
 */
using System.Diagnostics;
using TorvoTor.PerfectIt.Core.DataTypes.Wrappers;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace PerfectIt.MultiDoc.Results
{
    public class Definition
    {
        private DefinitionPreferences preferences;

        private DefinitionTestResults serverTestResults;

        private DefinitionTestResults clientTestResults;

        private DefinitionFixResults fixResults;

        /// <summary>
        /// Hiding these backing fields keeps the debugger from listing the value twice, once as the
        /// field and once as its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string document;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDraftData gatherData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SectionsData sections;


        /// <summary>
        /// Document, GatherData and Sections have no default and stay null until they are set.
        /// </summary>
        public string Document
        {
            get => document;
            set => document = value;
        }

        public DefinitionPreferences Preferences
        {
            // Created empty on first read and then kept, so callers can add to it without a null
            // check. Assigning null makes the next read create a fresh instance.
            get => preferences ?? (preferences = new DefinitionPreferences());
            set => preferences = value;
        }

        public IDraftData GatherData
        {
            get => gatherData;
            set => gatherData = value;
        }

        public SectionsData Sections
        {
            get => sections;
            set => sections = value;
        }

        public DefinitionTestResults ServerTestResults
        {
            // Uses the same lazy creation as Preferences. Server and client results are separate
            // instances of the same type, so filling one never touches the other.
            get => serverTestResults ?? (serverTestResults = new DefinitionTestResults());
            set => serverTestResults = value;
        }

        public DefinitionTestResults ClientTestResults
        {
            get => clientTestResults ?? (clientTestResults = new DefinitionTestResults());
            set => clientTestResults = value;
        }

        public DefinitionFixResults FixResults
        {
            // Also created on first read, so FixResults is never null when read.
            get => fixResults ?? (fixResults = new DefinitionFixResults());
            set => fixResults = value;
        }
    }
}
