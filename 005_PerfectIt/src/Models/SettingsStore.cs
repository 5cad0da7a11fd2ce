namespace PerfectIt.Models
{
    /// <summary>
    /// Answers the user gave once in this session, so they are not asked again.
    /// </summary>
    public class SettingsStore
    {
        /// <summary>Whether text in comments is left out of the summary of errors.</summary>
        public bool IgnoreTextInComments { get; set; }
    }
}
