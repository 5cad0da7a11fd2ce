using System.Collections.Generic;

namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// One result group of a check as the regression harness compares it: the texts found and how
/// many locations each has.
/// </summary>
public class Issue
{
    public int ClassicGroupNumber { get; set; }
    public string MainTextFound { get; set; }
    public string ReverseTextFound { get; set; }
    public int MainLocationsCount { get; set; }
    public int ReverseLocationsCount { get; set; }
    public List<int> ExtraMainLocations { get; set; } = new List<int>();
    public List<int> ExtraReverseLocations { get; set; } = new List<int>();
}
