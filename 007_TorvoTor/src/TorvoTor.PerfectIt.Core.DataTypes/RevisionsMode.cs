namespace TorvoTor.PerfectIt.Core.DataTypes;

/// <summary>
/// How text inside tracked changes is treated when issues are fixed. The three choices carry a
/// name per screen that offers them: the options form (Never / AlwaysIfShorter /
/// AlwaysWithOutput), the task pane (Ignore / IgnoreWarning / CorrectWithWarning), Cleanup
/// (Off / Interactive / Automatic) and AutoFix (IgnoreExisting / AskEachTime / AcceptAll); the
/// names of one choice share its value, so a choice made on one screen holds on the others.
/// </summary>
public enum RevisionsMode
{
    /// <summary>Leave text in tracked changes alone.</summary>
    Never = 0,
    Ignore = Never,
    Off = Never,
    IgnoreExisting = Never,

    /// <summary>Ask, or warn, before changing text in tracked changes.</summary>
    AlwaysIfShorter = 1,
    IgnoreWarning = AlwaysIfShorter,
    Interactive = AlwaysIfShorter,
    AskEachTime = AlwaysIfShorter,

    /// <summary>Change text in tracked changes too, and say so in the output.</summary>
    AlwaysWithOutput = 2,
    CorrectWithWarning = AlwaysWithOutput,
    Automatic = AlwaysWithOutput,
    AcceptAll = AlwaysWithOutput,
    All = AlwaysWithOutput,

    /// <summary>Batch runs: report tracked changes in banners of the results.</summary>
    Banners = 3,
}
