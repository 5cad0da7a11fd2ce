namespace TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy
{
    /// <summary>Messages the clean-up and the task pane show, and the keys of tracked preferences.</summary>
    public static class Constants
    {
        /// <summary>The keys under which the user's preferences track flags.</summary>
        public static class PreferencesIndex
        {
            /// <summary>Set once the user has chosen a style other than MyStyle in the task pane.</summary>
            public const string PerfectItTaskPaneChanged = "PerfectItTaskPaneChanged";
        }

        public const string ERR_CUSTOMIZE = "The document is empty. There is nothing to clean up.";

        public const string ERR_DOC = "No document is open. Open a document and try again.";

        public const string MSG_NOTHING_FIXED = "Nothing needed to be fixed.";

        public const string MSG_PROPER_BUG1 = "hit an error. Please report it with the log below.";

        public const string MSG_PROTECTED = "The document is protected. Remove the protection and try again.";

        public const string MSG_WARN_REVISIONS = "The document has tracked changes or change tracking is on. Switch to Interactive revisions mode?";

        public const string MSG_WARN_REVISIONS_MATCH = "Changes made while revisions are shown may not match the text you see.";

        public const string MSG_WARN_REVISIONS_SELECTION = "Revisions mode cannot be used on a selection. The whole document will be cleaned up.";

        public const string WARN_INSTRUCTIONS = "is working. Please do not type in the document until it has finished.";

        public const string WARN_PROGRESS = " progress";

        public const string WARN_RUNNING = "Please wait:";
    }
}
