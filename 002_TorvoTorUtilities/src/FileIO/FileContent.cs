/*
 * Immutable byte-sequence holder whose base Record<FileContent> supplies structural equality.
 * NewEither wraps construction so any exception becomes a Failure, and Empty yields a new
 * zero-length instance.
 */
using TorvoTor.DataTypes;
using LanguageExt;
using static LanguageExt.Prelude;
using static TorvoTor.Utilities.ExceptionHelpers;

namespace TorvoTor.Utilities.FileIO
{
    // ReSharper disable NotAccessedField.Local
    public class FileContent : Record<FileContent>
    {
        public readonly Seq<byte> Value;
        protected FileContent(Seq<byte> value)
        {
            Value = value;
        }

        public static Either<Failure, FileContent> NewEither(Seq<byte> value) =>
            Try(() => new FileContent(value)).ToFailureEither();

        public static FileContent Empty => new FileContent(Seq<byte>());
    }
}
