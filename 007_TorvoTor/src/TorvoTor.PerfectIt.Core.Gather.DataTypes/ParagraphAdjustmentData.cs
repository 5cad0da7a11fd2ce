using LanguageExt;

namespace TorvoTor.PerfectIt.Core.Gather.DataTypes;

/// <summary>
/// The per-paragraph gather data that must follow paragraphs added or removed since the
/// gather: expected types, abstract flags, word counts, figure points, heading case, upper-case
/// first words and the paragraphs' texts (slot 0 unused, as in the gather arrays).
/// </summary>
public sealed class ParagraphAdjustmentData
{
    public ParagraphAdjustmentData(Seq<int> expectedTypes, Seq<bool> isAbstract, Seq<int> wordCountPerParagraph, Seq<int> figurePoints,
        Seq<int> simpleHeadingCase, Seq<string> upperCaseFirstWords, Seq<string> paragraphTexts)
    {
        ExpectedTypes = expectedTypes;
        IsAbstract = isAbstract;
        WordCountPerParagraph = wordCountPerParagraph;
        FigurePoints = figurePoints;
        SimpleHeadingCase = simpleHeadingCase;
        UpperCaseFirstWords = upperCaseFirstWords;
        ParagraphTexts = paragraphTexts;
    }

    public Seq<int> ExpectedTypes { get; }
    public Seq<bool> IsAbstract { get; }
    public Seq<int> WordCountPerParagraph { get; }
    public Seq<int> FigurePoints { get; }
    public Seq<int> SimpleHeadingCase { get; }
    public Seq<string> UpperCaseFirstWords { get; }
    public Seq<string> ParagraphTexts { get; }

    /// <summary>A copy with the given members replaced; null keeps a member.</summary>
    public ParagraphAdjustmentData With(Seq<int>? ExpectedTypes = null, Seq<bool>? IsAbstract = null, Seq<int>? WordCountPerParagraph = null,
        Seq<int>? FigurePoints = null, Seq<int>? SimpleHeadingCase = null, Seq<string>? UpperCaseFirstWords = null, Seq<string>? ParagraphTexts = null) =>
        new ParagraphAdjustmentData(
            ExpectedTypes ?? this.ExpectedTypes,
            IsAbstract ?? this.IsAbstract,
            WordCountPerParagraph ?? this.WordCountPerParagraph,
            FigurePoints ?? this.FigurePoints,
            SimpleHeadingCase ?? this.SimpleHeadingCase,
            UpperCaseFirstWords ?? this.UpperCaseFirstWords,
            ParagraphTexts ?? this.ParagraphTexts);
}
