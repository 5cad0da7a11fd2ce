/*
 * Holds a path string checked only against Path.GetInvalidPathChars, not for existence or kind;
 * New returns a Left Failure naming the rejected value when the check fails.
 */
using System.IO;
using TorvoTor.DataTypes;
using static LanguageExt.Prelude;
using LanguageExt;

namespace TorvoTor.Utilities.FileIO
{
    public class UnsafePath
    {
        private readonly string value;

        private UnsafePath(string value)
        {
            this.value = value;
        }

        public static Either<Failure, UnsafePath> New(string value) => ValidPath(value).Bind(v => Right<Failure, UnsafePath>(new UnsafePath(v)));

        private static Either<Failure, string> ValidPath(string value) =>
            value.ContainsAny(Path.GetInvalidPathChars())
                ? Left<Failure, string>(Failure.New("Invalid path: " + value + " contains invalid characters"))
                : Right<Failure, string>(value);


        /// <summary>
        /// Lets the wrapper be passed directly wherever a string path is expected.
        /// </summary>
        public static implicit operator string(UnsafePath path) => path.ToString();

        public override string ToString() => value;
    }
}
