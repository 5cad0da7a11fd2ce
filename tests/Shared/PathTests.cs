using System;
using System.IO;
using System.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.Utilities.FileIO;
using Xunit;

namespace Tests.Shared
{
    public class PathTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "paths-" + Guid.NewGuid().ToString("N"));

        public PathTests() => Directory.CreateDirectory(root);

        public void Dispose()
        {
            if (Directory.Exists(root)) DirectoryHelpers.RecursiveDelete(root);
        }

        internal static UnsafePath Unsafe(string path) => Right(UnsafePath.New(path));

        internal static T Right<T>(Either<Failure, T> either) => either.Match(r => r, f => throw new Exception(f.Message));

        [Fact]
        public void UnsafePathRejectsInvalidCharacters()
        {
            Assert.True(UnsafePath.New("a\0b").IsLeft);
            Assert.True(UnsafePath.New(Path.Combine(root, "missing")).IsRight);
        }

        [Fact]
        public void FilePathCreatesOnlyWhatIsMissing()
        {
            var file = Path.Combine(root, "a.txt");
            Assert.True(FilePath.ForExisting(Unsafe(file)).IsLeft);
            Assert.True(FilePath.CreateFile(Unsafe(file)).IsRight);
            Assert.True(File.Exists(file));
            Assert.True(FilePath.CreateFile(Unsafe(file)).IsLeft);

            File.WriteAllText(file, "kept");
            Assert.Equal(file, (string)Right(FilePath.New(Unsafe(file))));
            Assert.Equal("kept", File.ReadAllText(file));
        }

        [Fact]
        public void DirectoryPathCreatesOnlyWhatIsMissing()
        {
            var dir = Path.Combine(root, "d");
            Assert.True(DirectoryPath.ForExisting(Unsafe(dir)).IsLeft);
            Assert.True(DirectoryPath.New(Unsafe(dir)).IsRight);
            Assert.True(Directory.Exists(dir));
            Assert.True(DirectoryPath.CreateDirectory(Unsafe(dir)).IsLeft);
            Assert.Equal(dir, (string)Right(DirectoryPath.New(Unsafe(dir))));
        }

        [Fact]
        public void MatchPathTellsDirectoryFromFileFromNeither()
        {
            var file = Path.Combine(root, "f.txt");
            File.WriteAllText(file, "x");
            Func<string, string> match = p => Unsafe(p).MatchPath(d => "dir:" + d, f => "file:" + f, e => e.Message);

            Assert.Equal("dir:" + root, match(root));
            Assert.Equal("file:" + file, match(file));
            Assert.Equal($"Path {Path.Combine(root, "none")} is not a file or directory", match(Path.Combine(root, "none")));
            Assert.True(Unsafe(Path.Combine(root, "none")).MatchPath(d => 1, f => 2).IsLeft);
        }

        [Fact]
        public void FilesListsTheDirectFilesOrTheFileItself()
        {
            var a = Path.Combine(root, "a.txt");
            File.WriteAllText(a, "a");
            File.WriteAllText(Path.Combine(root, "b.txt"), "b");
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "sub", "c.txt"), "c");

            var inDir = Right(Unsafe(root).Files()).Map(f => Path.GetFileName(f)).OrderBy(n => n);
            Assert.Equal(new[] { "a.txt", "b.txt" }, inDir);
            Assert.Equal(new[] { a }, Right(Unsafe(a).Files()).Map(f => (string)f));
            Assert.True(Unsafe(Path.Combine(root, "none")).Files().IsLeft);
        }

        [Fact]
        public void CopyResourceCopiesOnceAndRecursiveDeleteClearsReadOnlyFiles()
        {
            var src = Path.Combine(root, "src");
            var dest = Path.Combine(root, "dest", "deeper");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "r.txt"), "one");

            Assert.True(DirectoryHelpers.CopyResource(src, dest, "r.txt"));
            File.WriteAllText(Path.Combine(src, "r.txt"), "two");
            Assert.False(DirectoryHelpers.CopyResource(src, dest, "r.txt"));
            Assert.Equal("one", File.ReadAllText(Path.Combine(dest, "r.txt")));
            Assert.False(DirectoryHelpers.CopyResource(src, dest, "missing.txt"));

            File.SetAttributes(Path.Combine(dest, "r.txt"), FileAttributes.ReadOnly);
            DirectoryHelpers.RecursiveDelete(Path.Combine(root, "dest"));
            Assert.False(Directory.Exists(Path.Combine(root, "dest")));
        }
    }
}
