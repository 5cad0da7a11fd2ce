namespace TorvoTor.PerfectIt.Core.DataTypes.Reports;

/// <summary>
/// What the pane is doing while it lists every issue of the document: waiting, or listing.
/// </summary>
public enum UiState
{
    Idle = 0,
    Listing = 1,
}
