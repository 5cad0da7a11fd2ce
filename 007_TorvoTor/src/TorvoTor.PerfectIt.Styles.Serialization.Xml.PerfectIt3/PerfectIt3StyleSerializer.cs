/*
 * Reads older style files for import and never writes them. Deserialize first loads an optional
 * rename table from the local folder. It then hands StyleUpgrader a reader for the file, the
 * legacy transforms with the rename step appended last, and the definition transforms. If that
 * table fails to load, the import fails before the style file itself is read. If the table is
 * missing, nothing is renamed.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.Helpers;
using TorvoTor.PerfectIt.Styles.Legacy;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt3
{
    /// <summary>
    /// Style files of version 3 (<see cref="LegacyStyleXml"/>). Before conversion each style's
    /// check numbers and global setting names are renamed as Configuration-Files/ImportOptions.xml
    /// in the local folder says (&lt;Check from to&gt;, &lt;Global from to&gt;). Only read: styles
    /// are written in the current format.
    /// </summary>
    public class PerfectIt3StyleSerializer : IStyleSerializer
    {
        public const string ImportOptionsFileName = "ImportOptions.xml";

        private readonly string localFolder;

        private readonly Lst<Func<Style, Either<Failure, Style>>> legacyTransforms;

        private readonly Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms;

        public PerfectIt3StyleSerializer(string localFolder, Lst<Func<Style, Either<Failure, Style>>> legacyTransforms,
            Lst<Func<StyleDefinition, Either<Failure, StyleDefinition>>> transforms)
        {
            this.localFolder = localFolder;
            this.legacyTransforms = legacyTransforms;
            this.transforms = transforms;
        }

        /// <summary>
        /// Lst is immutable, so Add returns a new list for this call only and the field keeps its
        /// configured transforms. The rename therefore runs after every configured legacy
        /// transform.
        /// </summary>
        public Either<Failure, Lst<StyleDefinition>> Deserialize(string path) =>
            ReadImportOptions().Bind(options =>
                StyleUpgrader.Upgrade(
                    () => LegacyStyleXml.Read(path),
                    legacyTransforms.Add(style => Rename(style, options)),
                    transforms))
            .Map(s => s.Freeze());

        public Either<Failure, Unit> Serialize(StyleDefinition style, string path) =>
            Failure.New("Styles are saved in the current format only.", FailureType.UserError);

        private Either<Failure, (Map<string, string> Checks, Map<string, string> Globals)> ReadImportOptions()
        {
            // With a null folder the path becomes the relative
            // Configuration-Files/ImportOptions.xml, resolved against the process's current
            // directory.
            var file = Path.Combine(localFolder ?? string.Empty, "Configuration-Files", ImportOptionsFileName);
            if (!File.Exists(file))
                return (Map<string, string>.Empty, Map<string, string>.Empty);
            try
            {
                var root = XDocument.Load(file).Root;
                // Only direct children of the root with that name are read. The from value is
                // lowercased for case-insensitive lookup, while to is kept as written. A missing
                // attribute gives an empty string, and when two elements share a from value the
                // later one wins.
                Map<string, string> Pairs(string name) => root.Elements(name)
                    .Aggregate(Map<string, string>.Empty, (m, e) => m.AddOrUpdate(((string)e.Attribute("from") ?? string.Empty).ToLowerInvariant(), (string)e.Attribute("to") ?? string.Empty));
                return (Pairs("Check"), Pairs("Global"));
            }
            catch (Exception ex)
            {
                return Failure.New(ex);
            }
        }

        /// <summary>
        /// Keys are lowercased before lookup and left unchanged when not found. For example, a
        /// Check element with from="AB1" to="CD2" is stored under "ab1", so a check whose code is
        /// "Ab1" becomes "CD2", while one coded "AB10" keeps its code.
        /// </summary>
        private static Either<Failure, Style> Rename(Style style, (Map<string, string> Checks, Map<string, string> Globals) options) =>
            style.With(
                Settings: style.Settings.Map(s => (options.Globals.Find(s.Key.ToLowerInvariant()).IfNone(s.Key), s.Value)).Freeze(),
                Checks: style.Checks.Map(c => c.WithCode(options.Checks.Find(c.Code.ToLowerInvariant()).IfNone(c.Code))).Freeze());
    }
}
