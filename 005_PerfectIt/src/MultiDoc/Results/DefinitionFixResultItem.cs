/*
 * Plain holder for one fix entry's four strings: Context, Original, Fixed and Undone.
 */
using System.Diagnostics;

namespace PerfectIt.MultiDoc.Results
{
    public class DefinitionFixResultItem
    {
        /// <summary>
        /// Each field starts null, and the properties only get and set it, with no checks. The
        /// fields are hidden from the debugger so each value shows once, under its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string context;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string original;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fixedValue;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string undone;

        public string Context
        {
            get => context;
            set => context = value;
        }

        public string Original
        {
            get => original;
            set => original = value;
        }

        public string Fixed
        {
            get => fixedValue;
            set => fixedValue = value;
        }

        public string Undone
        {
            get => undone;
            set => undone = value;
        }
    }
}
