using System.IO;
using System.Text;

/// <summary>
/// Writing lines of text to a stream.
/// </summary>
public static class StreamExtensions
{
    /// <summary>Writes the text as UTF-8 followed by a line terminator, and flushes.</summary>
    public static void WriteWithTerminator(Stream stream, string text)
    {
        var bytes = Encoding.UTF8.GetBytes((text ?? string.Empty) + "\r\n");
        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();
    }
}
