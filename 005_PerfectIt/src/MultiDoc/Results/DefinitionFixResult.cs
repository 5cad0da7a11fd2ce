/*
 * Groups the fix items for one result into four separate lists that start empty.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace PerfectIt.MultiDoc.Results
{
    public class DefinitionFixResult
    {
        /// <summary>
        /// All four lists are created here and the fields are readonly, so each property always
        /// returns the same non-null list. Callers fill or empty it in place but can't replace it.
        /// </summary>
        public DefinitionFixResult()
        {
            mainLocations = new List<DefinitionFixResultItem>();

            reverseLocations = new List<DefinitionFixResultItem>();

            extraMainLocations = new List<DefinitionFixResultItem>();

            extraReverseLocations = new List<DefinitionFixResultItem>();
        }

        /// <summary>
        /// Hidden from the debugger so each list shows once, under its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<DefinitionFixResultItem> mainLocations;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<DefinitionFixResultItem> reverseLocations;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<DefinitionFixResultItem> extraMainLocations;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<DefinitionFixResultItem> extraReverseLocations;

        public List<DefinitionFixResultItem> MainLocations => mainLocations;

        public List<DefinitionFixResultItem> ReverseLocations => reverseLocations;

        public List<DefinitionFixResultItem> ExtraMainLocations => extraMainLocations;

        public List<DefinitionFixResultItem> ExtraReverseLocations => extraReverseLocations;
    }
}
