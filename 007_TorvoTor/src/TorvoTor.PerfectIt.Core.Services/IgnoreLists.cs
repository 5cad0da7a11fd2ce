using System.Collections.Generic;

namespace TorvoTor.PerfectIt.Core.Services;

/// <summary>
/// Words the range search leaves alone.
/// </summary>
public static class IgnoreLists
{
    /// <summary>Words ending in -er or -re whose other spelling is a different word (upper case).</summary>
    public static HashSet<string> ErReWordsToIgnore { get; } = new HashSet<string>
    {
        "ACRE", "ACRES", "CADRE", "GENRE", "LUCRE", "MASSACRE", "MEDIOCRE", "OGRE", "TIMBRE", "WHERE", "THERE", "HERE", "MERE", "SINCERE",
        "SEVERE", "WERE", "PRE", "ORDER", "WATER", "AFTER", "OFFER", "NEVER", "OVER", "UNDER", "OTHER", "PAPER", "NUMBER", "MEMBER",
    };
}
