/*
 * Wraps a directory path string in a type built only through static factories that return
 * Either<Failure, DirectoryPath>, so each instance was checked to exist or was just created.
 * ForExisting only checks, CreateDirectory only creates, and New does whichever applies. The
 * create branch goes through AttemptToCreateDirectory, which turns thrown exceptions into a Left.
 */
using System.IO;
using TorvoTor.DataTypes;
using static TorvoTor.Utilities.ExceptionHelpers;
using LanguageExt;
using static LanguageExt.Prelude;
using static LanguageExt.CondExt;

namespace TorvoTor.Utilities.FileIO
{
    public class DirectoryPath
    {
        private readonly string value;
        private DirectoryPath(string value)
        {
            this.value = value;
        }

        public static Either<Failure, DirectoryPath> ForExisting(UnsafePath value)
        {
            if (!Directory.Exists(value.ToString()))
            {
                return Failure.New($"Failed to get path of directory with path: {value}");
            }
            return new DirectoryPath(value.ToString());
        }

        public static Either<Failure, DirectoryPath> CreateDirectory(UnsafePath value)
        {
            if (!Directory.Exists(value.ToString()))
            {
                return AttemptToCreateDirectory(value);
            }
            return Failure.New($"Directory at {value} already exists");
        }

        /// <summary>
        /// Stores the FullName reported by Directory.CreateDirectory, so a relative input becomes
        /// absolute here, while ForExisting and the existing-directory branch of New keep the
        /// string as given.
        /// </summary>
        private static Either<Failure, DirectoryPath> AttemptToCreateDirectory(UnsafePath path) =>
            Try(() =>
                    Directory.CreateDirectory(path.ToString()).Apply(d => new DirectoryPath(d.FullName)))
                .ToFailureEither();

        public static Either<Failure, DirectoryPath> New(UnsafePath value)
        {
            if (!Directory.Exists(value.ToString()))
            {
                return AttemptToCreateDirectory(value);
            }

            return new DirectoryPath(value.ToString());
        }

        public static DirectoryPath GetCurrentDirectory() => new DirectoryPath(Directory.GetCurrentDirectory());

        public static implicit operator string(DirectoryPath path) => path.ToString();

        public override string ToString() => value;
    }
}
