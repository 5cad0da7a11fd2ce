using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;

namespace TorvoTor.PerfectIt.DataTypes.Styles.Commands
{
    /// <summary>
    /// Makes sure a style can take a change: gives back the style to change (an editable custom
    /// copy when the style is read-only) and what happened to get it.
    /// </summary>
    public interface IStyleCustomizationPreparer
    {
        Either<Failure, (StyleDefinition, CustomStyleReturnState)> Prepare(StyleDefinition style);
    }
}
