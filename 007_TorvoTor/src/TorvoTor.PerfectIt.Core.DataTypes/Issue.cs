using System.Collections.Generic;
using System.Linq;

namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// One result group of a check as the regression harness compares it: the texts found and how
/// many locations each has. Two issues are equal when all of these are.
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

    public override bool Equals(object obj) =>
        obj is Issue o && o.ClassicGroupNumber == ClassicGroupNumber && o.MainTextFound == MainTextFound
        && o.ReverseTextFound == ReverseTextFound && o.MainLocationsCount == MainLocationsCount
        && o.ReverseLocationsCount == ReverseLocationsCount
        && (o.ExtraMainLocations ?? new List<int>()).SequenceEqual(ExtraMainLocations ?? new List<int>())
        && (o.ExtraReverseLocations ?? new List<int>()).SequenceEqual(ExtraReverseLocations ?? new List<int>());

    public override int GetHashCode() =>
        (MainTextFound ?? string.Empty).GetHashCode() ^ (ReverseTextFound ?? string.Empty).GetHashCode() ^ (MainLocationsCount << 8) ^ ReverseLocationsCount;

    public override string ToString() => $"{MainTextFound} ({MainLocationsCount}) / {ReverseTextFound} ({ReverseLocationsCount})";
}
