/*
 * Reads and writes current-format style files. Deserialize accepts either a single Style root or a
 * Styles root of Style elements. It rejects the file unless every element is a Style of format
 * version 5, then converts each one with StyleXmlConverter and runs the transforms over it.
 * Serialize always writes one Style element.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using static LanguageExt.Prelude;

namespace TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5
{
    /// <summary>
    /// Style files of the current version: one &lt;Style version="5"&gt; element (see
    /// <see cref="StyleXmlConverter"/>), or several under a &lt;Styles&gt; root.
    /// </summary>
    public class PerfectIt5StyleSerializer : IStyleSerializer
    {
        private readonly string localFolder;

        private readonly Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms;

        public PerfectIt5StyleSerializer(string localFolder, Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms)
        {
            this.localFolder = localFolder;
            this.transforms = transforms;
        }

        public Either<Failure, Lst<StyleDefinition>> Deserialize(string path)
        {
            try
            {
                var root = XDocument.Load(path).Root;
                // Elements(string) matches names without a namespace. A Styles root with no Style
                // children leaves the list empty, which the next check rejects.
                var elements = root?.Name.LocalName == "Styles" ? root.Elements(StyleXmlConverter.RootName).ToList() : new[] { root }.ToList();
                // The version attribute is read as a nullable int, so a missing attribute gives
                // null and the file is rejected. Non-numeric text makes the cast throw, which the
                // catch turns into the same message with the exception text added.
                if (elements.Count == 0 || elements.Any(e => e?.Name.LocalName != StyleXmlConverter.RootName || (int?)e.Attribute("version") != StyleXmlConverter.FormatVersion))
                    return Failure.New($"'{path}' is not a version {StyleXmlConverter.FormatVersion} style file.", FailureType.UserError);
                // Elements are converted in document order, and each one's transforms run in list
                // order. The first failure stops everything, so no partial list is returned; an
                // exception from FromXml is caught below.
                return elements.Fold(
                    Right<Failure, Lst<StyleDefinition>>(Lst<StyleDefinition>.Empty),
                    (acc, e) => acc.Bind(done => transforms
                        .Fold(Right<Failure, StyleDefinition>(StyleXmlConverter.FromXml(e)), (s, t) => s.Bind(t))
                        .Map(done.Add)));
            }
            catch (Exception ex)
            {
                return Failure.New($"'{path}' is not a version {StyleXmlConverter.FormatVersion} style file: {ex.Message}", FailureType.UserError);
            }
        }

        public Either<Failure, Unit> Serialize(StyleDefinition style, string path)
        {
            try
            {
                // Save overwrites an existing file, and any I/O error is returned as a failure.
                new XDocument(StyleXmlConverter.ToXml(style)).Save(path);
                return unit;
            }
            catch (Exception ex)
            {
                return Failure.New(ex);
            }
        }
    }
}
