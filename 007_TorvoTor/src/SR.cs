/// <summary>
/// Names of the add-in's own files (written by the core helper with only the member its callers use).
/// </summary>
public static class SR
{
    /// <summary>The file the debug log is written to, in the add-in's local folder.</summary>
    public const string DebugFile = "DebugLog.txt";
}
