namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// One group of results of a check: the form found most (main), the other form (reverse), how
/// often each occurs, and the codes the task pane and the fixes read. Becomes one row of
/// <c>TestData.arrResultsString</c> / <c>arrResultsCount</c>.
/// </summary>
public sealed class ResultGroup
{
    /// <summary>String column 0: the main form, searched in the document.</summary>
    public string Main { get; set; } = string.Empty;

    /// <summary>String column 1: the reverse (other) form, searched in the document.</summary>
    public string Reverse { get; set; } = string.Empty;

    /// <summary>String column 2: paragraphs of the main form as "|3|7|", or further text.</summary>
    public string Extra { get; set; } = string.Empty;

    /// <summary>String column 3: paragraphs of the reverse form as "|3|7|", or a definition.</summary>
    public string Extra2 { get; set; } = string.Empty;

    /// <summary>String column 4: the text shown for the group in the result list.</summary>
    public string Display { get; set; } = string.Empty;

    public int MainCount { get; set; }
    public int ReverseCount { get; set; }

    /// <summary>Count column 2: the kind of group (a check-specific code).</summary>
    public int Code { get; set; }

    /// <summary>Count column 3: the style's preference for the group (0 = consistency).</summary>
    public int Preference { get; set; }

    /// <summary>Count column 4: the paragraph the group is in, or -1.</summary>
    public int Paragraph { get; set; } = -1;

    /// <summary>Whether the two forms are searched matching letter case.</summary>
    public bool MatchCase { get; set; }
}
