// Part of the stand-in for Microsoft.Office.Interop.Word (Word's interop, not served here):
// reads a .docx into the in-memory Document (paragraph text, paragraph style names and left indents, run formatting,
// comments, inserted text as tracked insertions) and writes it back, and gives a range's paragraphs as a flat-OPC package (Word's WordOpenXML).
// Packages are handled with the served DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace Microsoft.Office.Interop.Word
{
    internal static class DocxFile
    {
        internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly XNamespace Pkg = "http://schemas.microsoft.com/office/2006/xmlPackage";
        private static readonly XNamespace Rels = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly string[] Highlights = { "none", "black", "blue", "cyan", "green", "magenta", "red", "yellow", "white", "darkBlue", "darkCyan", "darkGreen", "darkMagenta", "darkRed", "darkYellow", "darkGray", "lightGray" };

        public static bool IsDocx(string path)
        {
            var extension = Path.GetExtension(path).ToLowerInvariant();
            return extension == ".docx" || extension == ".docm" || extension == ".dotx" || extension == ".dotm";
        }

        // ----- reading -----

        public static Document Load(Application application, string path)
        {
            using (var package = WordprocessingDocument.Open(path, false))
            {
                var main = package.MainDocumentPart;
                var body = Read(main);
                var stylesPart = main.StyleDefinitionsPart == null ? null : Read(main.StyleDefinitionsPart);
                var styles = StyleNames(stylesPart);
                var comments = main.WordprocessingCommentsPart == null ? null : Read(main.WordprocessingCommentsPart);
                var document = new Document(application, path, null);
                var starts = new Dictionary<string, int>();
                var ends = new Dictionary<string, int>();
                foreach (var paragraph in body.Descendants(W + "p"))
                {
                    var pPr = paragraph.Element(W + "pPr");
                    var format = CharFormat.Default.With(f =>
                    {
                        f.Style = StyleOf(paragraph, styles);
                        f.LeftIndent = Indent(pPr, stylesPart);
                        f.NumberAsText = (string)pPr?.Element(W + "numPr")?.Element(W + "numId")?.Attribute(W + "val") == "0";
                    });
                    foreach (var element in paragraph.Descendants())
                    {
                        if (element.Name == W + "commentRangeStart") starts[(string)element.Attribute(W + "id")] = document.Length;
                        else if (element.Name == W + "commentRangeEnd") ends[(string)element.Attribute(W + "id")] = document.Length;
                        else if (element.Name == W + "r")
                        {
                            var text = RunText(element);
                            var inserted = element.Parent?.Name == W + "ins" ? element.Parent : null;
                            if (text.Length > 0)
                                document.Append(text, inserted == null ? RunFormat(element, format)
                                    : RunFormat(element, format).With(f => { f.Inserted = true; f.Author = (string)inserted.Attribute(W + "author"); }));
                        }
                    }
                    // Every w:p, table cells included, ends in a plain '\r' here, whereas Word's
                    // Range.Text ends each table cell with '\r' followed by character 7, so cell
                    // boundaries read as ordinary paragraph breaks.
                    document.Append("\r", format);
                }
                document.EnsureParagraph();
                if (comments != null)
                {
                    int index = 0;
                    foreach (var comment in comments.Root.Elements(W + "comment"))
                    {
                        var id = (string)comment.Attribute(W + "id");
                        int s = starts.TryGetValue(id, out var a) ? a : 0;
                        int e = ends.TryGetValue(id, out var b) ? b : s;
                        var text = string.Join("\r", comment.Elements(W + "p").Select(p => string.Concat(p.Descendants(W + "r").Select(RunText))));
                        var own = new Document(application, string.Empty, new[] { (text, "Comment Text") });
                        document.Comments.Add(new Comment(document.Range(s, e), own.Range(0, own.Length - 1),
                            (string)comment.Attribute(W + "author") ?? string.Empty, ++index));
                    }
                }
                document.Saved = true;
                return document;
            }
        }

        private static XDocument Read(OpenXmlPart part)
        {
            using (var stream = part.GetStream(FileMode.Open, FileAccess.Read))
                return XDocument.Load(stream);
        }

        /// <summary>Style id → style name from a styles part (null gives an empty map).</summary>
        internal static Dictionary<string, string> StyleNames(XDocument styles)
        {
            var map = new Dictionary<string, string>();
            if (styles == null) return map;
            foreach (var style in styles.Root.Elements(W + "style"))
            {
                var id = (string)style.Attribute(W + "styleId");
                var name = (string)style.Element(W + "name")?.Attribute(W + "val");
                if (id != null) map[id] = name == null ? id : char.ToUpperInvariant(name[0]) + name.Substring(1);
            }
            return map;
        }

        internal static string StyleOf(XElement paragraph, Dictionary<string, string> styles)
        {
            var id = (string)paragraph.Element(W + "pPr")?.Element(W + "pStyle")?.Attribute(W + "val");
            if (id == null) return "Normal";
            return styles.TryGetValue(id, out var name) ? name : id;
        }

        /// <summary>
        /// A paragraph's left indent in points: its own w:ind (w:left or w:start, in twips), else its
        /// style's or the styles it is based on.
        /// </summary>
        private static float Indent(XElement pPr, XDocument styles)
        {
            var ind = pPr?.Element(W + "ind");
            var id = (string)pPr?.Element(W + "pStyle")?.Attribute(W + "val");
            for (int depth = 0; ind == null && id != null && styles != null && depth < 10; depth++)
            {
                var style = styles.Root.Elements(W + "style").FirstOrDefault(s => (string)s.Attribute(W + "styleId") == id);
                ind = style?.Element(W + "pPr")?.Element(W + "ind");
                id = (string)style?.Element(W + "basedOn")?.Attribute(W + "val");
            }
            return int.TryParse((string)ind?.Attribute(W + "left") ?? (string)ind?.Attribute(W + "start"), out var twips) ? twips / 20f : 0;
        }

        /// <summary>The text of a run: w:t, tabs as '\t', breaks as '\v'; deleted text (w:delText) is skipped.</summary>
        internal static string RunText(XElement run)
        {
            var sb = new StringBuilder();
            foreach (var child in run.Elements())
            {
                if (child.Name == W + "t") sb.Append(child.Value);
                else if (child.Name == W + "tab") sb.Append('\t');
                else if (child.Name == W + "br" || child.Name == W + "cr") sb.Append('\v');
                else if (child.Name == W + "noBreakHyphen") sb.Append('\u2011');
                else if (child.Name == W + "softHyphen") sb.Append('\u00AD');
            }
            return sb.ToString();
        }

        /// <summary>The paragraphs (text and style name) of a w:document and its styles, as the Aspose stand-in reads them.</summary>
        internal static List<(string Text, string Style)> Paragraphs(XDocument document, XDocument styles)
        {
            var names = StyleNames(styles);
            return document.Descendants(W + "p")
                .Select(p => (string.Concat(p.Descendants(W + "r").Select(RunText)), StyleOf(p, names)))
                .ToList();
        }

        /// <summary>The w:document and styles parts of a flat-OPC package.</summary>
        internal static (XDocument Document, XDocument Styles) FromFlatOpc(XDocument package)
        {
            XDocument Part(string name)
            {
                var data = package.Root.Elements(Pkg + "part")
                    .FirstOrDefault(p => string.Equals((string)p.Attribute(Pkg + "name"), name, StringComparison.OrdinalIgnoreCase))
                    ?.Element(Pkg + "xmlData")?.Elements().FirstOrDefault();
                return data == null ? null : new XDocument(data);
            }
            return (Part("/word/document.xml"), Part("/word/styles.xml"));
        }

        /// <summary>The w:document and styles parts of a .docx file.</summary>
        internal static (XDocument Document, XDocument Styles) FromPackage(string path)
        {
            using (var package = WordprocessingDocument.Open(path, false))
            {
                var main = package.MainDocumentPart;
                return (Read(main), main.StyleDefinitionsPart == null ? null : Read(main.StyleDefinitionsPart));
            }
        }

        /// <summary>The run's character formatting on top of its paragraph's format.</summary>
        private static CharFormat RunFormat(XElement run, CharFormat paragraph)
        {
            // Only the run's own w:rPr is read, so bold, italic, font or size that a paragraph or
            // character style gives is lost here, unlike Word, whose Font reports the formatting a
            // style applies as well.
            var rPr = run.Element(W + "rPr");
            if (rPr == null) return paragraph;
            bool On(string name)
            {
                var e = rPr.Element(W + name);
                if (e == null) return false;
                var v = (string)e.Attribute(W + "val");
                return v == null || v == "1" || v == "true" || v == "on";
            }
            var vertical = (string)rPr.Element(W + "vertAlign")?.Attribute(W + "val");
            var underline = (string)rPr.Element(W + "u")?.Attribute(W + "val");
            var highlight = (string)rPr.Element(W + "highlight")?.Attribute(W + "val");
            var font = (string)rPr.Element(W + "rFonts")?.Attribute(W + "ascii");
            var size = (string)rPr.Element(W + "sz")?.Attribute(W + "val");
            return paragraph.With(f =>
            {
                f.Bold = On("b");
                f.Italic = On("i");
                f.AllCaps = On("caps");
                f.SmallCaps = On("smallCaps");
                f.Hidden = On("vanish");
                f.StrikeThrough = On("strike");
                f.DoubleStrikeThrough = On("dstrike");
                f.NoProofing = On("noProof");
                f.Superscript = vertical == "superscript";
                f.Subscript = vertical == "subscript";
                // Every underline kind (double, dotted, wavy and so on) reads as a plain true and
                // is written back as single, whereas Word keeps the kind and reports it as a
                // WdUnderline value.
                f.Underline = underline != null && underline != "none";
                f.Highlight = highlight == null ? 0 : Math.Max(0, Array.IndexOf(Highlights, highlight));
                if (font != null) f.Name = font;
                if (int.TryParse(size, out var halfPoints)) f.Size = halfPoints / 2f;
            });
        }

        // ----- writing -----

        /// <summary>Writes the document as .docx, or as plain text (a paragraph a line) for any other extension.</summary>
        public static void Save(Document document, string path)
        {
            if (!IsDocx(path))
            {
                var lines = document.Text.Split('\r').ToList();
                lines.RemoveAt(lines.Count - 1);
                File.WriteAllText(path, string.Join(Environment.NewLine, lines.Select(l => l.Replace('\v', ' '))) + Environment.NewLine);
                return;
            }
            // The package is rebuilt only from the in-memory text and formatting, so a loaded
            // file's tables, images, headers, footers, numbering and full style definitions are
            // not written back, and text read as a tracked insertion is saved as ordinary text;
            // Word's own save keeps all of these.
            var (body, styles, comments) = Parts(document, 0, document.Length, true);
            if (File.Exists(path)) File.Delete(path);
            using (var package = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var main = package.AddMainDocumentPart();
                Feed(main, body);
                Feed(main.AddNewPart<StyleDefinitionsPart>(), styles);
                if (comments != null) Feed(main.AddNewPart<WordprocessingCommentsPart>(), comments);
            }
        }

        private static void Feed(OpenXmlPart part, XDocument xml)
        {
            using (var stream = new MemoryStream())
            {
                xml.Save(stream);
                stream.Position = 0;
                part.FeedData(stream);
            }
        }

        /// <summary>The range's paragraphs (whole paragraphs from start to end) as a flat-OPC package.</summary>
        public static string FlatOpc(Document document, int start, int end)
        {
            // The package holds only the main document and styles parts, while Word's WordOpenXML
            // also carries parts such as settings, the font table and the theme.
            var (body, styles, _) = Parts(document, start, end, false);
            XElement Part(string name, string type, XElement data) =>
                new XElement(Pkg + "part", new XAttribute(Pkg + "name", name), new XAttribute(Pkg + "contentType", type),
                    new XElement(Pkg + "xmlData", data));
            var package = new XDocument(
                new XProcessingInstruction("mso-application", "progid=\"Word.Document\""),
                new XElement(Pkg + "package", new XAttribute(XNamespace.Xmlns + "pkg", Pkg.NamespaceName),
                    Part("/_rels/.rels", "application/vnd.openxmlformats-package.relationships+xml",
                        new XElement(Rels + "Relationships", new XElement(Rels + "Relationship", new XAttribute("Id", "rId1"),
                            new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"),
                            new XAttribute("Target", "word/document.xml")))),
                    Part("/word/_rels/document.xml.rels", "application/vnd.openxmlformats-package.relationships+xml",
                        new XElement(Rels + "Relationships", new XElement(Rels + "Relationship", new XAttribute("Id", "rId1"),
                            new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles"),
                            new XAttribute("Target", "styles.xml")))),
                    Part("/word/document.xml", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml", body.Root),
                    Part("/word/styles.xml", "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml", styles.Root)));
            return package.Declaration + package.ToString(SaveOptions.DisableFormatting);
        }

        private static string StyleId(string name) => new string((name ?? "Normal").Where(char.IsLetterOrDigit).ToArray());

        private static (XDocument Body, XDocument Styles, XDocument Comments) Parts(Document document, int start, int end, bool withComments)
        {
            var text = document.Text;
            var spans = TextUnits.Spans(document, WdUnits.wdParagraph);
            int first = TextUnits.IndexAt(spans, start), last = TextUnits.IndexAt(spans, Math.Max(start, end - 1));
            var marks = new List<(int Position, int Order, XElement Element)>();
            var commentList = withComments ? document.Comments.ToList() : new List<Comment>();
            for (int c = 0; c < commentList.Count; c++)
            {
                var id = new XAttribute(W + "id", c);
                marks.Add((commentList[c].Scope.Start, 0, new XElement(W + "commentRangeStart", id)));
                marks.Add((commentList[c].Scope.End, 1, new XElement(W + "commentRangeEnd", id)));
                marks.Add((commentList[c].Scope.End, 2, new XElement(W + "r", new XElement(W + "commentReference", id))));
            }
            var body = new XElement(W + "body");
            var usedStyles = new HashSet<string> { "Normal" };
            for (int p = first; p <= last; p++)
            {
                var (ps, pe) = spans[p];
                int textEnd = pe > ps && text[pe - 1] == '\r' ? pe - 1 : pe;
                var paragraphMark = document.FormatAt(textEnd);
                var style = paragraphMark.Style ?? "Normal";
                usedStyles.Add(style);
                var paragraph = new XElement(W + "p", new XElement(W + "pPr", new XElement(W + "pStyle", new XAttribute(W + "val", StyleId(style))),
                    paragraphMark.NumberAsText ? new XElement(W + "numPr", new XElement(W + "numId", new XAttribute(W + "val", 0))) : null,
                    paragraphMark.LeftIndent != 0 ? new XElement(W + "ind", new XAttribute(W + "left", (int)Math.Round(paragraphMark.LeftIndent * 20))) : null));
                int i = ps;
                while (i <= textEnd)
                {
                    foreach (var mark in marks.Where(m => m.Position == i).OrderBy(m => m.Order)) paragraph.Add(mark.Element);
                    if (i == textEnd) break;
                    var format = document.FormatAt(i);
                    int j = i + 1;
                    while (j < textEnd && ReferenceEquals(document.FormatAt(j), format) && !marks.Any(m => m.Position == j)) j++;
                    paragraph.Add(Run(text.Substring(i, j - i), format));
                    i = j;
                }
                body.Add(paragraph);
            }
            var root = new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName), body);
            var styles = new XElement(W + "styles", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
                usedStyles.Select(s => new XElement(W + "style", new XAttribute(W + "type", "paragraph"), new XAttribute(W + "styleId", StyleId(s)),
                    s == "Normal" ? new XAttribute(W + "default", "1") : null,
                    new XElement(W + "name", new XAttribute(W + "val", s)))));
            XDocument comments = null;
            if (commentList.Count > 0)
                comments = new XDocument(new XElement(W + "comments", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
                    commentList.Select((c, n) => new XElement(W + "comment", new XAttribute(W + "id", n), new XAttribute(W + "author", c.Author ?? string.Empty),
                        c.Range.Text.Split('\r').Select(line => new XElement(W + "p", Run(line, CharFormat.Default)))))));
            return (new XDocument(root), new XDocument(styles), comments);
        }

        private static XElement Run(string text, CharFormat f)
        {
            var rPr = new XElement(W + "rPr");
            void Flag(bool on, string name) { if (on) rPr.Add(new XElement(W + name)); }
            if (f.Name != CharFormat.Default.Name) rPr.Add(new XElement(W + "rFonts", new XAttribute(W + "ascii", f.Name), new XAttribute(W + "hAnsi", f.Name)));
            Flag(f.Bold, "b");
            Flag(f.Italic, "i");
            Flag(f.AllCaps, "caps");
            Flag(f.SmallCaps, "smallCaps");
            Flag(f.StrikeThrough, "strike");
            Flag(f.DoubleStrikeThrough, "dstrike");
            Flag(f.Hidden, "vanish");
            Flag(f.NoProofing, "noProof");
            if (f.Size != CharFormat.Default.Size) rPr.Add(new XElement(W + "sz", new XAttribute(W + "val", (int)Math.Round(f.Size * 2))));
            if (f.Highlight > 0 && f.Highlight < Highlights.Length) rPr.Add(new XElement(W + "highlight", new XAttribute(W + "val", Highlights[f.Highlight])));
            if (f.Underline) rPr.Add(new XElement(W + "u", new XAttribute(W + "val", "single")));
            if (f.Superscript || f.Subscript) rPr.Add(new XElement(W + "vertAlign", new XAttribute(W + "val", f.Superscript ? "superscript" : "subscript")));
            var run = new XElement(W + "r");
            if (rPr.HasElements) run.Add(rPr);
            var piece = new StringBuilder();
            void FlushText()
            {
                if (piece.Length == 0) return;
                run.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), piece.ToString()));
                piece.Clear();
            }
            foreach (var c in text)
            {
                if (c == '\t') { FlushText(); run.Add(new XElement(W + "tab")); }
                else if (c == '\v') { FlushText(); run.Add(new XElement(W + "br")); }
                else piece.Append(c);
            }
            FlushText();
            return run;
        }
    }
}
