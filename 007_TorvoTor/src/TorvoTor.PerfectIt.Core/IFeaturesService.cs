using System.Collections.Generic;
using TorvoTor.PerfectIt.DataTypes.Reports;
using TorvoTor.PerfectIt.DataTypes.Tasks;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core;

/// <summary>
/// What the installed edition offers: its name, its checks, tasks and reports.
/// </summary>
public interface IFeaturesService
{
    string ApplicationName { get; }

    /// <summary>The checks, in run order.</summary>
    List<CheckType> AvailableTests { get; }

    List<TaskType> AvailableAdditionalTasks { get; }

    List<ReportType> AvailableReports { get; }
}
