using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor.DataTypes
{
    /// <summary>The style was editable, so it takes the change itself.</summary>
    public sealed class NoStyleChange : CustomStyleReturnState
    {
        public NoStyleChange(StyleDefinition style) : base(style) { }
    }
}
