namespace TorvoTor.PerfectIt.Core;

/// <summary>
/// Word lists shared by the gather steps.
/// </summary>
public static class GlobalVars
{
    /// <summary>Words that begin the title of a table, figure or box.</summary>
    public static class TableWords
    {
        /// <summary>The title words, separated by spaces.</summary>
        public static string fnTableTitles => "Table Figure Box Chart Exhibit Graph Diagram Illustration Map Plate Panel";
    }
}
