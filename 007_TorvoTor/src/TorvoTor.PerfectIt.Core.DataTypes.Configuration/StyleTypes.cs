namespace TorvoTor.PerfectIt.Core.DataTypes.Configuration;

/// <summary>
/// The style points; a style-points result has one row per style point, at the row of its value.
/// </summary>
public enum StyleTypes
{
    AbbreviationFormat = 0,
    ConvertHyphenToEnDash = 1,
    SpacingAroundDashes = 2,
    Percentages = 3,
    ThousandSeparator = 4,
    Decimals = 5,
    MeasurementNonBreakingSpaces = 6,
    Ordinals = 7,
    QuotesWithPunctuation = 8,
}
