namespace PerfectIt.MultiDoc
{
    /// <summary>
    /// What the multi-document run does with each document.
    /// </summary>
    public enum MultiDocTestType
    {
        /// <summary>Runs the checks and logs the issues found.</summary>
        Error = 0,

        /// <summary>Runs the checks and fixes the issues.</summary>
        Fix,

        /// <summary>Writes the gathered document data.</summary>
        Gather,

        /// <summary>Runs every check through the regression harness and exports the results as JSON.</summary>
        Dynamic,
    }
}
