using System.Linq;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Sections;

namespace TorvoTor.PerfectIt.Core.Checks.Configuration;

/// <summary>
/// Which checks a gathered document gives something to look at.
/// </summary>
public static class CheckTypeExtensions
{
    /// <summary>
    /// Whether running <paramref name="checkType"/> over <paramref name="gatherData"/> can find
    /// anything: the list checks need lists, the table checks table cells, the heading check
    /// headings; the text checks need text. When all checks are cycled
    /// (<paramref name="cycleAllTests"/>) the jobs that are not document checks are skipped.
    /// </summary>
    public static bool DoWeNeedToRunCheck(CheckType checkType, GatherData gatherData, bool cycleAllTests)
    {
        if (checkType == null || checkType == CheckType.Empty) return false;
        if (cycleAllTests && CheckTypes.OtherJobs.Contains(checkType)) return false;
        var types = gatherData?.arrExpectedParaTypes ?? new int[0];
        bool Has(System.Func<int, bool> test) => types.Any(test);
        if (checkType == CheckTypes.BulletPuncWithinAList || checkType == CheckTypes.BulletCapWithinAList)
            return Has(t => t == SectionParagraphTypes.Bullet);
        if (checkType == CheckTypes.PuncWithinANoList || checkType == CheckTypes.CapWithinANoList)
            return Has(t => t == SectionParagraphTypes.NumberedList);
        if (checkType == CheckTypes.TablePunc || checkType == CheckTypes.CapInTbls)
            return Has(t => t == SectionParagraphTypes.TableCell);
        if (checkType == CheckTypes.CapOfHeadings)
            return Has(SectionParagraphTypes.IsHeading);
        return (gatherData?.arrParagraphStrings ?? new string[0]).Any(s => !string.IsNullOrWhiteSpace(s))
               || !string.IsNullOrWhiteSpace(gatherData?.DocumentText);
    }
}
