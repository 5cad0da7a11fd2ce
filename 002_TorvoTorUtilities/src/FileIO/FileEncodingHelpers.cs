/*
 * Guesses a text encoding from a byte-order mark in the first four bytes of a file or array,
 * defaulting to ASCII when no mark matches. The filename overloads read the header and defer to
 * the byte-array overload, and the Is* helpers compare against the static Encoding instances.
 */
using System;
using System.Text;
using LanguageExt;
using static LanguageExt.Prelude;
using static TorvoTor.Utilities.StringExtensions;

namespace TorvoTor.Utilities.FileIO
{
    public static class FileEncodingHelpers
    {
        public static Encoding GetEncoding(string filename)
        {
            byte[] bytes = new byte[4];

            // Read's return value is ignored, so for a file shorter than four bytes the unread
            // positions stay zero and are tested as zeros.
            using (var file = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                file.Read(bytes, 0, 4);

            return GetEncoding(bytes);
        }

        public static Encoding GetEncoding(byte[] bytes) => bytes.GetFirstFour().Apply(output => output.CheckEncodingBytes());

        private static byte[] GetFirstFour(this byte[] bytes)
        {
            byte[] output = new byte[4];
            // Array.Copy throws ArgumentException when the array holds fewer than four bytes, so
            // the byte[] overload needs at least four.
            System.Array.Copy(sourceArray: bytes, sourceIndex: 0, destinationArray: output, destinationIndex: 0, length: 4);
            return output;
        }

        private static Encoding CheckEncodingBytes(this byte[] output)
        {
            if (output[0] == 0x2b && output[1] == 0x2f && output[2] == 0x76) return Encoding.UTF7;
            if (output[0] == 0xef && output[1] == 0xbb && output[2] == 0xbf) return Encoding.UTF8;
            // Order matters: the UTF-32 LE mark FF FE 00 00 begins with the UTF-16 LE mark FF FE,
            // so it has to be tested before the UTF-16 LE check or such files would be reported as
            // UTF-16.
            if (output[0] == 0xff && output[1] == 0xfe && output[2] == 0 && output[3] == 0)
                return Encoding.UTF32; //UTF32LE
            if (output[0] == 0xff && output[1] == 0xfe) return Encoding.Unicode; //UTF16LE
            if (output[0] == 0xfe && output[1] == 0xff) return Encoding.BigEndianUnicode; //UTF16BE
            if (output[0] == 0 && output[1] == 0 && output[2] == 0xfe && output[3] == 0xff)
                return new UTF32Encoding(bigEndian: true, byteOrderMark: true);

            return Encoding.ASCII;
        }

        public static bool IsUTF7(string filename) => GetEncoding(filename).IsUTF7();

        public static bool IsUTF7(this Encoding encoding) => encoding.Equals(Encoding.UTF7);

        public static bool IsUTF8(string filename) => GetEncoding(filename).Equals(Encoding.UTF8);

        public static bool IsUTF8(this Encoding encoding) => encoding.Equals(Encoding.UTF8);


        public static bool IsUTF16(string filename) => GetEncoding(filename).IsUTF16();

        public static bool IsUTF16(this Encoding encoding) => encoding.Equals(Encoding.Unicode);


        public static bool IsUTF32(string filename) => GetEncoding(filename).IsUTF32();

        public static bool IsUTF32(this Encoding encoding) => encoding.Equals(Encoding.UTF32);

        public static bool IsAscii(string filename) => GetEncoding(filename).IsAscii();

        public static bool IsAscii(this Encoding encoding) => encoding.Equals(Encoding.ASCII);
    }
}
