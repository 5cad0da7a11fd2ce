using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy;

namespace TorvoTor.PerfectIt.StyleSheetEditor.Helpers
{
    /// <summary>
    /// Tells which way the style takes a customisation for a check. A check whose style entries
    /// are options (<see cref="CheckType.Options"/>) is customised by changing a setting
    /// (<see cref="EditorMode.StyleSheetEditor"/>, <see cref="EditorMode.BespokeNoStyleId"/>);
    /// any other check by adding its own term to the style's choices
    /// (<see cref="EditorMode.Accessibility"/>, <see cref="EditorMode.BespokeForChecks"/>).
    /// </summary>
    public static class CheckTypeBespokeExtension
    {
        public static bool TestBespoke(this CheckType checkType, EditorMode mode)
        {
            if (checkType == null || checkType == CheckType.Empty)
                return false;

            var hasOptions = !checkType.Options.IsEmpty;
            switch (mode)
            {
                case EditorMode.Accessibility:
                case EditorMode.BespokeForChecks:
                    return !hasOptions;
                case EditorMode.StyleSheetEditor:
                case EditorMode.BespokeNoStyleId:
                    return hasOptions;
                // How the check's own terms are written: a text, a pair of forms, a pattern.
                case EditorMode.MatchOnly:
                case EditorMode.MatchReverse:
                case EditorMode.MatchWildcards:
                    return checkType.TermMode == mode;
                default:
                    return false;
            }
        }
    }
}
