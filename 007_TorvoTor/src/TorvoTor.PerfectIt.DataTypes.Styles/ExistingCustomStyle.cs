using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles
{
    /// <summary>The user's existing custom style was switched to, to take the change.</summary>
    public sealed class ExistingCustomStyle : CustomStyleReturnState
    {
        public ExistingCustomStyle(StyleDefinition style) : base(style) { }
    }
}
