using System.Linq;
using System.Text.RegularExpressions;

namespace TorvoTor.PerfectIt.Gather;

/// <summary>
/// Classifications the gather makes of paragraph parts.
/// </summary>
public static class GatherMethods
{
    /// <summary>
    /// The kind of a list label: 0 none, 1 bullet symbol, 2 arabic number, 3 lower-case letter,
    /// 4 upper-case letter, 5 lower-case roman numeral, 6 upper-case roman numeral.
    /// </summary>
    public static int fnClassifyListType(string label)
    {
        var core = (label ?? string.Empty).Trim().Trim('(', ')', '.', ':', '[', ']');
        if (core.Length == 0) return 0;
        if (core.All(char.IsDigit) || Regex.IsMatch(core, @"^\d+(\.\d+)*$")) return 2;
        if (Regex.IsMatch(core, "^[ivxlc]+$")) return 5;
        if (Regex.IsMatch(core, "^[IVXLC]+$")) return 6;
        if (core.Length == 1 && char.IsLower(core[0])) return 3;
        if (core.Length == 1 && char.IsUpper(core[0])) return 4;
        return core.All(c => !char.IsLetterOrDigit(c)) ? 1 : 0;
    }
}
