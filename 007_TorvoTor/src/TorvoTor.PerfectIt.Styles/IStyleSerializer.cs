using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>One format of style file.</summary>
    public interface IStyleSerializer
    {
        /// <summary>The styles in the file; a failure when the file is not in this format.</summary>
        Either<Failure, Lst<StyleDefinition>> Deserialize(string path);

        /// <summary>Writes the style to the file in this format.</summary>
        Either<Failure, Unit> Serialize(StyleDefinition style, string path);
    }
}
