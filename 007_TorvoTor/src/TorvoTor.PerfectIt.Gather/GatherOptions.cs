namespace TorvoTor.PerfectIt.Gather;

/// <summary>
/// What the gather reads: hidden text, field codes, the reference list and the foot- and
/// endnotes.
/// </summary>
public sealed class GatherOptions
{
    public GatherOptions(bool includeHiddenText, bool includeFieldCodes, bool ignoreReferences, bool ignoreFootnotes)
    {
        IncludeHiddenText = includeHiddenText;
        IncludeFieldCodes = includeFieldCodes;
        IgnoreReferences = ignoreReferences;
        IgnoreFootnotes = ignoreFootnotes;
    }

    public bool IncludeHiddenText { get; }
    public bool IncludeFieldCodes { get; }
    public bool IgnoreReferences { get; }
    public bool IgnoreFootnotes { get; }
}
