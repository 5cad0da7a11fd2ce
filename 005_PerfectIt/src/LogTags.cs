namespace PerfectIt
{
    /// <summary>
    /// Tags for trace entries.
    /// </summary>
    public enum LogTags
    {
        /// <summary>Detailed diagnostic tracing.</summary>
        VerboseDiagnostic,

        /// <summary>The code reached a state it should not.</summary>
        UnexpectedFlowException,
    }
}
