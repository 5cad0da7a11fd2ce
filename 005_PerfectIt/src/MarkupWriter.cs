/*
 * Writes start, end and attribute records to a stream the caller supplies and does not close. Each
 * record is a resource prefix followed by the name, plus a separator and value for attributes,
 * written with a terminator.
 */
using System.IO;

internal sealed class MarkupWriter
{
    private readonly Stream stream;

    public MarkupWriter(Stream stream)
    {
        this.stream = stream;
    }

    public void WriteAttribute(string name, string value) => StreamExtensions.WriteWithTerminator(stream, StringResources.GetString(564436988) + name + StringResources.GetString(564436980) + value);

    public void WriteStart(string name) => StreamExtensions.WriteWithTerminator(stream, StringResources.GetString(564423854) + name);

    public void WriteEnd(string name) => StreamExtensions.WriteWithTerminator(stream, StringResources.GetString(564436974) + name);
}
