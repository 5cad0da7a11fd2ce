using System.Linq;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.Checks;

/// <summary>
/// Preparations of the gathered paragraph types for one check run.
/// </summary>
public static class GatherDataExtensions
{
    /// <summary>
    /// The paragraph types with every paragraph outside the checked range set to
    /// <see cref="SectionParagraphTypes.None"/>, so the checks skip it.
    /// </summary>
    public static int[] BlankExpectedParasOutsideOfRange(this int[] expectedParaTypes, SectionsData sections)
    {
        if (expectedParaTypes == null || sections == null) return expectedParaTypes;
        var result = (int[])expectedParaTypes.Clone();
        for (int i = 1; i < result.Length; i++)
        {
            var bounds = sections.ParagraphRanges.Find(ParagraphKey.New(i));
            if (bounds.IsSome && bounds.Map(b => b.EndValue <= sections.Start.Value || b.StartValue >= sections.End.Value).IfNone(false))
                result[i] = SectionParagraphTypes.None;
        }
        return result;
    }

    /// <summary>
    /// The paragraph types as a check reads them: the capitalisation checks read headings as
    /// headings and table cells as cells, and the list checks read a paragraph typed like a list
    /// item as one; every other type reads as body text (blank paragraphs stay blank).
    /// </summary>
    public static int[] TransformToTestSpecificParagraphs(this int[] expectedParaTypes, CheckType checkType)
    {
        if (expectedParaTypes == null) return null;
        bool Keep(int t) =>
            t == SectionParagraphTypes.None || t == SectionParagraphTypes.Blank
            || (SectionParagraphTypes.IsHeading(t) && (checkType == CheckTypes.CapOfHeadings || checkType == CheckTypes.CapOfPhrases))
            || (t == SectionParagraphTypes.TableCell && (checkType == CheckTypes.CapInTbls || checkType == CheckTypes.TablePunc))
            || (SectionParagraphTypes.IsList(t) && (checkType == CheckTypes.BulletPuncWithinAList || checkType == CheckTypes.PuncWithinANoList
                                                    || checkType == CheckTypes.BulletCapWithinAList || checkType == CheckTypes.CapWithinANoList))
            || (t == SectionParagraphTypes.Caption && (checkType == CheckTypes.TableTitlesConsistency || checkType == CheckTypes.TableTitlesMissing
                                                       || checkType == CheckTypes.TableBoxFigureOrder));
        return expectedParaTypes.Select(t => Keep(t) ? t : SectionParagraphTypes.Body).ToArray();
    }
}
