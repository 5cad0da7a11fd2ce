using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.Checks.Configuration;

/// <summary>
/// Lists checks for the checks menu, grouped by their selection category.
/// </summary>
public static class CheckTypeGrouping
{
    /// <summary>
    /// The checks in order of first appearance: a category holding more than one check is one
    /// entry (its group, on the right); a check with no category, or alone in its category, is an
    /// entry of its own (on the left).
    /// </summary>
    public static IEnumerable<Either<CheckType, IGrouping<string, CheckType>>> GroupBySelectionCategory(this IEnumerable<CheckType> checks)
    {
        var list = (checks ?? Enumerable.Empty<CheckType>()).ToList();
        var groups = list.Where(c => c.SelectionCategory.Length > 0).GroupBy(c => c.SelectionCategory).Where(g => g.Count() > 1)
            .ToDictionary(g => g.Key);
        var done = new System.Collections.Generic.HashSet<string>();
        foreach (var check in list)
        {
            if (groups.TryGetValue(check.SelectionCategory, out var group))
            {
                if (done.Add(group.Key)) yield return Prelude.Right<CheckType, IGrouping<string, CheckType>>(group);
            }
            else
            {
                yield return Prelude.Left<CheckType, IGrouping<string, CheckType>>(check);
            }
        }
    }
}
