namespace TorvoTor.PerfectIt.Core.DataTypes.Wrappers;

/// <summary>
/// A document's text with its paragraphs, as written to the multi-document results.
/// </summary>
public interface IDraftData
{
}
