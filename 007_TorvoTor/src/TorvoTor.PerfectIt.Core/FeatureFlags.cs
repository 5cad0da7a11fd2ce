using System;

namespace TorvoTor.PerfectIt.Core;

/// <summary>
/// The features an edition switches on.
/// </summary>
[Flags]
public enum FeatureFlags
{
    Reports = 1,
    AdditionalTasks = 2,
    MultiDoc = 4,
    StyleSheetEditor = 8,
    All = Reports | AdditionalTasks | MultiDoc | StyleSheetEditor,
}
