namespace TorvoTor.PerfectIt.Core;

/// <summary>
/// Shows how far a long job (gathering, checking, finding ranges) has got.
/// </summary>
public interface IProgressUpdateService
{
    /// <summary>The value the whole progress bar stands for.</summary>
    int ValueOfTotalBar { get; set; }

    /// <summary>
    /// Reports progress: <paramref name="count"/> of <paramref name="topValue"/> items done in a
    /// step that takes <paramref name="proportionOfBar"/> percent of the bar; a non-zero
    /// <paramref name="countDirect"/> sets the bar to that percentage.
    /// </summary>
    void TrackProgress(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0);

    /// <summary>Starts the bar again from empty.</summary>
    void ResetProgressTracking();
}
