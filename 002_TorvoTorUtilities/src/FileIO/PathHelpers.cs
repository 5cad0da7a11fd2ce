/*
 * Extension helpers that open files, list files and classify an UnsafePath as a directory or a
 * file. The MatchPath overloads funnel into the fallback version, which tests for a directory
 * first and then a file, handing a Failure to the fallback when neither exists. Files builds on it
 * to return every file in a directory, or a one-element sequence for a file path.
 */
using System;
using System.IO;
using System.Linq;
using TorvoTor.DataTypes;
using static LanguageExt.Prelude;
using static TorvoTor.Utilities.ExceptionHelpers;
using LanguageExt;

namespace TorvoTor.Utilities.FileIO
{
    public static class PathHelpers
    {
        /// <summary>
        /// Exceptions from File.Open propagate instead of becoming a Left; ToFileContent wraps this
        /// call in Try.
        /// </summary>
        public static Either<Failure, FileStream> Load(this FilePath path) =>
            (FileStream) File.Open(path, FileMode.Open);

        public static Either<Failure, Seq<FilePath>> Files(this DirectoryPath path) => path.GetFiles();

        public static Either<Failure, Seq<FilePath>> Files(this UnsafePath path) => path.MatchPath(
            directory => directory.GetFiles(), 
            file => Right<Failure, Seq<FilePath>>(Seq1(file)));

        /// <summary>
        /// Entries rejected by UnsafePath.New are dropped without notice by Rights, while a file
        /// that disappears before ForExisting runs makes Traverse turn the whole listing into a
        /// Left.
        /// </summary>
        private static Either<Failure, Seq<FilePath>> GetFiles(this DirectoryPath directory) =>
            Directory.EnumerateFiles(directory)
                .Map(UnsafePath.New)
                .Rights()
                .Select(FilePath.ForExisting)
                .Traverse(c => c)
                .Map(r => r.ToSeq());

        public static Either<Failure, T> MatchPath<T>(this UnsafePath path,
            Func<DirectoryPath, Either<Failure, T>> directory,
            Func<FilePath, Either<Failure, T>> file) =>
            path.MatchPath(directory, file,
                failure => Left<Failure, T>(failure));

        public static Either<Failure, T> MatchPath<T>(this UnsafePath path,
            Func<DirectoryPath, T> directory,
            Func<FilePath, T> file) =>
            path.MatchPath<Either<Failure, T>>( 
                a => Right(directory(a)), 
                a => Right(file(a)), 
                (Failure a) => Left(a));

        public static T MatchPath<T>(this UnsafePath path,
            Func<DirectoryPath, T> directory,
            Func<FilePath, T> file,
            Func<Failure, T> fallback)
        {
            switch (DirectoryPath.ForExisting(path).Case)
            {
                case RightCase<Failure, DirectoryPath> val:
                    return directory((DirectoryPath) val);
                default:
                    switch (FilePath.ForExisting(path).Case)
                    {
                        case RightCase<Failure, FilePath> val:
                            return file((FilePath) val);
                        default:
                            return fallback(new Failure($"Path {path} is not a file or directory"));

                    }
            }
        }
    }
}
