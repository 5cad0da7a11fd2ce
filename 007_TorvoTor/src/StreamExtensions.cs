using System;
using System.IO;
using System.Text;

/// <summary>
/// Writing text lines straight to a stream.
/// </summary>
public static class StreamExtensions
{
    /// <summary>
    /// Writes <paramref name="text"/> as UTF-8 followed by a line terminator; the stream is left open.
    /// </summary>
    public static void WriteWithTerminator(Stream stream, string text)
    {
        var bytes = Encoding.UTF8.GetBytes(text + Environment.NewLine);
        stream.Write(bytes, 0, bytes.Length);
    }
}
