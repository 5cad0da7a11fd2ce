/*
 * Wraps a file path string built through static factories that return Either<Failure, FilePath>:
 * ForExisting requires the file to exist, CreateFile requires it not to, and New accepts either
 * case. Creation goes through AttemptToCreateFile, which converts thrown exceptions to a Left.
 */
using System.IO;
using TorvoTor.DataTypes;
using static LanguageExt.Prelude;
using static TorvoTor.Utilities.ExceptionHelpers;
using LanguageExt;

namespace TorvoTor.Utilities.FileIO
{
    public class FilePath
    {
        private readonly string value;

        protected FilePath(string value)
        {
            this.value = value;
        }

        public static Either<Failure, FilePath> ForExisting(UnsafePath value)
        {
            if (!File.Exists(value.ToString()))
            {
                return Failure.New($"Failed to get path of file with path: {value.ToString()}");
            }

            return new FilePath(value.ToString());
        }

        public static Either<Failure, FilePath> CreateFile(UnsafePath value)
        {
            if (!File.Exists(value.ToString()))
            {
                return AttemptToCreateFile(value);
            }

            return Failure.New($"File at {value} already exists");
        }

        private static Either<Failure, FilePath> AttemptToCreateFile(UnsafePath path) =>
            Try(() =>
            {
                // Creates an empty file and disposes the stream at once so no handle stays open;
                // the stored path is FileStream.Name, the absolute path, rather than the input
                // text.
                using (FileStream fs = File.Create(path.ToString()))
                {
                    return new FilePath(fs.Name);
                }
            }).ToFailureEither();

        public static Either<Failure, FilePath> New(UnsafePath value)
        {
            if (!File.Exists(value.ToString()))
            {
                return AttemptToCreateFile(value);
            }

            return new FilePath(value.ToString());
        }

        public static implicit operator string(FilePath path) => path.ToString();

        public override string ToString() => value;
    }
}
