/*
 * Packs the per-paragraph arrays of a gather into immutable sequences and lets the injected
 * adjuster realign them together with the sections. The results are then copied into a new
 * GatherData built from the old one; the passed-in object's own fields are not assigned.
 */
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Gather.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Styles.DataTypes.Legacy.Extensions;

/// <summary>
/// Brings the gather data up to date with a document edited since the gather: the adjuster
/// realigns the per-paragraph data, and the result is written back into a copy of the gather
/// data with the document's current text.
/// </summary>
public sealed class ParagraphAdjuster
{
    private readonly IInterParagraphChangeAdjuster adjuster;

    public ParagraphAdjuster(IInterParagraphChangeAdjuster adjuster) => this.adjuster = adjuster;

    public (GatherData, SectionsData) AdjustExpected(GatherData gatherData, SectionsData sections, string documentText)
    {
        // With no expected paragraph types there is nothing to realign, so both inputs come back
        // as they are, including a null gather.
        if (gatherData?.arrExpectedParaTypes == null) return (gatherData, sections);

        // Any other missing array becomes an empty sequence, so the adjuster never receives null.
        var data = new ParagraphAdjustmentData(
            gatherData.arrExpectedParaTypes.ToSeq(),
            (gatherData.arrIsAbstract ?? new bool[0]).ToSeq(),
            (gatherData.WordCountInEachParaFromSplit ?? new int[0]).ToSeq(),
            (gatherData.arrFigurePoints ?? new int[0]).ToSeq(),
            (gatherData.arrSimpleHeadingCase ?? new int[0]).ToSeq(),
            (gatherData.arrStrUcaseFirstWordsSplit ?? new string[0]).ToSeq(),
            (gatherData.arrParagraphStrings ?? new string[0]).ToSeq());

        var (adjusted, adjustedSections) = adjuster.AdjustFor(data, sections);

        // Null paragraph texts from the adjuster become empty strings, and a null documentText
        // keeps the gather's old text.
        var result = new GatherData(gatherData)
        {
            arrExpectedParaTypes = adjusted.ExpectedTypes.ToArray(),
            arrIsAbstract = adjusted.IsAbstract.ToArray(),
            WordCountInEachParaFromSplit = adjusted.WordCountPerParagraph.ToArray(),
            arrFigurePoints = adjusted.FigurePoints.ToArray(),
            arrSimpleHeadingCase = adjusted.SimpleHeadingCase.ToArray(),
            arrStrUcaseFirstWordsSplit = adjusted.UpperCaseFirstWords.ToArray(),
            arrParagraphStrings = adjusted.ParagraphTexts.Map(t => t ?? string.Empty).ToArray(),
            DocumentText = documentText ?? gatherData.DocumentText,
        };
        return (result, adjustedSections);
    }
}
