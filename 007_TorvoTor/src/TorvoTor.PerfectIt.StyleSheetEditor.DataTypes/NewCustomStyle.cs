using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor.DataTypes
{
    /// <summary>A new custom style was made to take the change.</summary>
    public sealed class NewCustomStyle : CustomStyleReturnState
    {
        public NewCustomStyle(StyleDefinition style) : base(style) { }
    }
}
