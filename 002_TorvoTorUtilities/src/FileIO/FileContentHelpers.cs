/*
 * Converts streams, files and byte arrays into FileContent, each wrapped in Try so exceptions
 * surface as a Left Failure. Files take the path FilePath.Load, then stream, then ConvertToArray,
 * then the byte[] overload, then FileContent.NewEither, and the file stream is disposed after
 * copying.
 */
using System.IO;
using TorvoTor.DataTypes;
using LanguageExt;
using static LanguageExt.Prelude;
using static TorvoTor.Utilities.ExceptionHelpers;

namespace TorvoTor.Utilities.FileIO
{
    public static class FileContentHelpers
    {
        public static Either<Failure, FileContent> ToFileContent(this Stream value) =>
            Try(() => ConvertToArray(value).Bind(bytes => bytes.ToFileContent()))
                .ToFailureEither();

        public static Either<Failure, byte[]> ConvertToArray(Stream stream) =>
            Try(() =>
            {
                // Buffers the whole stream in memory from its current position; the caller's
                // stream is neither rewound nor disposed here.
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }).ToFailureEither();

        public static Either<Failure, FileContent> ToFileContent(this FilePath value) =>
            Try(() =>
                value.Load()
                    .Bind(fs =>
                    {
                        using (fs)
                        {
                            Either<Failure, byte[]> bytes = ConvertToArray(fs);
                            return bytes.Bind(ToFileContent);
                        }
                    })).ToFailureEither();

        public static Either<Failure, FileContent> ToFileContent(this byte[] value) =>
            Try(() => FileContent.NewEither(value.ToSeq())).ToFailureEither();
    }
}
