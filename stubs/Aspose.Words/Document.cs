// Stand-in for Aspose.Words (a commercial library, not served here): a Document loaded from a stream
// of WordprocessingML (flat OPC, as Word's WordOpenXML gives it, or a .docx package) or from a file
// path, exposing its paragraphs' text and style names — what the add-in's gather code reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Xml.Linq;



namespace Aspose.Words
{
    /// <summary>Thrown when a document is encrypted (an OLE compound file instead of a package).</summary>
    public class IncorrectPasswordException : Exception
    {
        public IncorrectPasswordException(string message) : base(message) { }
    }

    public enum NodeType { Document, Paragraph }

    public abstract class Node
    {
        public abstract NodeType NodeType { get; }
    }

    public class ParagraphFormat
    {
        internal ParagraphFormat(string styleName) { StyleName = styleName; }

        public string StyleName { get; }
    }

    public class Paragraph : Node
    {
        private readonly string text;

        internal Paragraph(string text, string styleName)
        {
            this.text = text;
            ParagraphFormat = new ParagraphFormat(styleName);
        }

        public override NodeType NodeType => NodeType.Paragraph;

        public ParagraphFormat ParagraphFormat { get; }

        /// <summary>The paragraph's text, ending with its paragraph mark '\r', as in Aspose.</summary>
        public string GetText() => text + "\r";
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> nodes;

        internal NodeCollection(IEnumerable<Node> nodes) { this.nodes = nodes.ToList(); }

        public IEnumerator<Node> GetEnumerator() => nodes.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Document : Node
    {
        private readonly List<Paragraph> paragraphs;

        /// <summary>Loads flat-OPC XML or a .docx package from the stream.</summary>
        public Document(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            paragraphs = Load(buffer.ToArray(), null);
        }

        /// <summary>Loads a .docx file, a flat-OPC/WordprocessingML XML file, or plain text.</summary>
        public Document(string fileName)
        {
            paragraphs = Load(File.ReadAllBytes(fileName), fileName);
        }

        public override NodeType NodeType => NodeType.Document;

        /// <summary>The paragraphs of the body, in order (isDeep is accepted as Aspose has it; all paragraphs are direct here).</summary>
        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep) =>
            new NodeCollection(nodeType == NodeType.Paragraph ? paragraphs : Enumerable.Empty<Node>());

        /// <summary>Tracked changes are not kept by this stand-in (deleted text is not read), so there is nothing to accept.</summary>
        public void AcceptAllRevisions() { }

        private static List<Paragraph> Load(byte[] bytes, string fileName)
        {
            if (bytes.Length >= 4 && bytes[0] == 0xD0 && bytes[1] == 0xCF && bytes[2] == 0x11 && bytes[3] == 0xE0)
                throw new IncorrectPasswordException("The document password is incorrect.");
            XDocument body, styles;
            if (bytes.Length >= 2 && bytes[0] == (byte)'P' && bytes[1] == (byte)'K')
            {
                var path = fileName;
                bool temporary = path == null;
                if (temporary)
                {
                    path = Path.GetTempFileName();
                    File.WriteAllBytes(path, bytes);
                }
                try { (body, styles) = Microsoft.Office.Interop.Word.DocxFile.FromPackage(path); }
                finally { if (temporary) File.Delete(path); }
            }
            else if (!System.Text.Encoding.UTF8.GetString(bytes, 0, Math.Min(bytes.Length, 512)).TrimStart('\uFEFF', ' ', '\t', '\r', '\n').StartsWith("<"))
            {
                // Plain text: a paragraph a line.
                using (var reader = new StreamReader(new MemoryStream(bytes), detectEncodingFromByteOrderMarks: true))
                    return reader.ReadToEnd().Replace("\r\n", "\n").TrimEnd('\n').Split('\n').Select(line => new Paragraph(line, "Normal")).ToList();
            }
            else
            {
                XDocument xml;
                using (var reader = new StreamReader(new MemoryStream(bytes), detectEncodingFromByteOrderMarks: true))
                    xml = XDocument.Load(reader);
                if (xml.Root.Name.LocalName == "package")
                    (body, styles) = Microsoft.Office.Interop.Word.DocxFile.FromFlatOpc(xml);
                else
                    (body, styles) = (xml, null);
            }
            return Microsoft.Office.Interop.Word.DocxFile.Paragraphs(body, styles).Select(p => new Paragraph(p.Text, p.Style)).ToList();
        }
    }
}

namespace Aspose.Words.Replacing
{
    /// <summary>Options of Aspose's find-and-replace; the add-in only imports the namespace.</summary>
    public class FindReplaceOptions
    {
    }
}
