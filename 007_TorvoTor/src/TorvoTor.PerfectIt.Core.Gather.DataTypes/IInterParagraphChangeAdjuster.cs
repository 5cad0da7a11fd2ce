using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.Gather.DataTypes;

/// <summary>
/// Realigns gathered paragraph data with the document's paragraphs as they are now.
/// </summary>
public interface IInterParagraphChangeAdjuster
{
    (ParagraphAdjustmentData adjustmentData, SectionsData sectionsData) AdjustFor(ParagraphAdjustmentData data, SectionsData sections);
}
