using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// Builds a <see cref="SectionsData"/> from the checked range and its maps in one call.
/// </summary>
public static class SectionExtensions
{
    /// <summary>A copy of <paramref name="sections"/> with the checked range and the given maps; a null map keeps the old one.</summary>
    public static SectionsData With(SectionsData sections, TextPosition start, TextPosition end,
        Map<QuoteKey, TextBounds>? quoteRanges = null,
        Map<BookmarkKey, TextBounds>? bookmarkRanges = null,
        Map<ParagraphKey, TextBounds>? paragraphRanges = null,
        Map<HeaderKey, TextBounds>? headerRanges = null,
        Map<AbstractKey, TextBounds>? abstractRanges = null,
        Map<TableKey, TextBounds>? tableRanges = null,
        Map<FigureTitleKey, TextBounds>? figTitleRanges = null,
        Map<ReferenceKey, TextBounds>? referenceRanges = null,
        Map<FieldKey, TextBounds>? fieldRanges = null,
        Map<SectionKey, TextBounds>? sectionRanges = null,
        Map<ParagraphKey, bool>? affectedParaRanges = null) =>
        (sections ?? SectionsData.Empty).With(start, end, quoteRanges, bookmarkRanges, paragraphRanges, headerRanges,
            abstractRanges, tableRanges, figTitleRanges, referenceRanges, fieldRanges, sectionRanges, affectedParaRanges);
}
