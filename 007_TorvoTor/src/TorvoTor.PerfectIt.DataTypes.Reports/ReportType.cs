namespace TorvoTor.PerfectIt.DataTypes.Reports
{
    /// <summary>
    /// A report the user can run on the document.
    /// </summary>
    public class ReportType
    {
        public ReportType(string displayName)
        {
            DisplayName = DisplayText.New(displayName);
        }

        /// <summary>Gets the name shown in the list of reports.</summary>
        public DisplayText DisplayName { get; }

        public override string ToString() => DisplayName.Value;
    }
}
