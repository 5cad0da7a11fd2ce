using System;
using System.IO;
using System.Text;
using LanguageExt;
using TorvoTor.Utilities.FileIO;
using Xunit;
using static Tests.Shared.PathTests;

namespace Tests.Shared
{
    public class FileContentTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "content-" + Guid.NewGuid().ToString("N"));

        public FileContentTests() => Directory.CreateDirectory(root);

        public void Dispose() => Directory.Delete(root, true);

        private string Write(string name, params byte[] bytes)
        {
            var path = Path.Combine(root, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void ContentIsReadFromFilesStreamsAndBytes()
        {
            var path = Write("c.bin", 1, 2, 3, 4);
            var filePath = Right(FilePath.ForExisting(Unsafe(path)));
            var fromFile = Right(filePath.ToFileContent());
            Assert.Equal(Right(new byte[] { 1, 2, 3, 4 }.ToFileContent()), fromFile);
            // The file's stream is closed after reading, so it opens again unshared.
            Assert.Equal(fromFile, Right(filePath.ToFileContent()));
            File.Delete(path);
            // A file gone since validation is a failure, not an exception.
            Assert.True(filePath.ToFileContent().IsLeft);

            var stream = new MemoryStream(new byte[] { 9, 8, 7 }) { Position = 1 };
            Assert.Equal(new byte[] { 8, 7 }, Right(stream.ToFileContent()).Value.ToArray());
            Assert.Equal(FileContent.Empty, Right(new byte[0].ToFileContent()));
            stream.Dispose();
            Assert.True(FileContentHelpers.ConvertToArray(stream).IsLeft);
        }

        [Fact]
        public void ByteOrderMarksTellTheEncoding()
        {
            Assert.True(FileEncodingHelpers.IsUTF8(Write("u8", 0xef, 0xbb, 0xbf, 0x41)));
            Assert.True(FileEncodingHelpers.IsUTF7(Write("u7", 0x2b, 0x2f, 0x76, 0x38)));
            Assert.True(FileEncodingHelpers.IsUTF32(Write("u32", 0xff, 0xfe, 0, 0)));
            Assert.True(FileEncodingHelpers.IsUTF16(Write("u16", 0xff, 0xfe, 0x41, 0)));
            Assert.Equal(Encoding.BigEndianUnicode, FileEncodingHelpers.GetEncoding(Write("be16", 0xfe, 0xff, 0, 0x41)));
            var be32 = FileEncodingHelpers.GetEncoding(new byte[] { 0, 0, 0xfe, 0xff });
            Assert.Equal(new UTF32Encoding(true, true), be32);
            Assert.False(be32.IsUTF32());
            // No mark, UTF-8 without one, or a short file: ASCII.
            Assert.True(FileEncodingHelpers.IsAscii(Write("plain", 0x61, 0x62, 0x63, 0x64)));
            Assert.True(FileEncodingHelpers.IsAscii(Write("empty")));
            // A short file is padded with zeros, so a bare UTF-16 LE mark reads as UTF-32 LE.
            Assert.True(FileEncodingHelpers.IsUTF32(Write("short", 0xff, 0xfe)));
            Assert.ThrowsAny<ArgumentException>(() => FileEncodingHelpers.GetEncoding(new byte[] { 0xef, 0xbb }));
        }
    }
}
