using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.StyleSheetEditor.DataTypes
{
    /// <summary>
    /// What preparing a style for a change did: made a new custom style
    /// (<see cref="NewCustomStyle"/>), reused the existing custom style
    /// (<see cref="ExistingCustomStyle"/>), or left the style as it was (<see cref="NoStyleChange"/>).
    /// </summary>
    public abstract class CustomStyleReturnState
    {
        private readonly StyleDefinition style;

        protected CustomStyleReturnState(StyleDefinition style) => this.style = style ?? StyleDefinition.Empty;

        /// <summary>The style the change goes into.</summary>
        public StyleDefinition GetStyle() => style;
    }
}
