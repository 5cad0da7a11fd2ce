using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Checks;

namespace TorvoTor.PerfectIt.Core.AdjustArrays;

/// <summary>
/// Moving through the checks the edition and the style include.
/// </summary>
public static class FeaturesServiceExtensions
{
    /// <summary>
    /// The check after <paramref name="current"/> in <paramref name="checks"/>; the first check
    /// when none is current; none after the last.
    /// </summary>
    public static Option<CheckType> GetNextCheck(IEnumerable<CheckType> checks, CheckType current)
    {
        var list = (checks ?? Enumerable.Empty<CheckType>()).ToList();
        if (current == null || current == CheckType.Empty) return list.HeadOrNone();
        int at = list.FindIndex(c => c == current);
        if (at < 0) return list.Where(c => c.Order > current.Order).HeadOrNone();
        return at + 1 < list.Count ? Prelude.Some(list[at + 1]) : Option<CheckType>.None;
    }
}
