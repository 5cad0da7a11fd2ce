namespace TorvoTor.PerfectIt.Core.Services;

/// <summary>
/// A progress service that shows nothing, for jobs run without a window.
/// </summary>
public class NullProgressUpdateService : IProgressUpdateService
{
    public int ValueOfTotalBar { get; set; }

    public void TrackProgress(int count = 0, int topValue = 0, int proportionOfBar = 0, int countDirect = 0)
    {
    }

    public void ResetProgressTracking()
    {
    }
}
