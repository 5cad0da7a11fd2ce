/*
 * Imports style files by trying each serializer in turn and runs every imported style through the
 * transforms. It can then add the results to a style service as replace commands, while exports go
 * straight to the exporter. The directory import skips files whose checksum is already listed and
 * returns the grown checksum list.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.Logging.NLog.Tracer.Adapters;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.DataTypes.Styles.Commands;
using TorvoTor.PerfectIt.Styles.DataTypes.SimpleTypes;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles
{
    /// <summary>
    /// Imports style files with the first of its serializers that can read them, puts every
    /// imported style through the style transforms in order, and exports with its exporter.
    /// </summary>
    public class StyleImportExportService : IStyleImportExportService
    {
        /// <summary>A change made to every imported style.</summary>
        public delegate Either<Failure, StyleDefinition> StyleTransform(StyleDefinition style);

        private static readonly LoggerAdapter Log = LogManagerAdapter.GetLogger(typeof(StyleImportExportService));

        public StyleImportExportService(Lst<IStyleSerializer> ImportFunc, IStyleSerializer Exporter, Lst<StyleTransform> Transforms)
        {
            this.ImportFunc = ImportFunc;
            this.Exporter = Exporter;
            this.Transforms = Transforms;
        }

        /// <summary>The serializers tried in order when importing.</summary>
        public Lst<IStyleSerializer> ImportFunc { get; }

        /// <summary>The serializer styles are exported with.</summary>
        public IStyleSerializer Exporter { get; }

        public Lst<StyleTransform> Transforms { get; }

        public Either<Failure, Lst<StyleDefinition>> Import(string path)
        {
            if (!File.Exists(path))
                return Failure.New($"The style file '{path}' does not exist.", FailureType.UserError);

            // A serializer that fails only adds its message here.
            var failures = Lst<Failure>.Empty;
            foreach (var serializer in ImportFunc)
            {
                var read = serializer.Deserialize(path);
                // The first serializer that reads the file wins and the rest are never tried, even
                // if the transforms then fail. Any transform failure on any style fails the whole
                // import, with no partial list.
                if (read.IsRight)
                    return read.Bind(styles => styles.Fold(
                        Right<Failure, Lst<StyleDefinition>>(Lst<StyleDefinition>.Empty),
                        (acc, style) => acc.Bind(done => Transform(style).Map(done.Add))));
                read.IfLeft(f => failures = failures.Add(f));
            }

            // Each serializer's message is joined with "; " in serializer order. With no
            // serializers the parentheses are empty.
            return Failure.New($"The file '{Path.GetFileName(path)}' is not a style file that can be read ({string.Join("; ", failures.Map(f => f.Message))}).", FailureType.UserError);
        }

        private Either<Failure, StyleDefinition> Transform(StyleDefinition style) =>
            Transforms.Fold(Right<Failure, StyleDefinition>(style), (acc, transform) => acc.Bind(s => transform(s)));

        /// <summary>
        /// Styles are replaced one by one, and the first failing command stops the rest. With
        /// StyleService, the styles already processed have by then been written to the repository
        /// by ProcessCommand.
        /// </summary>
        public Either<Failure, Lst<StyleDefinition>> ImportAndAdd(IStyleService styleService, string path) =>
            Import(path).Bind(styles => styleService.ApplyCommands(styles.Map(styleService.NewReplaceStyleCommand)));

        public Either<Failure, Unit> Export(StyleDefinition style, string path) => Exporter.Serialize(style, path);

        public Either<Failure, (IStyleService, Seq<PftChecksum>)> ImportAndAddStylesFromDirectory(
            IStyleService styleService, Seq<PftChecksum> importedChecksums, string directory)
        {
            var checksums = importedChecksums;
            // Files are taken in ordinal name order from the top level only. Every file is tried,
            // so one file that no serializer can read fails the whole call.
            foreach (var file in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal))
            {
                var checksum = PftChecksum.OfFile(file);
                if (checksums.Exists(c => c == checksum))
                    continue;

                var result = ImportAndAdd(styleService, file);
                // On failure the checksums gathered in this call are not returned, although the
                // styles of earlier files remain added.
                if (result.IsLeft)
                    return result.Map(_ => (styleService, checksums));
                checksums = checksums.Add(checksum);
                Log.TraceEnter(new { imported = file });
            }

            return (styleService, checksums);
        }
    }
}
