namespace PerfectIt
{
    /// <summary>
    /// The kind of entry in the task pane's lists.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>An issue found by a check.</summary>
        Check = 0,

        /// <summary>An issue that the fix button can correct: every issue a check lists.</summary>
        Fixable = Check,

        /// <summary>A report the user can run.</summary>
        Report,

        /// <summary>An additional task the user can run.</summary>
        Task,
    }
}
