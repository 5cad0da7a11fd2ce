using System.Collections.Generic;

namespace TorvoTor.PerfectIt.Core.DataTypes.Wrappers;

/// <summary>
/// The plain form of <see cref="IDraftData"/>, holding the gathered data it was made from.
/// </summary>
public class BareDraftData : IDraftData
{
    public string Text { get; set; }

    public List<ParagraphInfo> ParagraphInfo { get; set; } = new List<ParagraphInfo>();

    /// <summary>Gets or sets the gathered data the draft was made from.</summary>
    public GatherData GatherResults { get; set; }
}
