using System.Linq;
using TorvoTor.PerfectIt.Core.DataTypes;

namespace TorvoTor.PerfectIt.Core.Gather.DataTypes;

/// <summary>
/// Copies of result values.
/// </summary>
public static class ObjectExtensions
{
    /// <summary>A copy of the issue that shares nothing with it.</summary>
    public static Issue DeepCopy(Issue issue) =>
        issue == null ? null : new Issue
        {
            ClassicGroupNumber = issue.ClassicGroupNumber,
            MainTextFound = issue.MainTextFound,
            ReverseTextFound = issue.ReverseTextFound,
            MainLocationsCount = issue.MainLocationsCount,
            ReverseLocationsCount = issue.ReverseLocationsCount,
            ExtraMainLocations = issue.ExtraMainLocations?.ToList(),
            ExtraReverseLocations = issue.ExtraReverseLocations?.ToList(),
        };
}
