namespace TorvoTor.PerfectIt.StyleSheetEditor.DataTypes.Legacy
{
    /// <summary>
    /// How the style sheet editor opens (which style kind it edits, or which page), and the kinds
    /// of bespoke term lists a check can take (<see cref="TorvoTor.PerfectIt.StyleSheetEditor.Helpers.CheckTypeBespokeExtension"/>).
    /// </summary>
    public enum EditorMode
    {
        Edit,
        EditMode,
        MyStyle,
        Corporate,
        Custom,
        StyleSheetEditor,
        Accessibility,
        BespokeForChecks,
        BespokeNoStyleId,
        MatchOnly,
        MatchReverse,
        MatchWildcards
    }
}
