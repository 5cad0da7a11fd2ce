using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.DataTypes.SimpleTypes;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>Reads styles from style files into the library and writes styles to files.</summary>
    public interface IStyleImportExportService
    {
        /// <summary>Imports the file and stores its styles in the library (replacing styles of the same id).</summary>
        Either<Failure, Lst<StyleDefinition>> ImportAndAdd(IStyleService styleService, string path);

        Either<Failure, Unit> Export(StyleDefinition style, string path);

        /// <summary>
        /// Imports every file in the folder whose checksum is not among
        /// <paramref name="importedChecksums"/>; gives back the checksums of all files imported so far.
        /// </summary>
        Either<Failure, (IStyleService, Seq<PftChecksum>)> ImportAndAddStylesFromDirectory(
            IStyleService styleService, Seq<PftChecksum> importedChecksums, string directory);
    }
}
