using System.Collections.Generic;

namespace TorvoTor.PerfectIt.Core.DataTypes.Wrappers;

/// <summary>
/// A document's text with its paragraphs, as written to the multi-document results.
/// </summary>
public interface IDraftData
{
    /// <summary>Gets the document text.</summary>
    string Text { get; }

    /// <summary>Gets where each paragraph stands in the text and what it is.</summary>
    List<ParagraphInfo> ParagraphInfo { get; }
}
