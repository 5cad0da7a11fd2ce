using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LanguageExt;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.Styles.Database.PerfectIt5;
using TorvoTor.PerfectIt.Styles.Serialization.Xml.PerfectIt5;

namespace TorvoTor.PerfectIt.Styles.Helpers
{
    /// <summary>
    /// The legacy checksums by which styles of earlier versions name the built-in styles, read
    /// once from the shipped built-in styles (Configuration-Files/Styles).
    /// </summary>
    public static class StyleChecksumHelpers
    {
        private static readonly Lazy<Map<string, StyleId>> builtInStyles = new Lazy<Map<string, StyleId>>(() =>
            ReadBuiltInStyles(Path.Combine(StyleEventSqlLiteRepository.DefaultConfigurationFolder, StyleEventSqlLiteRepository.StylesFolderName)));

        /// <summary>Built-in style ids by their legacy checksum (upper case).</summary>
        public static Map<string, StyleId> BuiltInStyles => builtInStyles.Value;

        /// <summary>The built-in styles of the style files in the folder, by legacy checksum.</summary>
        public static Map<string, StyleId> ReadBuiltInStyles(string folder) =>
            !Directory.Exists(folder)
                ? Map<string, StyleId>.Empty
                : Directory.GetFiles(folder, "*.xml")
                    .Select(f => StyleXmlConverter.FromXml(XElement.Load(f)))
                    .Where(s => s.IsBuiltIn && !string.IsNullOrEmpty(s.LegacyChecksum))
                    .Aggregate(Map<string, StyleId>.Empty, (m, s) => m.AddOrUpdate(s.LegacyChecksum.ToUpperInvariant(), s.Id));
    }
}
