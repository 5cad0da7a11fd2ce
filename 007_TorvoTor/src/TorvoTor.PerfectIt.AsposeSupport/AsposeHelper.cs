namespace TorvoTor.PerfectIt.AsposeSupport;

/// <summary>
/// Set-up of the document library before the gather reads documents.
/// </summary>
public static class AsposeHelper
{
    /// <summary>
    /// Readies the document library. The stand-in library here needs no licence file, so there
    /// is nothing to load.
    /// </summary>
    public static void InitializeLicense()
    {
    }
}
