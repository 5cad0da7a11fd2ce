namespace TorvoTor.PerfectIt.Styles.Legacy.DataTypes
{
    /// <summary>
    /// Which parts of the document a style tells the checks to skip.
    /// </summary>
    public class TextSectionPreferences
    {
        public bool IgnoreFootnotes { get; set; }

        public bool IgnoreItalics { get; set; }

        public bool IgnoreReferences { get; set; }

        public bool IgnoreSectionsWithDoNotCheckSpelling { get; set; }

        /// <summary>Names of Word styles whose text is skipped, separated by semicolons; empty for none.</summary>
        public string StyleToIgnore { get; set; } = string.Empty;
    }
}
