using System;
using System.Linq;
using LanguageExt;

namespace TorvoTor.PerfectIt.DataTypes.Sections;

/// <summary>
/// The stretches of the document a check works on and the ones it must skip: the checked range
/// (Start–End), each paragraph's bounds, and the quotes, bookmarked regions, headings, abstracts,
/// tables, figure titles, references, fields and sections found in it. Immutable; every change
/// gives a new value.
/// </summary>
public sealed class SectionsData
{
    public SectionsData(
        TextPosition start,
        TextPosition end,
        Map<QuoteKey, TextBounds> quoteRanges,
        Map<BookmarkKey, TextBounds> bookmarkRanges,
        Map<ParagraphKey, TextBounds> paragraphRanges,
        Map<HeaderKey, TextBounds> headerRanges,
        Map<AbstractKey, TextBounds> abstractRanges,
        Map<TableKey, TextBounds> tableRanges,
        Map<FigureTitleKey, TextBounds> figureTitleRanges,
        Map<ReferenceKey, TextBounds> referenceRanges,
        Map<FieldKey, TextBounds> fieldRanges,
        Map<SectionKey, TextBounds> sectionRanges,
        Map<ParagraphKey, bool> affectedParaRanges)
    {
        Start = start ?? TextPosition.New(0);
        End = end ?? TextPosition.New(int.MaxValue);
        QuoteRanges = quoteRanges;
        BookmarkRanges = bookmarkRanges;
        ParagraphRanges = paragraphRanges;
        HeaderRanges = headerRanges;
        AbstractRanges = abstractRanges;
        TableRanges = tableRanges;
        FigureTitleRanges = figureTitleRanges;
        ReferenceRanges = referenceRanges;
        FieldRanges = fieldRanges;
        SectionRanges = sectionRanges;
        AffectedParaRanges = affectedParaRanges;
    }

    /// <summary>No ranges, and the whole document as the checked range.</summary>
    public static SectionsData Empty { get; } = new SectionsData(null, null, default, default, default, default, default, default, default, default, default, default, default);

    public TextPosition Start { get; }
    public TextPosition End { get; }
    public Map<QuoteKey, TextBounds> QuoteRanges { get; }
    public Map<BookmarkKey, TextBounds> BookmarkRanges { get; }
    public Map<ParagraphKey, TextBounds> ParagraphRanges { get; }
    public Map<HeaderKey, TextBounds> HeaderRanges { get; }
    public Map<AbstractKey, TextBounds> AbstractRanges { get; }
    public Map<TableKey, TextBounds> TableRanges { get; }
    public Map<FigureTitleKey, TextBounds> FigureTitleRanges { get; }
    public Map<ReferenceKey, TextBounds> ReferenceRanges { get; }
    public Map<FieldKey, TextBounds> FieldRanges { get; }
    public Map<SectionKey, TextBounds> SectionRanges { get; }

    /// <summary>Paragraphs marked for removal from the checked text (e.g. reference paragraphs).</summary>
    public Map<ParagraphKey, bool> AffectedParaRanges { get; }

    /// <summary>Lens on the bookmark ranges.</summary>
    public static readonly Lens<SectionsData, Map<BookmarkKey, TextBounds>> bookmarkRanges =
        Lens<SectionsData, Map<BookmarkKey, TextBounds>>.New(s => s.BookmarkRanges, v => s => s.With(BookmarkRanges: v));

    /// <summary>Lens on the paragraph ranges.</summary>
    public static readonly Lens<SectionsData, Map<ParagraphKey, TextBounds>> paragraphRanges =
        Lens<SectionsData, Map<ParagraphKey, TextBounds>>.New(s => s.ParagraphRanges, v => s => s.With(ParagraphRanges: v));

    /// <summary>A copy with the given members replaced; a null argument keeps the member.</summary>
    public SectionsData With(
        TextPosition Start = null,
        TextPosition End = null,
        Map<QuoteKey, TextBounds>? QuoteRanges = null,
        Map<BookmarkKey, TextBounds>? BookmarkRanges = null,
        Map<ParagraphKey, TextBounds>? ParagraphRanges = null,
        Map<HeaderKey, TextBounds>? HeaderRanges = null,
        Map<AbstractKey, TextBounds>? AbstractRanges = null,
        Map<TableKey, TextBounds>? TableRanges = null,
        Map<FigureTitleKey, TextBounds>? FigureTitleRanges = null,
        Map<ReferenceKey, TextBounds>? ReferenceRanges = null,
        Map<FieldKey, TextBounds>? FieldRanges = null,
        Map<SectionKey, TextBounds>? SectionRanges = null,
        Map<ParagraphKey, bool>? AffectedParaRanges = null) =>
        new SectionsData(
            Start ?? this.Start,
            End ?? this.End,
            QuoteRanges ?? this.QuoteRanges,
            BookmarkRanges ?? this.BookmarkRanges,
            ParagraphRanges ?? this.ParagraphRanges,
            HeaderRanges ?? this.HeaderRanges,
            AbstractRanges ?? this.AbstractRanges,
            TableRanges ?? this.TableRanges,
            FigureTitleRanges ?? this.FigureTitleRanges,
            ReferenceRanges ?? this.ReferenceRanges,
            FieldRanges ?? this.FieldRanges,
            SectionRanges ?? this.SectionRanges,
            AffectedParaRanges ?? this.AffectedParaRanges);

    /// <summary>A copy with the paragraph ranges replaced.</summary>
    public SectionsData With(Map<ParagraphKey, TextBounds> paragraphRanges) => With(ParagraphRanges: paragraphRanges);

    /// <summary>A copy with the bookmark ranges replaced.</summary>
    public SectionsData With(Map<BookmarkKey, TextBounds> bookmarkRanges) => With(BookmarkRanges: bookmarkRanges);

    private Map<K, TextBounds> FromParagraphs<K>(Func<int, bool> include, Func<int, K> key)
    {
        var result = Map<K, TextBounds>();
        foreach (var (k, bounds) in ParagraphRanges)
        {
            if (k.Value > 0 && include(k.Value)) result = result.AddOrUpdate(key(k.Value), bounds);
        }
        return result;
    }

    private static Map<K, V> Map<K, V>() => LanguageExt.Map.empty<K, V>();

    private static int TypeAt(int[] types, int index) => types != null && index >= 0 && index < types.Length ? types[index] : 0;

    /// <summary>The paragraphs whose gathered type is a heading become the header ranges.</summary>
    public SectionsData FillHeaderRanges(int[] paragraphTypes) =>
        With(HeaderRanges: FromParagraphs(i => SectionParagraphTypes.IsHeading(TypeAt(paragraphTypes, i)), HeaderKey.New));

    /// <summary>The paragraphs inside tables become the table ranges.</summary>
    public SectionsData FillTableRanges(int[] paragraphTypes) =>
        With(TableRanges: FromParagraphs(i => TypeAt(paragraphTypes, i) == SectionParagraphTypes.TableCell, TableKey.New));

    /// <summary>The table, box and figure titles become the figure title ranges.</summary>
    public SectionsData FillFigureTitleRanges(int[] paragraphTypes) =>
        With(FigureTitleRanges: FromParagraphs(i => TypeAt(paragraphTypes, i) == SectionParagraphTypes.Caption, FigureTitleKey.New));

    /// <summary>The abstract paragraphs become the abstract ranges.</summary>
    public SectionsData FillAbstractRanges(bool[] isAbstract) =>
        With(AbstractRanges: FromParagraphs(i => isAbstract != null && i < isAbstract.Length && isAbstract[i], AbstractKey.New));

    /// <summary>
    /// The reference-list paragraphs, and those marked in <see cref="AffectedParaRanges"/>, become
    /// the reference ranges. With <paramref name="referencesOnly"/> only the reference-list
    /// paragraphs count.
    /// </summary>
    public SectionsData FillReferenceRanges(int[] paragraphTypes, bool referencesOnly) =>
        With(ReferenceRanges: FromParagraphs(
            i => TypeAt(paragraphTypes, i) == SectionParagraphTypes.Reference
                 || (!referencesOnly && AffectedParaRanges.Find(ParagraphKey.New(i)).IfNone(false)),
            ReferenceKey.New));

    private bool InsideChecked(TextBounds bounds) =>
        bounds.HasStart && bounds.HasEnd && bounds.StartValue >= Start.Value && bounds.EndValue <= End.Value;

    private static bool Clear<K>(Map<K, TextBounds> map, TextBounds bounds) => !map.Values.Any(r => r.Overlaps(bounds));

    /// <summary>Whether <paramref name="bounds"/> lies outside every heading.</summary>
    public bool IsRangeOutsideOfHeaders(TextBounds bounds) => Clear(HeaderRanges, bounds);

    /// <summary>Whether <paramref name="bounds"/> lies outside every reference and reference field.</summary>
    public bool IsRangeOutsideOfReferences(TextBounds bounds) => Clear(ReferenceRanges, bounds) && Clear(FieldRanges, bounds);

    /// <summary>
    /// Whether a found stretch may be reported: it lies inside the checked range and outside the
    /// quotes, abstracts, tables, figure titles and references the style skips. (Bookmarked
    /// ranges mark captions or regions for the callers that read them; they don't limit this.)
    /// </summary>
    public bool IsRangeAllowed(TextBounds bounds)
    {
        if (bounds == null || !InsideChecked(bounds)) return false;
        return Clear(QuoteRanges, bounds)
               && Clear(AbstractRanges, bounds)
               && Clear(TableRanges, bounds)
               && Clear(FigureTitleRanges, bounds)
               && IsRangeOutsideOfReferences(bounds);
    }
}
