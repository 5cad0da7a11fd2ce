namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// Document text a fix needs beside its own ranges: the phrases written in capitals and the
/// text of the checked range.
/// </summary>
public class DraftData
{
    public string CappedPhrases { get; set; }
    public string Text { get; set; }
}
