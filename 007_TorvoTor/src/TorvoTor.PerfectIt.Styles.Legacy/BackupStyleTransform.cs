using System;
using System.IO;
using System.Xml.Linq;
using LanguageExt;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.Styles.Legacy.DataTypes;

namespace TorvoTor.PerfectIt.Styles.Legacy
{
    /// <summary>Keeps a copy of a legacy style, as it was read, in the backup folder before it is upgraded.</summary>
    public static class BackupStyleTransform
    {
        public static Either<Failure, Style> BackupStyle(Style style, string backupPath)
        {
            if (string.IsNullOrEmpty(backupPath))
                return style;
            try
            {
                var file = Path.Combine(backupPath, BackupFileName(style.Name) + ".legacy.xml");
                new XDocument(new XElement(LegacyStyleXml.RootName, LegacyStyleXml.ToXml(style))).Save(file);
                return style;
            }
            catch (Exception ex)
            {
                return Failure.New(ex);
            }
        }

        /// <summary>The name with characters a file name may not have replaced.</summary>
        public static string BackupFileName(string name)
        {
            foreach (var c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return string.IsNullOrEmpty(name) ? "style" : name;
        }
    }
}
